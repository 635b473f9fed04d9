/// <summary>
/// Serializable wrapper holding the per-level user records as one array.
/// </summary>
[System.Serializable]
public class RubikUserInfo{

	public RubikUserLevelInfo[] userLevelInfo;
	
	public RubikUserInfo()
	{
		
	}

}
