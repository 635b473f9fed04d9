/*
 * Runs the check point screen. Start hides the ad panel for premium users or when banner ads are
 * off, and caches the analytics manager. Escape first lets the UI controller close an open
 * overlay, and otherwise leaves for scene 0. An id typed into the get-check-point panel is passed
 * on to the network manager.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>Manage rubik check points</summary>
public class RubikCheckPointController : MonoBehaviour
{
    public RubikCheckPointUIController uiController;

    RubikAdAndAnalyticsManager aaManager;
    // Use this for initialization
    void Start () 
    {
        if(RubikGameController.GetInstance().IsPremiumUser() || RubikGameController.GetInstance().isBannerAdsDisabled)
        {
            uiController.HideAdContainerPanel();
        }
        aaManager = RubikAdAndAnalyticsManager.GetInstance();
    }
	
	// Update is called once per frame
	void Update () 
    {
        //android back key
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // A true result means an overlay was just closed, so the scene stays and only a later
            // Escape leaves it.
            if( !uiController.BackPressed())
            {
                BackPressed();
            }
        }
	}

    public void BackPressed()
    {
        aaManager.ReportEvent(RubikAdAndAnalyticsManager.RubikEventType.RubikBackFromCheckPoints);
        RubikGameController.GetInstance().isBackFromCheckPoint = false;
        Application.LoadLevel(0);
    }

    public void GetCheckPointTapped()
    {
        uiController.ShowGetCPPanel();
    }

    public void GetCheckPointWithId(string idText)
    {
        RubikNetworkManager networkManager = RubikNetworkManager.GetInstance();
        networkManager.GetCheckPoint(idText);
    }
}
