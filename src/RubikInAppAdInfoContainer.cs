/// <summary>
/// Serializable wrapper for an ad array plus a separately stored count.
/// </summary>
[System.Serializable]
public class RubikInAppAdInfoContainer{

	public int numberOfAds;
	public RubikInAppAdInfo[] allInAppAdInfo;
	
	public RubikInAppAdInfoContainer(){}

}
