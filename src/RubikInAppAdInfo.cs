[System.Serializable]
public class RubikInAppAdInfo{

    //Banner IDs
    public int         bannerType;
    
    //Banner messages
    public string      bannerMessage;
    
    //Banner image path
    public string bannerImagePath;
    
    //Banner link. If user clicks on the banner it should take them here.
    public string bannerTargetLink;
    
    //Index of the banner image in RubikGameController.inAppImages
    public int bannerImageIndex;

    //Number of times a user can interact with banner before it goes away.
    public int		   numUserInteractions;
    
    //Banner description message
    public string      bannerDescription;
	
	// If true, dismiss this ad forever
	public bool dismissForever;
	
	
	public RubikInAppAdInfo(){}
	
	
	/// <summary>
	/// A new banner always starts with dismissForever false.
	/// </summary>
	public RubikInAppAdInfo(int _bannerType, string _bannerMessage, string _bannerImagePath, string _bannerTargetLink, int _bannerImageIndex, int _numUserInteractions, string _bannerDescription)
	{
		bannerType = _bannerType;
		bannerMessage = _bannerMessage;
		bannerImagePath = _bannerImagePath;
		bannerTargetLink = _bannerTargetLink;
		bannerImageIndex = _bannerImageIndex;
		numUserInteractions = _numUserInteractions;
		bannerDescription = _bannerDescription;
		dismissForever = false;
	}
}
