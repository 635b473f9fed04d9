/*
 * One row in the custom category list: shows a category's name and forwards select, edit and
 * delete taps with that category to the UI controller given through SetUIController.
 */
using UnityEngine;
using UnityEngine.UI;

public class RubikAlgorithmCategoryRowController : MonoBehaviour
{
    public Text algorithmNameLabel;

    RubikCustomAlgorithmCategory category;

    RubikCustomAlgorithmsUIController customUIController;

    public GameObject editDeletePanel;

    bool isStarted = false;
    bool isDataSet = false;
    // Use this for initialization
    void Start()
    {
        isStarted = true;
        UpdateData();
    }

    public void SetUIController(RubikCustomAlgorithmsUIController _customUIController)
    {
        customUIController = _customUIController;
    }

    public void SetAlgorithmCategory(RubikCustomAlgorithmCategory _category)
    {
        category = _category;
        isDataSet = true;
        UpdateData();
    }

    void UpdateData()
    {
        // Start and SetAlgorithmCategory can arrive in either order; the label is written only
        // once both have happened.
        if(!isStarted || !isDataSet)
        {
            return;
        }

        algorithmNameLabel.text = category.categoryName;
    }

    public void AlgorithmSelected()
    {
        customUIController.RubikCustomCategorySelected(category);
    }

    public void ToggleEditDeleteMode()
    {
        // Flips the edit/delete panel on each call, so two taps return it to its first state.
        editDeletePanel.SetActive(!editDeletePanel.activeSelf);
    }

    public void EditPressed()
    {
        customUIController.EditAlgorithmCategory(category);
    }

    public void DeletePressed()
    {
        customUIController.RubikDeleteCustomCategory(category);
    }
}
