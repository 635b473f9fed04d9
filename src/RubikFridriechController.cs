using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Fridrich tutorial menu (scene 3). Choosing a level lists its tutorials; the level and the
/// page are kept in RubikGameController.rubikFridrichMenuInfo, so that coming back from a tutorial
/// opens the same list at the same page. Back goes to the main menu.
/// </summary>
public class RubikFridriechController : MonoBehaviour {

    public RubikAlgoInfoPanelController algoInfoPanelController;

    void Start() {
        RubikGameController.RubikFridrichMenuInfo menuInfo = RubikGameController.GetInstance().rubikFridrichMenuInfo;
        if (menuInfo.sectionId >= 0) {
            ShowFridrichLevel(menuInfo.sectionId, menuInfo.pageNum);
        }
    }

    void Update() {
        //android back key
        if (Input.GetKeyDown(KeyCode.Escape)) {
            BackPressed();
        }
    }

    public void FridrichLevelSelected(int level) {
        RubikGameController.RubikFridrichMenuInfo menuInfo = RubikGameController.GetInstance().rubikFridrichMenuInfo;
        menuInfo.sectionId = level;
        menuInfo.pageNum = 0;
        ShowFridrichLevel(level, 0);
    }

    void ShowFridrichLevel(int level, int pageNum) {
        algoInfoPanelController.SetFridrichLevel(level, pageNum);
        // off and on again, so that the list fills for this level
        algoInfoPanelController.gameObject.SetActive(false);
        algoInfoPanelController.gameObject.SetActive(true);
    }

    public void RubikFridrichPageChanged(int pageNum) {
        RubikGameController.GetInstance().rubikFridrichMenuInfo.pageNum = pageNum;
    }

    /// <summary>Plays the open level's tutorials in random order.</summary>
    public void RandomTutorialPressed() {
        int level = RubikGameController.GetInstance().rubikFridrichMenuInfo.sectionId;
        if (level < 0) {
            return;
        }
        RubikGameController.GetInstance().SelectedLevelWithInfos(RubikFridrichAlgoPanel.FridrichLevelInfo(level, 0, true));
    }

    public void BackPressed() {
        RubikGameController.GetInstance().RubikFridrichMenuInfoInvalidate();
        Application.LoadLevel(0);
    }
}
