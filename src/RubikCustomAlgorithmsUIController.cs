using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The custom algorithm panel of the game play screen: the category list, the algorithm list of
/// the selected category, and the panel that adds or edits either. Both lists share the next /
/// previous panel and the "page / pages" text; the panel's buttons act on the list shown.
/// </summary>
public class RubikCustomAlgorithmsUIController : MonoBehaviour {

    public RubikCustomAlgorithmController customAlgorithmController;
    public RubikAlgorithmRowsLayoutController categoriesLayout;
    public RubikAlgorithmRowsLayoutController algorithmsLayout;
    public RubikAddCustomController addCustomController;
    public Text categoryNameText;
    public GameObject nextPreviousPanel;
    public Text progressText;

    RubikCustomAlgorithmCategory selectedCategory;
    RubikCustomAlgorithmCategory editingCategory;
    RubikCustomAlgorithm editingAlgorithm;
    int addType; // 0 => category, 1 => algorithm
    string pendingCategoryName;

    void Start() {
        addCustomController.gameObject.SetActive(false);
        ShowCategories();
    }

    void ShowCategories() {
        algorithmsLayout.gameObject.SetActive(false);
        categoriesLayout.gameObject.SetActive(true);
        categoriesLayout.RefreshData();
    }

    bool IsShowingAlgorithms() {
        return algorithmsLayout.gameObject.activeSelf;
    }

    RubikAlgorithmRowsLayoutController ShownLayout() {
        return IsShowingAlgorithms() ? algorithmsLayout : categoriesLayout;
    }

    public void ClosePressed() {
        RubikGamePlayController.GetInstance().HideAlgosContainerPanel(true);
    }

    public void BackToCategoriesPressed() {
        ShowCategories();
    }

    public void NextPressed() {
        ShownLayout().NextTapped();
    }

    public void PreviousPressed() {
        ShownLayout().PreviousTapped();
    }

    public void EditPressed() {
        ShownLayout().EditTapped();
    }

    /// <summary>Adds a category, or an algorithm to the selected category, by the list shown.</summary>
    public void AddPressed() {
        editingCategory = null;
        editingAlgorithm = null;
        ShowAddPanel(IsShowingAlgorithms() ? 1 : 0, 0, string.Empty, string.Empty);
    }

    void ShowAddPanel(int type, int editType, string firstFieldVal, string secondFieldVal) {
        addType = type;
        addCustomController.gameObject.SetActive(true);
        addCustomController.SetAddType(type, editType, firstFieldVal, secondFieldVal);
    }

    void HideAddPanel() {
        addCustomController.gameObject.SetActive(false);
        editingCategory = null;
        editingAlgorithm = null;
    }

    public void AddingCancelled() {
        HideAddPanel();
    }

    /// <summary>
    /// An empty first field is ignored and the panel stays open. A non-premium player has one
    /// category: a second one is kept aside and premium is offered; it is added if the purchase
    /// completes.
    /// </summary>
    public void AddingDone(string firstFieldVal, string secondFieldVal) {
        if (string.IsNullOrEmpty(firstFieldVal)) {
            return;
        }

        if (addType == 0) {
            bool isNew = (editingCategory == null);
            if (!isNew) {
                editingCategory.categoryName = firstFieldVal;
            } else if (!customAlgorithmController.RubikAddCustomCategory(firstFieldVal)) {
                pendingCategoryName = firstFieldVal;
                RubikGameController.GetInstance().StartPurchase(false, this);
            }
            categoriesLayout.RefreshData(isNew);
        } else {
            bool isNew = (editingAlgorithm == null);
            if (!isNew) {
                editingAlgorithm.algorithm = firstFieldVal;
                editingAlgorithm.desc = secondFieldVal;
            } else {
                customAlgorithmController.RubikAddCustomAlgorithm(firstFieldVal, secondFieldVal, selectedCategory);
            }
            algorithmsLayout.RefreshData(isNew);
        }
        HideAddPanel();
    }

    public void PurchaseComplete() {
        StartCoroutine(AddPendingCategory());
    }

    /// <summary>RubikGameController sets premium just after PurchaseComplete, so the category waits a frame.</summary>
    IEnumerator AddPendingCategory() {
        yield return null;
        if (pendingCategoryName != null && customAlgorithmController.RubikAddCustomCategory(pendingCategoryName)) {
            pendingCategoryName = null;
            categoriesLayout.RefreshData(true);
        }
    }

    // Categories
    public void RubikCustomCategorySelected(RubikCustomAlgorithmCategory category) {
        selectedCategory = category;
        categoryNameText.text = category.categoryName;
        categoriesLayout.gameObject.SetActive(false);
        algorithmsLayout.ResetCurrentPage();
        algorithmsLayout.gameObject.SetActive(true);
        algorithmsLayout.RefreshData();
    }

    public void EditAlgorithmCategory(RubikCustomAlgorithmCategory category) {
        editingCategory = category;
        ShowAddPanel(0, 1, category.categoryName, string.Empty);
    }

    public void RubikDeleteCustomCategory(RubikCustomAlgorithmCategory category) {
        customAlgorithmController.RubikDeleteCustomCategory(category);
        if (selectedCategory == category) {
            selectedCategory = null;
        }
        categoriesLayout.RefreshData();
    }

    /// <summary>The algorithms of the selected category (none before one is selected).</summary>
    public List<RubikCustomAlgorithm> GetSelectedCategory() {
        if (selectedCategory == null) {
            return new List<RubikCustomAlgorithm>();
        }
        return selectedCategory.algoList;
    }

    // Algorithms
    /// <summary>Closes the panel and shows the algorithm in the game's sequence panel.</summary>
    public void CustomAlgorithmSelected(RubikCustomAlgorithm algorithm) {
        RubikGamePlayController gamePlayController = RubikGamePlayController.GetInstance();
        gamePlayController.HideAlgosContainerPanel(true);
        gamePlayController.ShowMinimizedSequencePanel(algorithm.algorithm);
    }

    public void EditCustomAlgorithm(RubikCustomAlgorithm algorithm) {
        editingAlgorithm = algorithm;
        ShowAddPanel(1, 1, algorithm.algorithm, algorithm.desc);
    }

    public void DeleteCustomAlgorithm(RubikCustomAlgorithm algorithm) {
        customAlgorithmController.RubikDeleteCustomAlgorithm(algorithm, selectedCategory);
        algorithmsLayout.RefreshData();
    }

    // Shared next / previous panel
    public void ShowNextPreviousPanel() {
        nextPreviousPanel.SetActive(true);
    }

    public void HideNextPreviousPanel() {
        nextPreviousPanel.SetActive(false);
    }

    public void UpdateProgressText(int currentPage, int numPages) {
        progressText.text = (currentPage + 1) + " / " + numPages;
    }
}
