/*
 * Shows and hides the game screen's panels, buttons and texts on request from its caller, and
 * keeps one piece of shared state, overlayView, naming the overlay that is open. Every overlay
 * goes through ShowOverlay and HideOverlay, so the tracked panel stays in step with what is
 * visible, and BackPressed and IsOverlayPanelShown read that state. The other panels are switched
 * directly with SetActive and never touch overlayView. A flash message is timed by Update, which
 * polls the hide time that FlashLevelComplete sets, so no coroutine is needed for it; FlashScreen
 * is a coroutine the caller must start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game play screen's panels and texts, driven by RubikGamePlayController.
/// One overlay (menu, help, a list ...) is open at a time: opening another closes it. An open
/// overlay stops the cube from taking touches, and the back key closes it first.
/// The zoom panel, the sequence panel, the side bar and the in-app banner are not overlays.
/// </summary>
public class RubikUIController : MonoBehaviour {

    // Game screen and colour-it screen
    public GameObject gamePlayPanel;
    public GameObject colorItPanel;
    public Text colorItSelectedColorText;

    public Text levelNameText;
    public Text statusText;
    public Text timerText;
    public Text movesText;

    public GameObject shuffleButton;
    public Text shuffleButtonText;
    public GameObject stopShuffleButton;
    public GameObject miniShuffleButton;
    public GameObject changeCubeButton;
    public GameObject contextHelpButton;
    public GameObject algorithmsButton;
    public GameObject stopTimerButton;
    public GameObject showBestTimesButton;
    public GameObject leaderBoardButton;
    public Image leaderBoardButtonImage;

    public GameObject fridrichPanel;
    public GameObject fridrichPreviousButton;
    public Text fridrichProgressText;

    public GameObject flashMessagePanel;
    public Text flashMessageText;
    public GameObject flashScreenPanel;

    public GameObject sideBarMenuPanel;
    public GameObject zoomPanel;
    public GameObject adContainerPanel;

    public GameObject sequencePanel;
    public Text sequenceText;

    public GameObject inAppAdBannerPanel;
    public Image inAppAdBannerBackground;
    public Text inAppAdBannerMessageText;
    public Image inAppAdBannerImage;
    public Text inAppAdBannerDescriptionText;

    // Overlays
    public GameObject menuPanel;
    public GameObject menuShareButton;
    public GameObject selectDimensionPanel;
    public GameObject helpPanel;
    public Image helpImage;
    public Text helpText;
    public Text helpSequenceText;
    public GameObject intermediateHelpPanel;
    public Text intermediateHelpCurrentText;
    public Text intermediateHelpLastText;
    public GameObject congratulationsPanel;
    public GameObject bestTimesPanel;
    public GameObject solvedSharePanel;
    public Text solvedShareText;
    public GameObject countrySelectPanel;
    public GameObject newArrivalsPanel;
    public GameObject trialPanel;
    public GameObject customIntroPanel;
    public GameObject algosContainerPanel;
    public GameObject notationListPanel;
    public GameObject rubik2DHelpPanel;
    public GameObject rubikCustomAlgoPanel;
    public RubikAlgoInfoPanelController fridrichAlgoInfoPanel;
    public RubikBackgroundListController backgroundListController;

    /// <summary>
    /// The open overlay, or null. It can still point at a panel that was switched off some other
    /// way, which is why the checks below also test activeSelf.
    /// </summary>
    GameObject overlayView = null;
    /// <summary>
    /// A Time.time value in seconds, written only by FlashLevelComplete and read each frame by
    /// Update.
    /// </summary>
    float flashMessageHideTime;

    /// <summary>
    /// Polled every frame. A flash at Time.time 10.0 hides on the first frame whose time is at
    /// least 12.0. A second flash before then replaces the text and pushes the hide time later.
    /// </summary>
    void Update() {
        if (flashMessagePanel.activeSelf && Time.time >= flashMessageHideTime) {
            flashMessagePanel.SetActive(false);
        }
    }

    /// <summary>
    /// The previous overlay is switched off before the new one is switched on. Showing the panel
    /// that is already open leaves it open and only re-records it.
    /// </summary>
    void ShowOverlay(GameObject panel) {
        if (overlayView != null && overlayView != panel) {
            overlayView.SetActive(false);
        }
        panel.SetActive(true);
        overlayView = panel;
    }

    /// <summary>
    /// The panel is always switched off, but the record is cleared only when it was the tracked
    /// overlay. Hiding some other panel therefore leaves the tracked overlay open and recorded.
    /// </summary>
    void HideOverlay(GameObject panel) {
        panel.SetActive(false);
        if (overlayView == panel) {
            overlayView = null;
        }
    }

    /// <summary>
    /// Both conditions are needed: a non-null record whose panel is inactive counts as no overlay.
    /// </summary>
    public bool IsOverlayPanelShown() {
        return overlayView != null && overlayView.activeSelf;
    }

    /// <summary>Closes the open overlay; false when none was open.</summary>
    public bool BackPressed() {
        // A stale record, one whose panel is already inactive, is dropped here. The false result
        // tells the caller the back key was not used up by an overlay.
        if (!IsOverlayPanelShown()) {
            overlayView = null;
            return false;
        }
        // Passing overlayView closes whichever overlay is open and clears the record, so a second
        // back press returns false.
        HideOverlay(overlayView);
        return true;
    }

    // Screens
    public void ShowGamePlayScreen() {
        // The two screens are swapped, so only one of them is active at a time.
        colorItPanel.SetActive(false);
        gamePlayPanel.SetActive(true);
    }

    public void ShowColorItScreen() {
        gamePlayPanel.SetActive(false);
        colorItPanel.SetActive(true);
    }

    public void SelectColor(int selectedColor) {
        // The int is cast to the enum, and its member name becomes the label. A number with no
        // matching member shows as the number itself.
        colorItSelectedColorText.text = ((RubikCubeColors) selectedColor).ToString();
    }

    // Shuffle states: before a shuffle (no stage shown yet), while shuffling, and after it
    public void ShowInitialState(bool levelFreePlay, bool canSelectDimension, bool isFriedrichLevel) {
        statusText.text = "";
        // A Fridrich level never offers a shuffle or a cube change; the change cube button also
        // needs canSelectDimension.
        shuffleButton.SetActive(!isFriedrichLevel);
        stopShuffleButton.SetActive(false);
        miniShuffleButton.SetActive(false);
        changeCubeButton.SetActive(canSelectDimension && !isFriedrichLevel);
    }

    public void ShowShufflingState(bool levelFreePlay) {
        shuffleButton.SetActive(false);
        miniShuffleButton.SetActive(false);
        stopShuffleButton.SetActive(true);
    }

    /// <summary>Free play may shuffle again at once; a level shows the small shuffle button.</summary>
    public void ShowShuffledState(bool levelFreePlay) {
        // Exactly one of the two shuffle buttons is shown afterwards, chosen by levelFreePlay.
        stopShuffleButton.SetActive(false);
        shuffleButton.SetActive(levelFreePlay);
        miniShuffleButton.SetActive(!levelFreePlay);
    }

    public void SetShuffleButtonText(string text) {
        shuffleButtonText.text = text;
    }

    public void StartedPlaying() {
        sideBarMenuPanel.SetActive(false);
    }

    public void ShowSideBarMenuTapped() {
        // Toggles the side bar, so the same button both opens and closes it. StartedPlaying only
        // closes it.
        sideBarMenuPanel.SetActive(!sideBarMenuPanel.activeSelf);
    }

    // Texts
    public void SetLevelName(string levelName) {
        levelNameText.text = levelName;
    }

    public void SetLevelStatus(string status) {
        statusText.text = status;
    }

    public void SetTimerText(string text) {
        timerText.text = text;
    }

    public void UpdateNumMovesField(int numMoves) {
        movesText.text = "Moves: " + numMoves;
    }

    /// <summary>Shows the message for two seconds.</summary>
    public void FlashLevelComplete(string message) {
        flashMessageText.text = message;
        flashMessagePanel.SetActive(true);
        // Update hides the panel once Time.time reaches this value, so the two seconds are game
        // time.
        flashMessageHideTime = Time.time + 2f;
    }

    /// <summary>
    /// The caller must run this as a coroutine. The white panel stays on for 0.1 s of game time,
    /// then goes off.
    /// </summary>
    public IEnumerator FlashScreen() {
        flashScreenPanel.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        flashScreenPanel.SetActive(false);
    }

    // Buttons
    public void EnableHelp() {
        contextHelpButton.SetActive(true);
    }

    public void DisableHelp() {
        contextHelpButton.SetActive(false);
    }

    public void ShowAlgorithmsButton() {
        algorithmsButton.SetActive(true);
    }

    public void HideAlgorithmsButton() {
        algorithmsButton.SetActive(false);
    }

    public void ShowStopTimerButton() {
        stopTimerButton.SetActive(true);
    }

    public void HideStopTimerButton() {
        stopTimerButton.SetActive(false);
    }

    public void ShowBestTimesButton() {
        showBestTimesButton.SetActive(true);
    }

    public void HideBestTimesButton() {
        showBestTimesButton.SetActive(false);
    }

    public void ShowLeaderBoardButton() {
        leaderBoardButton.SetActive(true);
    }

    public void HideLeaderBoardButton() {
        leaderBoardButton.SetActive(false);
    }

    /// <summary>Greyed until the player is signed in.</summary>
    public void DisableLeaderBoardButtonImage() {
        // Only the alpha changes, to 0.4, which greys the image; Enable restores it to 1.
        leaderBoardButtonImage.color = new Color(1f, 1f, 1f, 0.4f);
    }

    public void EnableLeaderBoardButtonImage() {
        leaderBoardButtonImage.color = new Color(1f, 1f, 1f, 1f);
    }

    // Fridrich tutorial: previous, next and "n / total"
    public void ShowFridrichPreviousNextPanel() {
        fridrichPanel.SetActive(true);
    }

    public void HideFridrichPreviousNextPanel() {
        fridrichPanel.SetActive(false);
    }

    public void DeactivatePreviousButton() {
        fridrichPreviousButton.SetActive(false);
    }

    public void HideProgressText() {
        fridrichProgressText.gameObject.SetActive(false);
    }

    public void SetProgressText(int index, int total) {
        // index is zero based: index 0 of 12 shows "1 / 12", and index 11 shows "12 / 12".
        fridrichProgressText.text = (index + 1) + " / " + total;
    }

    // Panels that are not overlays
    public void ShowZoomPanel() {
        zoomPanel.SetActive(true);
    }

    public void HideZoomPanel() {
        zoomPanel.SetActive(false);
    }

    /// <summary>
    /// Zoom counts as enabled exactly while its panel is visible; no separate flag is kept.
    /// </summary>
    public bool IsZoomEnabled() {
        return zoomPanel.activeSelf;
    }

    public void ShowAdContainerPanel() {
        adContainerPanel.SetActive(true);
    }

    public void HideAdContainerPanel() {
        adContainerPanel.SetActive(false);
    }

    public bool IsAdContainerPanelActive() {
        return adContainerPanel.activeSelf;
    }

    /// <summary>
    /// The text is set before the panel shows, so it never appears with an old sequence.
    /// </summary>
    public void ShowSequencePanel(string sequence) {
        sequenceText.text = sequence;
        sequencePanel.SetActive(true);
    }

    /// <summary>
    /// Every field is filled before the panel is switched on.
    /// </summary>
    public void ShowInAppAdBanner(Color panelColor, string bannerMessage, Sprite bannerImage, string bannerDescription) {
        inAppAdBannerBackground.color = panelColor;
        inAppAdBannerMessageText.text = bannerMessage;
        inAppAdBannerImage.sprite = bannerImage;
        inAppAdBannerDescriptionText.text = bannerDescription;
        inAppAdBannerPanel.SetActive(true);
    }

    public void HideInAppAdBannerPanel() {
        inAppAdBannerPanel.SetActive(false);
    }

    // Overlays
    /// <summary>The custom cube's menu has no share: it has no best times of its own.</summary>
    public void ShowMainMenu(bool showShare) {
        // The share button's visibility is set before the menu opens, and ShowOverlay closes any
        // other overlay.
        menuShareButton.SetActive(showShare);
        ShowOverlay(menuPanel);
    }

    public void HideMenu(bool afterCheckPoint) {
        HideOverlay(menuPanel);
    }

    public void ShowSelectDimensionPanel() {
        ShowOverlay(selectDimensionPanel);
    }

    public void HideSelectDimensionPanel() {
        HideOverlay(selectDimensionPanel);
    }

    /// <summary>
    /// The image and both texts are set before ShowOverlay, which also closes whatever overlay was
    /// open.
    /// </summary>
    public void ShowHelpScreenWithImage(Sprite sprite, string help, string sequence, bool fadeIn) {
        helpImage.sprite = sprite;
        helpText.text = help;
        helpSequenceText.text = sequence;
        ShowOverlay(helpPanel);
    }

    public void HideHelpScreen() {
        HideOverlay(helpPanel);
    }

    public void ShowIntermediateHelpPanelWithText(string currentState, string lastState) {
        intermediateHelpCurrentText.text = currentState;
        intermediateHelpLastText.text = lastState;
        ShowOverlay(intermediateHelpPanel);
    }

    public void HideIntermediateHelpPanel() {
        HideOverlay(intermediateHelpPanel);
    }

    public void ShowCongratualtionsPanel() {
        ShowOverlay(congratulationsPanel);
    }

    public void HideCongratulationsPanel() {
        HideOverlay(congratulationsPanel);
    }

    public void ShowBestTimesPanel() {
        ShowOverlay(bestTimesPanel);
    }

    public void HideBestTimesPanel() {
        HideOverlay(bestTimesPanel);
    }

    public void ShowSolvedSharePanel(float seconds) {
        solvedShareText.text = "Solved in " + RubikUtility.RubikFormattedTime(seconds);
        ShowOverlay(solvedSharePanel);
    }

    public void HideSolvedSharePanel() {
        HideOverlay(solvedSharePanel);
    }

    public void ShowCountrySelect() {
        ShowOverlay(countrySelectPanel);
    }

    public void ShowNewArrivalsPanel() {
        ShowOverlay(newArrivalsPanel);
    }

    public void HideNewArrivalsPanel() {
        HideOverlay(newArrivalsPanel);
    }

    public void ShowTrialPanel() {
        ShowOverlay(trialPanel);
    }

    public void HideTrialPanel(bool watchedAd) {
        HideOverlay(trialPanel);
    }

    public void ShowCustomIntroPanel() {
        ShowOverlay(customIntroPanel);
    }

    public void HideCustomIntroPanel() {
        HideOverlay(customIntroPanel);
    }

    /// <summary>
    /// The list is filled first. The list controller's own GameObject serves as the overlay, so
    /// hiding must pass the same object.
    /// </summary>
    public void ShowBackgroundSelectPanel(RubikBackgroundInfo[] backgroundInfo) {
        backgroundListController.SetBackgroundListInfo(backgroundInfo);
        ShowOverlay(backgroundListController.gameObject);
    }

    public void HideBackgroundSelectPanel() {
        HideOverlay(backgroundListController.gameObject);
    }

    public void ShowRubik2DHelpPanel() {
        ShowOverlay(rubik2DHelpPanel);
    }

    public void HideRubik2DHelpPanel() {
        HideOverlay(rubik2DHelpPanel);
    }

    // Algorithms: the container, the notation list, a Fridrich level's list, the custom algorithms
    public void ShowAlgosContainerPanel() {
        ShowOverlay(algosContainerPanel);
    }

    /// <summary>
    /// With hideAll, the three algorithm lists are switched off as well. Only the one that was
    /// tracked, if any, clears overlayView.
    /// </summary>
    public void HideAlgosContainerPanel(bool hideAll) {
        HideOverlay(algosContainerPanel);
        if (hideAll) {
            HideOverlay(notationListPanel);
            HideOverlay(fridrichAlgoInfoPanel.gameObject);
            HideOverlay(rubikCustomAlgoPanel);
        }
    }

    public void RubikDisplayNotationsList() {
        ShowOverlay(notationListPanel);
    }

    /// <summary>The list goes while a face turns (false) and when it is dismissed (true).</summary>
    public void RubikHideNotationList(bool dismissed) {
        // Both cases close the list in the same way.
        HideOverlay(notationListPanel);
    }

    /// <summary>
    /// This reads the panel itself rather than overlayView, so it reports the list even when
    /// another panel is recorded as the overlay.
    /// </summary>
    public bool IsNotationPanelDisplayed() {
        return notationListPanel.activeSelf;
    }

    public void RubikFridrichDisplayAlgoList(int fridrichId) {
        // The level is set before the panel is switched back on.
        fridrichAlgoInfoPanel.SetFridrichLevel(fridrichId);
        // off and on again, so that the list fills for this level
        fridrichAlgoInfoPanel.gameObject.SetActive(false);
        // Because the panel was switched off just before, ShowOverlay switches it on again even
        // when it was already the open overlay.
        ShowOverlay(fridrichAlgoInfoPanel.gameObject);
    }

    public void ShowRubikCustomAlgoPanel() {
        ShowOverlay(rubikCustomAlgoPanel);
    }
}
