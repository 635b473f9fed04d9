/// <summary>
/// Serializable record of a saved cube checkpoint: paths to its cube state, screenshot and its own
/// file, plus sharing status and an internet id. DeleteCheckPoint rebuilds each file's location by
/// joining a caller-given base directory with the last segment of the stored path, so only the file
/// names in the stored paths matter there.
/// </summary>
[System.Serializable]
public class RubikCubeUserCheckPoint {

	public string checkPointName;
	public string rubikCubePath;
	public string screenShotPath;
	public string selfPath;
	public bool sharingInProgress;
	public string internetId;
	
	public RubikCubeUserCheckPoint(){}
	
	/// <summary>
	/// screenShotPath stays null here, so SetScreenShotPath must be called before GetScreenShotName
	/// or DeleteCheckPoint.
	/// </summary>
	public RubikCubeUserCheckPoint(string _checkPointName, string _rubikCubePath, string _selfPath)
	{
		checkPointName = _checkPointName;
		rubikCubePath = _rubikCubePath;
		selfPath = _selfPath;
		internetId = null;
		sharingInProgress = false;
	}
	
	
	public RubikCubeUserCheckPoint(string _checkPointName, string _rubikCubePath, string _screenShotPath, string _selfPath, string _internetId)
	{
		checkPointName = _checkPointName;
		rubikCubePath = _rubikCubePath;
		selfPath = _selfPath;
		internetId = null;
		sharingInProgress = false;
		internetId = _internetId;
		screenShotPath = _screenShotPath;
	}
	
	
	public void DeleteCheckPoint(string screenShotBasePath, string rubikCubeBasePath, string rubikCheckPointBasePath)
	{
		string fullPathForScreenShot = screenShotBasePath + GetScreenShotName();
		string fullPathForRubikCube  = rubikCubeBasePath  + GetRubikCubeStateName();
		string fullPathForSelf		 = rubikCheckPointBasePath + GetSelfName();
		
		// File.Delete does nothing for a missing file but throws for a missing directory, which
		// stops the later deletes.
		System.IO.File.Delete(fullPathForScreenShot);
		System.IO.File.Delete(fullPathForSelf);
		System.IO.File.Delete(fullPathForRubikCube);
	}
	
	public string GetRubikCubeStateName()
	{
		return GetNameForStringPath(rubikCubePath);
	}
	
	
	public string GetScreenShotName()
	{
		return GetNameForStringPath(screenShotPath);
	}
	
	
	public string GetSelfName()
	{
		return GetNameForStringPath(selfPath);	
	}
	
	
	private string GetNameForStringPath(string path)
	{
		// Example: with '/' as separator, "saves/cubes/c1.dat" gives "c1.dat"; a path with no
		// separator comes back whole.
		string[] splittedString = path.Split(System.IO.Path.DirectorySeparatorChar);
		return splittedString[splittedString.GetLength(0) - 1];
	}
	
	/// <summary>
	/// Stores the value as rubikCubePath, so a full path or a bare name both work.
	/// </summary>
	public void SetRubikCubeStateName(string _rubikCubeName)
	{
		rubikCubePath = _rubikCubeName;
	}
	
	
	public void SetScreenShotPath(string _screenShotPath)
	{
		screenShotPath = _screenShotPath;
	}
}
