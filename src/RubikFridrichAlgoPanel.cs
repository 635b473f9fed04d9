using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of a Fridrich level's tutorial list: the algorithm, the yellow diagram, the diagram text
/// and the PLL image. Tapping it plays that tutorial on the 3x3.
/// </summary>
public class RubikFridrichAlgoPanel : MonoBehaviour {

    public Text nameText;
    public Text diagramText;
    public RubikAlgoDiagramController diagramController;
    public Image pllImage;

    static string[] fridrichLevelNames = { "F2L", "OLL", "2-Look PLL", "2-Look OLL", "PLL" };

    int fridrichLevel;
    int tutIndex;

    /// <summary>
    /// A tutorial plays as a check point of the custom cube: the custom cube takes the tutorial's
    /// colours, and as a check point it skips colouring and saves no state. It is free play, so it
    /// turns without a shuffle.
    /// </summary>
    public static RubikLevelInfo FridrichLevelInfo(int level, int index, bool randomize) {
        RubikLevelInfo li = new RubikLevelInfo();
        li.levelName = fridrichLevelNames[level];
        li.isFreeplay = true;
        li.isCheckPoint = true;
        li.isCustomCube = true;
        li.isFridriechLevel = true;
        li.fridriechLevelIndex = level;
        li.fridrichLevelTutIndex = index;
        li.isRandomize = randomize;
        return li;
    }

    public void SetName(string name) {
        nameText.text = name;
    }

    public void SetTutIndex(int level, int index) {
        fridrichLevel = level;
        tutIndex = index;
    }

    public void SetDiagramText(string text) {
        diagramText.text = text;
    }

    public void ShowDiagram() {
        diagramController.gameObject.SetActive(true);
    }

    public void HideDiagram() {
        diagramController.gameObject.SetActive(false);
    }

    public void SetDiagramStatus(int status) {
        diagramController.SetYellowStatus(status);
    }

    public void ShowPLLImage() {
        pllImage.gameObject.SetActive(true);
    }

    public void HidePLLImage() {
        pllImage.gameObject.SetActive(false);
    }

    public void SetPLLImage(Sprite sprite) {
        pllImage.sprite = sprite;
    }

    public void RowSelected() {
        RubikGameController.GetInstance().SelectedLevelWithInfos(FridrichLevelInfo(fridrichLevel, tutIndex, false));
    }
}
