/*
 * Builds the saved check point list when the scene starts. It takes every check point from the
 * game controller, counts them, shows the empty-list panel only when the count is zero, and
 * creates one row per check point. Each row is wired back to this list and to the UI controller.
 * Every reported deletion lowers the count, so the empty panel appears again once the last row is
 * gone.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Manage rubik check point list</summary>
public class RubikCheckPointList : MonoBehaviour
{
    public GameObject levelRowPrefab;
    public GameObject levelContainer;
    public RubikCheckPointUIController uiController;
    public GameObject noCheckPointsPanel;

    private int numCheckPoints;
    

    // Use this for initialization
    void Start () 
    {
        RubikGameController gameController = RubikGameController.GetInstance ();
        RubikCubeUserCheckPoint[] checkPoints = gameController.GetAllCheckPoints();
        numCheckPoints = checkPoints.GetLength(0);
        RefreshUI();

        foreach (RubikCubeUserCheckPoint curCheckPoint in checkPoints) {
            CreateRowForCheckPoint (curCheckPoint);
        }
    }


    private void CreateRowForCheckPoint(RubikCubeUserCheckPoint checkPoint)
    {
        Vector3 scale = new Vector3 (1f, 1f, 1f);
        GameObject newObj = Instantiate (levelRowPrefab) as GameObject;
        // SetParent keeps the world scale by default, so the local scale is reset to one right
        // after, which keeps the row at its prefab size inside the container.
        newObj.transform.SetParent (levelContainer.transform);
        newObj.GetComponent<RectTransform> ().localScale = scale;
        RubikRowController rc = newObj.GetComponent<RubikRowController>();
        RubikGameController gameController = RubikGameController.GetInstance ();
        string statePath = gameController.GetRubikStatePath (checkPoint.GetRubikCubeStateName());
        string screenShotPath = gameController.GetScreenShotPath (checkPoint.GetScreenShotName());
        bool isCustomCube = false;
        // A check point that has an internet id plays as a custom cube.
        if (checkPoint.internetId != null) {
            isCustomCube = true;
        }
        // The name, the state file path and the custom flag are the only values taken from the
        // check point; every other argument is the same for all rows.
        RubikLevelInfo li = new RubikLevelInfo (0, checkPoint.checkPointName, 1000, true, string.Empty, false, statePath, true, false, isCustomCube, false, false, 0, 0, false);
        rc.SetLevelInfos (li);
        rc.SetRowImage (RubikCubeUtility.GetTextureFromFile (screenShotPath));
        rc.SetCheckPointInfo (checkPoint);
        rc.SetController(this);
        rc.SetUIController (uiController);
    }

    private void RefreshUI()
    {
        if(numCheckPoints > 0)
        {
            noCheckPointsPanel.SetActive(false);
        }
        else
        {
            noCheckPointsPanel.SetActive(true);
        }
    }

    public void RowDeleted()
    {
        // The count is not clamped. With one check point, one deletion gives 0 and turns the empty
        // panel on.
        numCheckPoints--;
        RefreshUI();
    }
}
