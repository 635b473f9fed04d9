using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's level rows: free play, timed play, the colour-it cube, the check point list and
/// the Fridrich tutorials. Each row is named after its level ("FreePlayLevel" ...).
///
/// The levels that play (scene 1) all use levelNum 0: free play keeps each cube type's state at
/// levelNum + storage id and its best time at levelNum, and opening timed play moves that best time
/// into the 3x3 fastest times. Timed play is not free play, so that it waits for a shuffle. The
/// colour-it cube is free play, so that it turns without a shuffle once coloured.
/// </summary>
public class RubikLevelsGenerator : MonoBehaviour {

    public GameObject levelRowPrefab;
    public GameObject levelContainer;

    private int numShuffles = 20;
    private RubikLevelInfo[] levelInfos;
    private RubikRowController[] rows;

    void Awake() {
        RubikLevelInfo freePlay = new RubikLevelInfo();
        freePlay.levelName = "Free Play";
        freePlay.numShuffles = numShuffles;
        freePlay.isFreeplay = true;

        RubikLevelInfo timed = new RubikLevelInfo();
        timed.levelName = "Timed Play";
        timed.numShuffles = numShuffles;
        timed.isLeaderboardLevel = true;

        RubikLevelInfo customCube = new RubikLevelInfo();
        customCube.levelName = "Color It Cube";
        customCube.numShuffles = numShuffles;
        customCube.isFreeplay = true;
        customCube.isCustomCube = true;

        RubikLevelInfo checkPoints = new RubikLevelInfo();
        checkPoints.levelName = "Check Points";
        checkPoints.isCheckPoints = true;

        RubikLevelInfo fridrich = new RubikLevelInfo();
        fridrich.levelName = "Fridrich Tutorials";
        fridrich.isFriedriechTutorialMaterial = true;

        levelInfos = new RubikLevelInfo[] { freePlay, timed, customCube, checkPoints, fridrich };
        string[] rowNames = new string[] { "FreePlayLevel", "TimedLevel", "CustomCubeLevel", "CheckPointsLevel", "FridrichLevel" };

        Vector3 scale = new Vector3(1f, 1f, 1f);
        rows = new RubikRowController[levelInfos.GetLength(0)];
        for (int i = 0; i < levelInfos.GetLength(0); i++) {
            GameObject go = Instantiate(levelRowPrefab);
            go.name = rowNames[i];
            go.transform.SetParent(levelContainer.transform);
            go.transform.localScale = scale;
            rows[i] = go.GetComponent<RubikRowController>();
            rows[i].SetLevelInfos(levelInfos[i]);
        }
    }

    /// <summary>Back on the main menu, the rows show the best times recorded meanwhile.</summary>
    void OnEnable() {
        RubikGameController gameController = RubikGameController.GetInstance();
        if (gameController != null) {
            gameController.RequestRefreshLevelInfo();
        }
    }

    /// <summary>Shows the best time and moves on the free play row, the level that records them.</summary>
    public void SetUserInfo(RubikUserLevelInfo[] userLevelInfo) {
        for (int i = 0; i < levelInfos.GetLength(0); i++) {
            RubikLevelInfo li = levelInfos[i];
            if (li.isFreeplay && !li.isCustomCube) {
                rows[i].SetUserLevelInfo(userLevelInfo[li.levelNum]);
            }
        }
    }

    public void StartFreePlayLevel() {
        rows[0].RowSelected();
    }
}
