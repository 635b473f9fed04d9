/*
 * Drives the check point screen's panels. Only the rename panel is recorded as overlayView, so
 * Escape closes that panel. With the get-check-point panel open, Escape leaves the scene instead.
 * Renaming needs ShowRenameCheckPoint to be called first, because that is where the selected row
 * is set.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Manage rubik check point UI</summary>
public class RubikCheckPointUIController : MonoBehaviour
{
    private RubikRowController selectedRowController;

    public GameObject getCPPanel;
    public GameObject renameCheckPointPanel;
    public GameObject rubikAdContainerPanel;

    public Text checkPointField;
    public RubikCheckPointController controller;
    public Text cpNameTextField;

    GameObject overlayView = null;

    public void ShowGetCPPanel () 
    {
        getCPPanel.SetActive (true);
    }

    public void HideGetCPPanel () 
    {
        getCPPanel.SetActive (false);
    }

    public void GetCheckPointTapped()
    {
        string idText = checkPointField.text;
        controller.GetCheckPointWithId(idText);
    }

    public void ShowRenameCheckPoint(RubikRowController rowController)
    {
        renameCheckPointPanel.SetActive (true);
        selectedRowController = rowController;
        overlayView = renameCheckPointPanel;
    }

    public void HideRenameCheckPoint()
    {
        renameCheckPointPanel.SetActive (false);
        selectedRowController = null;
        overlayView = null;
    }

    public void RenameConfirmed()
    {
        string newName = cpNameTextField.text;

        // An empty name returns at once and leaves the panel open with the row still selected.
        if (newName == null || newName.Length == 0)
        {
            return;
        }
        // The row's label changes first, then the game controller stores the new name for that
        // row's check point, and hiding the panel clears the selection.
        selectedRowController.RenameCheckPointName (newName);
        RubikGameController gameController = RubikGameController.GetInstance ();
        gameController.RenameCheckPoint (selectedRowController.GetUserCheckPoint (), newName);
        HideRenameCheckPoint ();
    }

    public bool BackPressed()
    {
        if (overlayView != null)
        {
            overlayView.SetActive(false);
            overlayView = null;
            return true;
        }
        return false;
    }

    public void HideAdContainerPanel()
    {
        rubikAdContainerPanel.SetActive (false);
    }
}
