/// <summary>
/// What a level row starts: RubikGameController.SelectedLevelWithInfos picks the scene from
/// isCheckPoints and isFriedriechTutorialMaterial, and OnLevelWasLoaded hands the rest to the game
/// play controller.
/// </summary>
public class RubikLevelInfo {
    public int levelNum;
    public string levelName;
    public int numShuffles;
    public bool isFreeplay;
    /// <summary>Moves of the level, from the space separated string given to the constructor; null when empty.</summary>
    public string[] rubikRotations;
    public bool isLeaderboardLevel;
    /// <summary>Path of the saved RubikCubeState file (check points), or null.</summary>
    public string rubikCubeState;
    public bool isCheckPoint;
    /// <summary>The check point list level (scene 2).</summary>
    public bool isCheckPoints;
    public bool isCustomCube;
    public bool isFridriechLevel;
    /// <summary>The Fridrich tutorial menu level (scene 3).</summary>
    public bool isFriedriechTutorialMaterial;
    public int fridriechLevelIndex;
    public int fridrichLevelTutIndex;
    public bool isRandomize;

    public RubikLevelInfo() {
    }

    public RubikLevelInfo(int _levelNum, string _levelName, int _numShuffles, bool _isFreeplay,
                          string _rubikRotations, bool _isLeaderboardLevel, string _rubikCubeState,
                          bool _isCheckPoint, bool _isCheckPoints, bool _isCustomCube,
                          bool _isFridriechLevel, bool _isFriedriechTutorialMaterial,
                          int _fridriechLevelIndex, int _fridrichLevelTutIndex, bool _isRandomize) {
        levelNum = _levelNum;
        levelName = _levelName;
        numShuffles = _numShuffles;
        isFreeplay = _isFreeplay;
        rubikRotations = null;
        if (!string.IsNullOrEmpty(_rubikRotations)) {
            rubikRotations = _rubikRotations.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        }
        isLeaderboardLevel = _isLeaderboardLevel;
        rubikCubeState = _rubikCubeState;
        isCheckPoint = _isCheckPoint;
        isCheckPoints = _isCheckPoints;
        isCustomCube = _isCustomCube;
        isFridriechLevel = _isFridriechLevel;
        isFriedriechTutorialMaterial = _isFriedriechTutorialMaterial;
        fridriechLevelIndex = _fridriechLevelIndex;
        fridrichLevelTutIndex = _fridrichLevelTutIndex;
        isRandomize = _isRandomize;
    }
}
