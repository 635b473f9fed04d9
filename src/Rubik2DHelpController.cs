/*
 * Pages through help step panels with next and previous buttons, showing only the current panel.
 * Start fills the algorithm labels in order from the shared list. Each page change hides
 * everything, then shows the current panel, the buttons that can still move, and the header and
 * progress text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rubik2DHelpController : MonoBehaviour
{
    public GameObject[] stepsPanel;
    public Text headerLabel;
    public Text progressLabel;
    /// <summary>
    /// Starts at 0, so the first panel is shown first.
    /// </summary>
    int index;
    int numPanels;
    public GameObject nextButton;
    public GameObject previousButton;
    public Text[] algosTextLabel;
    string[] headerText = { "Step 1: First Layer", "Step 2: OLL", "Step 3: PLL" };
    public RubikHelpAlgorithms rubik2DHelpAlgos;
    // Use this for initialization
    void Start ()
    {
        // Must be set before UpdateVisiblePanel, which loops over and bounds-checks against it.
        numPanels = stepsPanel.GetLength(0);
        UpdateVisiblePanel();

        int numAlgos = algosTextLabel.GetLength(0);
        for (int i = 0; i < numAlgos; i++)
            algosTextLabel[i].text = rubik2DHelpAlgos.helpAlgorithms[i];
    }
	
    public void NextStepPressed()
    {
        if (index >= (numPanels - 1))
            return;
        index++;
        UpdateVisiblePanel();
    }

    public void PreviousStepPressed()
    {
        if (index <= 0)
            return;
        index--;
        UpdateVisiblePanel();
    }

    void UpdateVisiblePanel()
    {
        HideAll();
        stepsPanel[index].SetActive(true);
        // The buttons stay hidden at the ends, so the bounds checks in the press handlers act only
        // as a guard.
        if (index > 0)
            previousButton.SetActive(true);
        if ((index < numPanels - 1))
            nextButton.SetActive(true);

        if (headerLabel != null)
            headerLabel.text = headerText[index];
        if (progressLabel != null)
            progressLabel.text = (index + 1) + " / " + numPanels;
    }

    void HideAll()
    {
        for (int i = 0; i < numPanels; i++)
            stepsPanel[i].SetActive(false);

        nextButton.SetActive(false);
        previousButton.SetActive(false);
    }
}
