/*
 * Pages a list of either custom categories (type 0) or the algorithms of the selected category
 * (type 1) across three row objects. Start caches the matching row component from each row object
 * and links it to the UI controller. Each refresh reloads the list, hides every row, reshows as
 * many as the current page needs and fills them. The UI controller receives the page progress and
 * is asked to show the next/previous panel only when there is more than one page.
 */
using UnityEngine;
using System.Collections.Generic;


public class RubikAlgorithmRowsLayoutController : MonoBehaviour
{
    /// <summary>
    /// Read in Start to choose which row component to cache, and in every refresh to choose the
    /// data source.
    /// </summary>
    public int type = 0; // 0 => ListView has Categories, 1 => ListView is within a category.

    public GameObject[] rowPrefabs;
    RubikAlgorithmCategoryRowController[] rowControllers;
    RubikCustomRowController[] algoRowControllers;

    public RubikCustomAlgorithmController customAlgorithmController;

    List<RubikCustomAlgorithmCategory> catList;
    List<RubikCustomAlgorithm> algoList;

    public RubikCustomAlgorithmsUIController uiController;

    int numCategories = 0;

    int numPages = 0;
    int currentPage = 0;

    public GameObject emptyInfoPanel;

    bool isStarted = false;

    // Use this for initialization
    void Start()
    {
        rowControllers = new RubikAlgorithmCategoryRowController[rowPrefabs.GetLength(0)];
        algoRowControllers = new RubikCustomRowController[rowPrefabs.GetLength(0)];

        int count = 0;
        foreach (GameObject go in rowPrefabs)
        {
            if (type == 0)// Category Type
            {
                rowControllers[count] = go.GetComponent<RubikAlgorithmCategoryRowController>();
                rowControllers[count].SetUIController(uiController);
            }
            else // Algo type
            {
                algoRowControllers[count] = go.GetComponent<RubikCustomRowController>();
                algoRowControllers[count].SetUIController(uiController);
            }
            count++;
        }
        isStarted = true;
        DoRefreshData();
    }

    void OnEnable()
    {
        DoRefreshData();
    }

    public void ResetCurrentPage()
    {
        currentPage = 0;
    }

    public void RefreshData(bool gotoLastPage = false)
    {
        DoRefreshData(gotoLastPage);
    }

    void DoRefreshData(bool gotoLastPage=false)
    {
        // OnEnable runs before Start on the first activation, so this guard makes Start's call the
        // first real refresh.
        if (!isStarted) return;

        if (type == 0) // If categories
        {
            catList = customAlgorithmController.GetAllCategories();
            numCategories = catList.Count;
            if (numCategories > 0)
            {
                // Three rows per page with at least one page: 7 items give ((7-1)/3)+1 = 3 pages,
                // and 0 items give 1.
                numPages = ((numCategories - 1) / 3) + 1;
            }
            else
            {
                numPages = 1;
            }
        }
        else // If algos
        {
            algoList = uiController.GetSelectedCategory();
            numCategories = algoList.Count;
            if (numCategories > 0)
            {
                numPages = ((numCategories - 1) / 3) + 1;
            }
            else
            {
                numPages = 1;
            }
        }



        bool shouldShowNextPage = (numPages > 1);

        // Pulls the page back if the list shrank, for example after the only item on the last page
        // is removed.
        if (currentPage >= numPages)
        {
            currentPage = numPages - 1;
        }

        DisableAllChildren();

        if (numCategories == 0)
        {
            emptyInfoPanel.SetActive(true);
        }
        else
        {
            emptyInfoPanel.SetActive(false);
        }

        // Overrides the clamped page with the final one.
        if (gotoLastPage)
        {
            currentPage = numPages - 1;
        }

        // On page 2 of 7 items the first index is 6, so only one row is shown and filled.
        int firstIndexOnPage = currentPage * 3;
        int remainingCategories = numCategories - firstIndexOnPage;

        if (remainingCategories > 3)
        {
            remainingCategories = 3;
        }

        // Needs at least three row objects, since up to three are activated by index.
        for (int i = 0; i < remainingCategories; i++)
        {
            rowPrefabs[i].SetActive(true);
        }

        if (shouldShowNextPage)
        {
            uiController.ShowNextPreviousPanel();
        }

        // Now populate the rows
        for (int i = 0; i < remainingCategories; i++)
        {
            if (type == 0) // If categories
            {
                rowControllers[i].SetAlgorithmCategory(catList[firstIndexOnPage + i]);
            }
            else //if algos
            {
                algoRowControllers[i].SetData(algoList[firstIndexOnPage + i]);
            }
        }

        uiController.UpdateProgressText(currentPage, numPages);
    }

    void DisableAllChildren()
    {
        foreach (GameObject go in rowPrefabs)
        {
            go.SetActive(false);
        }

        uiController.HideNextPreviousPanel();
    }

    public void PreviousTapped()
    {
        if (currentPage > 0)
        {
            currentPage--;
            RefreshData();

            uiController.UpdateProgressText(currentPage, numPages);
        }
    }

    public void NextTapped()
    {
        if (currentPage < numPages - 1)
        {
            currentPage++;
            RefreshData();

            uiController.UpdateProgressText(currentPage, numPages);
        }
    }

    public void EditTapped()
    {
        // Toggles the first three rows whether or not they are currently shown.
        for (int i = 0; i < 3; i++)
        {
            if (type == 0) //Categories
            {
                rowControllers[i].ToggleEditDeleteMode();
            }
            else // Algos
            {
                algoRowControllers[i].ToggleEditMode();
            }
        }
    }
}
