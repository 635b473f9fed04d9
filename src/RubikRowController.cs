using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of a level list: a level of the main menu, or a saved check point in the check point
/// list, which can also be renamed and deleted.
/// </summary>
public class RubikRowController : MonoBehaviour {

    public Text levelNameText;
    public Text bestTimeText;
    public Image rowImage;
    public GameObject checkPointButtonsPanel;

    RubikLevelInfo levelInfo;
    RubikCubeUserCheckPoint checkPoint;
    RubikCheckPointList checkPointList;
    RubikCheckPointUIController checkPointUIController;

    public void SetLevelInfos(RubikLevelInfo _levelInfo) {
        levelInfo = _levelInfo;
        levelNameText.text = levelInfo.levelName;
        checkPointButtonsPanel.SetActive(false);
    }

    /// <summary>The best time and moves of the level, or nothing before its first solve.</summary>
    public void SetUserLevelInfo(RubikUserLevelInfo userLevelInfo) {
        if (userLevelInfo.numSuccess > 0) {
            bestTimeText.text = "Best: " + RubikUtility.RubikFormattedTime(userLevelInfo.bestTime) + "  Moves: " + userLevelInfo.numMoves;
        } else {
            bestTimeText.text = string.Empty;
        }
    }

    public void SetRowImage(Sprite sprite) {
        rowImage.sprite = sprite;
    }

    /// <summary>
    /// The row is named after the check point's state file ("CheckPoint_FreePlay3"), which a
    /// rename does not change.
    /// </summary>
    public void SetCheckPointInfo(RubikCubeUserCheckPoint _checkPoint) {
        checkPoint = _checkPoint;
        gameObject.name = "CheckPoint_" + System.IO.Path.GetFileNameWithoutExtension(checkPoint.GetRubikCubeStateName());
        checkPointButtonsPanel.SetActive(true);
    }

    public void SetController(RubikCheckPointList _checkPointList) {
        checkPointList = _checkPointList;
    }

    public void SetUIController(RubikCheckPointUIController _checkPointUIController) {
        checkPointUIController = _checkPointUIController;
    }

    public RubikCubeUserCheckPoint GetUserCheckPoint() {
        return checkPoint;
    }

    public void RowSelected() {
        RubikGameController.GetInstance().SelectedLevelWithInfos(levelInfo);
    }

    public void RenameTapped() {
        checkPointUIController.ShowRenameCheckPoint(this);
    }

    public void RenameCheckPointName(string newName) {
        levelInfo.levelName = newName;
        levelNameText.text = newName;
    }

    public void DeleteTapped() {
        RubikGameController.GetInstance().DeleteCheckPoint(checkPoint);
        checkPointList.RowDeleted();
        Destroy(gameObject);
    }
}
