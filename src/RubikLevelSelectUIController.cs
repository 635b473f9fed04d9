/*
 * Holds the main menu's panels and texts. RubikGameController calls the show and hide pairs, and
 * each one only toggles its GameObject's active flag. Showing one panel never hides another; the
 * caller decides which panels are open together. A few methods also set content: the version
 * label, the menu title colour, the cube image for a dimension and the ads-watched count.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's panels and texts, driven by RubikGameController.
/// </summary>
public class RubikLevelSelectUIController : MonoBehaviour {

    public Text versionText;
    public Text menuTitleText;
    /// <summary>
    /// Defaults to opaque white; it is applied to the title only when ChangeMenuTextColor is
    /// called.
    /// </summary>
    public Color menuTextColor = new Color(1f, 1f, 1f, 1f);
    public Image rubikMenuImage;
    /// <summary>
    /// Indexed by cube dimension; with the default empty array the menu image never changes.
    /// </summary>
    public Sprite[] rubikMenuImages = new Sprite[0];

    /// <summary>
    /// Shown and hidden by the ad code; IsAdContainerVisible reads this same flag.
    /// </summary>
    public GameObject adContainerPanel;
    public GameObject levelListDisableBannerPanel;
    public GameObject goPremiumButton;

    public GameObject iapPurchasePanel;
    public Text iapPurchaseText;
    /// <summary>
    /// A separate object from the purchase panel, so hiding one leaves the other as it was.
    /// </summary>
    public GameObject iapPurchaseFailedPanel;

    public GameObject watchAdsPanel;
    public Text watchAdsProgressText;
    public GameObject watchAdsErrorPanel;

    public GameObject confirmClearPanel;
    public GameObject optimizingPanel;
    public GameObject countryListPanel;
    public GameObject creditsPanel;
    public GameObject whatIsRubikPanel;
    public GameObject chooseNetworkPanel;
    public GameObject driftingInfoPanel;
    public GameObject languagePanel;
    public GameObject autoLanguagePanel;

    public void SetVersion(int version) {
        // Prepends a fixed "1.": 5 gives "Version 1.5" and 12 gives "Version 1.12".
        versionText.text = "Version 1." + version;
    }

    public void ChangeMenuTextColor() {
        menuTitleText.color = menuTextColor;
    }

    /// <summary>The menu shows the cube type played last.</summary>
    public void ChangeRubikMenuImage(int cubeDimension) {
        // An out-of-range dimension keeps the current sprite instead of throwing.
        if (cubeDimension >= 0 && cubeDimension < rubikMenuImages.GetLength(0)) {
            rubikMenuImage.sprite = rubikMenuImages[cubeDimension];
        }
    }

    // Ads
    public void ShowAdContainerPanel() {
        adContainerPanel.SetActive(true);
    }

    public void HideAdContainerPanel() {
        adContainerPanel.SetActive(false);
    }

    public bool IsAdContainerVisible() {
        // activeSelf is the panel's own flag, so this can be true while an inactive parent keeps
        // it hidden.
        return adContainerPanel.activeSelf;
    }

    public void ShowLevelListDisableBannerPanel() {
        levelListDisableBannerPanel.SetActive(true);
    }

    public void HideLevelListDisableBannerPanel() {
        levelListDisableBannerPanel.SetActive(false);
    }

    public void HideGoPremiumButton() {
        goPremiumButton.SetActive(false);
    }

    // Purchase
    public void ShowIAPPurchasePanel() {
        iapPurchasePanel.SetActive(true);
    }

    public void HideIAPPurchasePanel() {
        iapPurchasePanel.SetActive(false);
    }

    public void ShowIAPFailedButtonPanel() {
        iapPurchaseFailedPanel.SetActive(true);
    }

    public void HideIAPFailedButtonPanel() {
        iapPurchaseFailedPanel.SetActive(false);
    }

    public void UpdateIapPurchaseText(string text) {
        iapPurchaseText.text = text;
    }

    // Watch ads to go premium or to remove the banner
    public void UpdateAdsProgress(int numAdsWatched) {
        // Only the count is shown, with no target number: 3 gives "Ads watched: 3".
        watchAdsProgressText.text = "Ads watched: " + numAdsWatched;
    }

    public void ShowWatchAdsGoPremiumPanel(int numAdsWatched) {
        UpdateAdsProgress(numAdsWatched);
        // Clears any earlier error each time the panel opens, so a past failure is not shown
        // again.
        watchAdsErrorPanel.SetActive(false);
        watchAdsPanel.SetActive(true);
    }

    public void HideWatchAdsGoPremiumPanel() {
        watchAdsPanel.SetActive(false);
    }

    public void ShowErrorWatchAdsGoPremium() {
        // Shown on top of the ads panel, which stays open.
        watchAdsErrorPanel.SetActive(true);
    }

    // Other panels
    public void ShowConfirmClearGamePanel() {
        confirmClearPanel.SetActive(true);
    }

    public void HideConfirmClearGamePanel() {
        confirmClearPanel.SetActive(false);
    }

    /// <summary>
    /// Both this and HideOptimizingPanel are plain toggles; nothing here times or closes the panel.
    /// </summary>
    public void ShowOptimizingpanel() {
        optimizingPanel.SetActive(true);
    }

    public void HideOptimizingPanel() {
        optimizingPanel.SetActive(false);
    }

    public void ShowCountryList() {
        countryListPanel.SetActive(true);
    }

    public void HideCountryList() {
        countryListPanel.SetActive(false);
    }

    public void ShowTrueCreditsPanel() {
        creditsPanel.SetActive(true);
    }

    public void HideTrueCreditsPanel() {
        creditsPanel.SetActive(false);
    }

    public void ShowWhatIsRubikPanel() {
        whatIsRubikPanel.SetActive(true);
    }

    public void HideWhatIsRubikPanel() {
        whatIsRubikPanel.SetActive(false);
    }

    public void ShowChooseNetworkPanel() {
        chooseNetworkPanel.SetActive(true);
    }

    public void HideChooseNetworkPanel() {
        chooseNetworkPanel.SetActive(false);
    }

    public void ToggleFullDriftingInfoPanel(bool show) {
        // One method covers both directions: true shows the drifting info panel, false hides it.
        driftingInfoPanel.SetActive(show);
    }

    public void ShowLanguagePanel() {
        languagePanel.SetActive(true);
    }

    public void HideLanguagePanel() {
        languagePanel.SetActive(false);
    }

    public void ShowAutoLanguageChangeWindow() {
        // A separate panel from the one opened by ShowLanguagePanel; each has its own hide method.
        autoLanguagePanel.SetActive(true);
    }

    public void HideAutoLanguageChangeWindow() {
        autoLanguagePanel.SetActive(false);
    }
}
