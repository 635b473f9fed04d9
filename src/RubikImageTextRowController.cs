using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the background list: the background's name and preview. The row is named
/// "Background<index>"; tapping it tells the list which background was chosen.
/// </summary>
public class RubikImageTextRowController : MonoBehaviour {

    public Text nameText;
    public Image previewImage;

    int index;
    RubikBackgroundListController listController;

    public void SetBackgroundInfo(string backgroundName, Sprite previewSprite, int _index, RubikBackgroundListController _listController) {
        nameText.text = backgroundName;
        previewImage.sprite = previewSprite;
        index = _index;
        listController = _listController;
        gameObject.name = "Background" + index;
    }

    public void RowSelected() {
        listController.RowSelected(index);
    }
}
