/*
 * Shows one page of Fridrich tutorials for a chosen level across a fixed set of row panels.
 * SetFridrichLevel stores the level and page and picks the display style, but rows are filled only
 * in OnEnable, so it must be called before the panel is enabled. Next and Previous repopulate the
 * rows and report the new page to the Fridrich controller when one is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class RubikAlgoInfoPanelController : MonoBehaviour
{
    int fridrichLevel;

    public RubikFridrichAlgoPanel[] fridrichAlgoPanel;
    public Text pageNumText;

    bool isF2l = false;
    bool isOll = false;
    bool is2LookPll = false;

    int pageNo = 0;
    int numPerPage;
    int totalTutorials;
    int totalPages;

    public RubikFridriechController fridrichController;

    void Start()
    {

    }

    public void SetFridrichLevel(int _fridrichLevel, int _pageNo=0)
    {
        fridrichLevel = _fridrichLevel;
        pageNo = _pageNo;

        isF2l = false;
        isOll = false;
        is2LookPll = false;

        // Level 0 shows text only, levels 1 and 3 show a state diagram, level 2 uses a mapped PLL
        // image, and any other level falls through to a PLL image indexed by the tutorial itself.
        if (fridrichLevel == 0)
        {
            isF2l = true;
        }
        else if (fridrichLevel == 1 || fridrichLevel == 3)
        {
            isOll = true;
        }
        else if (fridrichLevel == 2)
        {
            is2LookPll = true;
        }
    }

    void OnEnable()
    {
        numPerPage = 4; // Should be less than or equal to num rows in the menu
        totalTutorials = RubikCubeFridrichTutorial.GetTotalTutorials(fridrichLevel);
        // Ceiling division: 10 tutorials give (9/4)+1 = 3 pages; with none, -1/4 truncates to 0,
        // so there is still one page.
        totalPages = (totalTutorials - 1) / numPerPage + 1;

        PopulateRows(pageNo);
    }

    // pageNo starts from zero
    // Rows indexing starts from zero
    void PopulateRows(int pageNo)
    {
        int startIndex = pageNo * numPerPage;
        int currIndex = startIndex;

        for (int i = 0; i < numPerPage; i++)
        {
            // Rows past the end are hidden, so page 2 of 10 tutorials fills rows 0 and 1 with
            // indices 8 and 9 and hides rows 2 and 3.
            if (currIndex >= totalTutorials)
            {
                fridrichAlgoPanel[i].gameObject.SetActive(false);
            }
            else
            {
                fridrichAlgoPanel[i].gameObject.SetActive(true);

                // Populate here
                RubikTutorialInfo rti = RubikCubeFridrichTutorial.GetTutorial(fridrichLevel, currIndex);

                fridrichAlgoPanel[i].SetName(rti.helpString);
                fridrichAlgoPanel[i].SetTutIndex(fridrichLevel, currIndex);
                fridrichAlgoPanel[i].SetDiagramText(rti.diagramText);

                if (isF2l)
                {
                    fridrichAlgoPanel[i].HideDiagram();
                    fridrichAlgoPanel[i].HidePLLImage();
                }
                else if (isOll)
                {
                    fridrichAlgoPanel[i].ShowDiagram();
                    fridrichAlgoPanel[i].HidePLLImage();
                    fridrichAlgoPanel[i].SetDiagramStatus(rti.diagramStatus);
                }
                else
                {
                    fridrichAlgoPanel[i].ShowDiagram();
                    fridrichAlgoPanel[i].ShowPLLImage();

                    int imageIndex = 0;
                    if (is2LookPll)
                    {
                        imageIndex = rti.imageMapping;
                    }
                    else
                    {
                        imageIndex = currIndex;
                    }
                    // The chosen index must lie within the game controller's PLL image array.
                    fridrichAlgoPanel[i].SetPLLImage(RubikGameController.GetInstance().pllImages[imageIndex]);
                }
            }
            // Row number
            currIndex++;
        }

        UpdatePageNumText();
    }

    public void NextPressed()
    {
        // Stops when the next page would start at or beyond the last tutorial.
        if((pageNo+1)*numPerPage >= totalTutorials)
        {
            return;
        }

        pageNo++;
        PopulateRows(pageNo);

        if(fridrichController!=null)
        {
            fridrichController.RubikFridrichPageChanged(pageNo);
        }
    }

    public void PreviousPressed()
    {
        if(pageNo==0)
        {
            return;
        }
        pageNo--;
        PopulateRows(pageNo);

        if (fridrichController != null)
        {
            fridrichController.RubikFridrichPageChanged(pageNo);
        }
    }

    void UpdatePageNumText()
    {
        pageNumText.text = (pageNo + 1) + " / " + totalPages;
    }
}
