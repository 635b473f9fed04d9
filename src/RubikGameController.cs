/*
 * Runs as a single persistent controller for the menu and level flow. It builds storage paths
 * under persistentDataPath and keeps level stats, fastest times, in-app banner info and
 * checkpoints as BinaryFormatter files. A level choice becomes a scene load, and when a play scene
 * arrives, the chosen level's settings go to its RubikGamePlayController. It also tracks premium
 * status through the PlayerPrefs "Premium" value, banner ads from GoogleMobileAds, purchases that
 * a coroutine follows by polling flags, and the game language. Awake builds paths and reads prefs,
 * Start claims the instance and restores files, and Update fetches the manager singletons and
 * pushes user info to levelGenerator once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;
using SmartLocalization;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

public class RubikGameController : MonoBehaviour, IAPPurchaseListener {

    /// <summary>
    /// Indexed by a banner's bannerType, so it needs one colour for each RubikBannerType value.
    /// </summary>
    public Color[] bannerColors;
    /// <summary>
    /// Indexed by the bannerImageIndex of the banner being shown.
    /// </summary>
    public Sprite[] inAppImages;
    public Sprite[] pllImages;

    /// <summary>
    /// Set by the first controller to run Start; later copies find it taken and destroy themselves.
    /// </summary>
    static private RubikGameController instance;
    int levelSelected;
    public RubikLevelSelectUIController uiController;
    public GameObject levelSelectionCanvas;
    /// <summary>
    /// Set in SelectedLevelWithInfos before a scene load, and read when the scene arrives and when
    /// results are saved.
    /// </summary>
    RubikLevelInfo selectedLevelInfo;
    /// <summary>
    /// Per-level stats restored from userLevelFilePath, indexed by level number, and by level
    /// number plus dimension for saved cube states.
    /// </summary>
    RubikUserInfo rubikUserInfo;
    /// <summary>
    /// Holds ten per-dimension records when freshly created. OnLevelWasLoaded moves leaderboard
    /// best times into slot 1.
    /// </summary>
    RubikFastestTimesAllDim rubikFastestTimes;
    public RubikLevelsGenerator levelGenerator;
    /// <summary>
    /// The banner list persisted to rubikInAppAdInfoPath; dismiss flags and interaction counts live
    /// here.
    /// </summary>
    RubikInAppAdInfoContainer inAppAdInfo;

    private string rubikBasePath;
    private string userLevelFilePath;
    private string rubikStatesPath;
    private string rubikCheckPointPath;
    private string rubikStateScreenShotsPath;
    private string mobileRubikScreenShotsPath;
    private string rubikFastestTimesPath;
    private string rubikInAppAdInfoPath;
    private string rubik3DCustomColorsPath;

    /// <summary>
    /// BuyTheCube indexes this directly by countryId, so only ids 0 to 2 have an entry.
    /// </summary>
    private string[] rubikCubeAmazon = new string[] {
        "http://amzn.to/2iJq4h5", "http://amzn.to/2jyiSnS", "http://amzn.to/2jlZr2m"
    };

    /// <summary>
    /// The number of per-level records a fresh RubikUserInfo receives.
    /// </summary>
    private int numLevels = 10;
    private int numAdsToUnlockPremium = 10;
    private static string rubikNumAdsWatchedKey = "numAdsWatchedToGoPremium";

    private string rubikVersionNumberKey = "RubikVersionNumberKey";

    private static string rubikCheckForCheckpointOptimizationKey = "checkForCheckPointOptimization";
    private static string rubikGameStatsHiddenStatusKey = "rubikGameStatsHiddenStatus";
    private static string rubikGameLanguageKey = "rubikGameLanguageKey";

    /// <summary>
    /// Lets Update hand the user info to levelGenerator only once, on its first frame.
    /// </summary>
    private bool initialized = false;
    /// <summary>
    /// Kept in memory only; nothing here writes it to disk.
    /// </summary>
    private RubikCubeState freePlayRubikCubeState = null;

    /// <summary>
    /// A cached list rebuilt by RefreshCheckPointInformation.
    /// </summary>
    private RubikCubeUserCheckPoint[] checkpoints;

    private RubikAdAndAnalyticsManager aaManager;
    private RubikIAPManager iapManager;
    private RubikGamePlayController playController = null;

    /// <summary>
    /// StartMonitorPurchaseProcess keeps waiting while isPurchasing is set, until PurchaseSuccess
    /// or PurchaseFailed clears it; purchaseSuccess is then read as the outcome.
    /// </summary>
    bool isPurchasing = false;
    bool purchaseSuccess = false;
    /// <summary>
    /// Records whether the last attempt was a restore, so RetryGoPremiumTapped repeats the same
    /// kind.
    /// </summary>
    bool isRestoring = false;

    /// <summary>
    /// Mirrors whether PlayerPrefs "Premium" equals 100; set in Awake and refreshed by
    /// UpdatePremiumStatus.
    /// </summary>
    bool isPremium;

    int rubikGameLanguage;
    int numAdsWatched;

    public bool isLeaderBoardLevel;
    bool gameStatsHiddenStatus;

    /// <summary>
    /// Stays -1 until DisplayInAppAdBanner picks a banner; the tap and dismiss handlers read this
    /// slot.
    /// </summary>
    int activeBannerIndex = -1;

    [HideInInspector]
    public bool shouldShowInAppBanner = false;
    /// <summary>
    /// These values are stored as bannerType in RubikInAppAdInfo and index bannerColors.
    /// </summary>
    enum RubikBannerType {
        RubikBannerTypeRateMe = 0,
        RubikBannerTypeSelfAd = 1,
        RubikBannerTypeAd = 2
    }

    private BannerView adMobBannerView;
    [HideInInspector]
    public bool isBannerAdsDisabled = false;
    /// <summary>
    /// Holds the running StartDisableBannerSequence, which clears it when done.
    /// </summary>
    private Coroutine disableBannerAdCoroutine;

    /// <summary>
    /// Remembers the scroll offset, section and page of a menu; -1 in sectionId and pageNum marks
    /// it as unset.
    /// </summary>
    public class RubikFridrichMenuInfo {
        public Vector2 scrollOffset;
        public int sectionId;
        public int pageNum;

        public RubikFridrichMenuInfo() { }
    };

    /// <summary>
    /// OnLevelWasLoaded moves currentLevel into this field before storing the new index, so it
    /// holds the scene left most recently.
    /// </summary>
    [HideInInspector]
    public int lastLoadedLevel;
    private int currentLevel;
    /// <summary>
    /// The slot of the rate-me banner in allInAppAdInfo. CreateInitialInAppAdInfo places it there,
    /// and RateAppTapped counts taps there.
    /// </summary>
    private int rateMeAdBannerIndex = 1;

    public Text facebookDebugText;

    [HideInInspector]
    public RubikFridrichMenuInfo rubikFridrichMenuInfo;
    /// <summary>
    /// Set in SelectedLevelWithInfos, and true only when the chosen level is a single checkpoint.
    /// </summary>
    public bool isBackFromCheckPoint = false;
    void Awake() {
        // A copy that arrives after the persistent controller has claimed instance skips all
        // setup. Since instance is only set in Start, the first copy's Awake always runs in full.
        if ((instance != null) && (instance != this)) {
            return;
        }

        TouchScreenKeyboard.hideInput = true;
		// The directory paths end in a separator, so the Get*Path helpers append a file name
		// directly.
		userLevelFilePath = Application.persistentDataPath + Path.DirectorySeparatorChar + "playerInfo.dat";
		rubikFastestTimesPath = Application.persistentDataPath + Path.DirectorySeparatorChar + "fastestTimeInfo.dat";
        rubikStatesPath = Application.persistentDataPath + Path.DirectorySeparatorChar + "RubikCubeStates" + Path.DirectorySeparatorChar;
        rubikCheckPointPath = Application.persistentDataPath + Path.DirectorySeparatorChar + "RubikCheckPoints" + Path.DirectorySeparatorChar;
        rubik3DCustomColorsPath = Application.persistentDataPath + Path.DirectorySeparatorChar + "Rubik3DCustomColors" + Path.DirectorySeparatorChar;
        rubikInAppAdInfoPath = Application.persistentDataPath + Path.DirectorySeparatorChar + "inAppAdInfo.dat";
        // The relative name of the screenshot folder; rubikStateScreenShotsPath places it under
        // persistentDataPath.
        mobileRubikScreenShotsPath = "RubikStateScreenShot" + Path.DirectorySeparatorChar;
        rubikStateScreenShotsPath = Application.persistentDataPath + Path.DirectorySeparatorChar + mobileRubikScreenShotsPath;
        

        // PlayerPrefs.GetInt returns 0 when the key is missing, so a new install starts with no
        // ads counted.
        numAdsWatched = PlayerPrefs.GetInt(rubikNumAdsWatchedKey);
        uiController.UpdateAdsProgress(numAdsWatched);

        Screen.fullScreen = false;

		// Only the value 100 counts as premium; EnablePremiumAndUpdate is where that value is
		// written.
		int premium = PlayerPrefs.GetInt("Premium");
		if (premium == 100) {
			isPremium = true;
            uiController.HideAdContainerPanel();
		} else {
			isPremium = false;
		}

        // The version is stored only when no value exists yet, so a stored value is never
        // overwritten here.
        int rubikVersionNumber = PlayerPrefs.GetInt(rubikVersionNumberKey, 0);
        if (rubikVersionNumber == 0) {
            PlayerPrefs.SetInt(rubikVersionNumberKey, RubikAppVersion.GetVersion1());
        }

        uiController.SetVersion(RubikAppVersion.GetVersion1());
        rubikFridrichMenuInfo = new RubikFridrichMenuInfo();
        RubikFridrichMenuInfoInvalidate();
        isBackFromCheckPoint = false;

        bool shouldShowAutoLanguageHelpPanel = false;
        // -1 means no language has been saved. The detected language is stored, and the notice
        // shown, only when it is not 0. An English device therefore keeps no entry and is detected
        // again on the next launch.
        rubikGameLanguage = PlayerPrefs.GetInt(rubikGameLanguageKey, -1);
        if (rubikGameLanguage == -1) {
            rubikGameLanguage = GetDeviceLanguage();
            if (rubikGameLanguage != 0) {
                // choose automatically
                shouldShowAutoLanguageHelpPanel = true;
                PlayerPrefs.SetInt(rubikGameLanguageKey, rubikGameLanguage);
            }
        }

        // The language change runs one frame later, through DelayedChangeLanguage.
        StartCoroutine(DelayedChangeLanguage(shouldShowAutoLanguageHelpPanel));
    }

    IEnumerator DelayedChangeLanguage(bool shouldShowAutoLanguageHelpPanel) {
        yield return null;
        rubikSmartLocalization.ChangeLanguage(rubikGameLanguage);
        if (shouldShowAutoLanguageHelpPanel) {
            uiController.ShowAutoLanguageChangeWindow();
        }
    }

    public RubikSmartLocalization rubikSmartLocalization;

    /// <summary>
    /// Resets the menu info: the scroll offset becomes (1, 1), and -1 marks section and page as
    /// unset.
    /// </summary>
    public void RubikFridrichMenuInfoInvalidate() {
        rubikFridrichMenuInfo.scrollOffset = new Vector2(1f, 1f);
        rubikFridrichMenuInfo.sectionId = -1;
        rubikFridrichMenuInfo.pageNum = -1;
    }

    public string GetScreenShotPath(string screenShotName) {
        return rubikStateScreenShotsPath + screenShotName;
    }

    public string GetRubikStatePath(string rubikStateName) {
        return rubikStatesPath + rubikStateName;
    }

    public string GetRubikCheckPointPath(string checkPointName) {
        return rubikCheckPointPath + checkPointName;
    }

    // Use this for initialization
    void Start () {
		// The first controller becomes the instance and survives scene loads. Saved data is
		// restored before the directories are created and the checkpoints read. The stats-hidden
		// flag defaults to hidden (1) when unset, and premium status is checked a second later by
		// InitialializePremiumStatus.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);

			RestoreRubikUserInfo();
            RestoreRubikFastestTimes();
            RestoreInAppAdInfo();
            CreateDirectoryStructure();
            RefreshCheckPointInformation();
            UpdateMainMenuImage();

            gameStatsHiddenStatus = PlayerPrefs.GetInt(rubikGameStatsHiddenStatusKey, 1) == 1;
            uiController.HideLevelListDisableBannerPanel();
            StartCoroutine(InitialializePremiumStatus());
        } else if (instance != this) {
			// A later copy removes its own GameObject, leaving the persistent instance in charge.
			Destroy(gameObject);
        }

        GetDeviceLanguage();
    }

    /// <summary>
    /// Banners are requested only for users without premium.
    /// </summary>
    public void RubikAdsInitializationComplete() {
        uiController.ChangeMenuTextColor();

        if (!isPremium) {
            RequestBanner();
        }
    }

    IEnumerator StartWebInitialization() {
        yield return new WaitForSeconds(0.2f);
        levelGenerator.StartFreePlayLevel();
    }

    /// <summary>
    /// Waits one second before looking up the ad manager. If it is still null, premium status is
    /// not refreshed here, and isPremium keeps its Awake value.
    /// </summary>
    IEnumerator InitialializePremiumStatus() {
        // delay 1 seconds
        yield return new WaitForSeconds(1f);

        if (aaManager == null) {
            aaManager = RubikAdAndAnalyticsManager.GetInstance();
        }
        if (aaManager != null) {
            UpdatePremiumStatus();
        }
    }

    void Update() {
        // A duplicate from a reloaded main menu loaded nothing and is destroyed at the frame's end.
        if (instance != this) {
            return;
        }
        // The managers are looked up every frame until found, so methods that use aaManager or
        // iapManager depend on Update having run after those managers exist.
        if (aaManager == null) {
            aaManager = RubikAdAndAnalyticsManager.GetInstance();
        }
		if (iapManager == null) {
			iapManager = RubikIAPManager.GetInstance();
		}

		// Runs once. rubikUserInfo was restored in Start, which runs before the first Update.
		if (initialized == false) {
            initialized = true;
			levelGenerator.SetUserInfo(rubikUserInfo.userLevelInfo);
        }
	}

    /// <summary>
    /// For a premium user, this stops ads, hides the premium button and ad panels, and drops the
    /// banner. Otherwise it turns ads on and shows the ad panel. In both cases isPremium is set to
    /// match the stored flag.
    /// </summary>
    private void UpdatePremiumStatus() {
		int premium = PlayerPrefs.GetInt("Premium");
		if (premium == 100) {
			aaManager.DoNotDisplayAds();

            uiController.HideGoPremiumButton();
            DestroyBannerView();
            uiController.HideAdContainerPanel();
            uiController.HideLevelListDisableBannerPanel();

            if (adMobBannerView != null) {
                adMobBannerView.Destroy();
                adMobBannerView = null;
            }

            isPremium = true;
		} else {
			aaManager.ShowAds();
			isPremium = false;
            uiController.ShowAdContainerPanel();
		}        
    }

    /// <summary>
    /// Returns null until the first controller's Start has run.
    /// </summary>
    static public RubikGameController GetInstance() {
        return instance;
    }

    /// <summary>
    /// Each folder is created on demand; Directory.CreateDirectory does nothing when the folder
    /// already exists.
    /// </summary>
    private void CreateDirectoryStructure() {
        if (!File.Exists(rubikStatesPath)) {
            Directory.CreateDirectory(rubikStatesPath);
        }
        if (!File.Exists(rubik3DCustomColorsPath)) {
            Directory.CreateDirectory(rubik3DCustomColorsPath);
        }

        if (!File.Exists(rubikCheckPointPath)) {
            Directory.CreateDirectory(rubikCheckPointPath);
        }
        if (!File.Exists(rubikStateScreenShotsPath)) {
            Directory.CreateDirectory(rubikStateScreenShotsPath);
        }
    }

    public void RequestRefreshLevelInfo() {
        RestoreRubikUserInfo();
        // Returns early if restoring left no user info.
        if (rubikUserInfo == null) {
            return;
        }
        levelGenerator.SetUserInfo(rubikUserInfo.userLevelInfo);
    }

    private void UpdateMainMenuImage() {
        // Uses dimension 2 when no active dimension has been stored.
        int cubeDimension = PlayerPrefs.GetInt("RubikActiveDimension", 2);
        uiController.ChangeRubikMenuImage(cubeDimension);
    }

    public void ShowBannerAd1() {
        Debug.Log("***Showing home page banner");
        if (adMobBannerView != null) {
            adMobBannerView.Show();
        }
    }

    public void HideBannerAd() {
        if (adMobBannerView != null) {
            adMobBannerView.Hide();
        }
    }

    private void ShowBannerAdIfVisible() {
        if (uiController.IsAdContainerVisible()) {
            Debug.Log("****Showing ad! - " + uiController.IsAdContainerVisible());
            ShowBannerAd1();
        }
    }

    /// <summary>
    /// Scene 0 is the main menu, 2 the checkpoint list, 3 the tutorial material and 4 the devil's
    /// ring. Any other index is treated as a play scene, which needs selectedLevelInfo and an
    /// object named RubikGamePlayController. The level indices are updated before the instance
    /// check, so even a copy about to be destroyed records them.
    /// </summary>
    void OnLevelWasLoaded(int level) {
        Debug.Log("OnLevelLoad: " + level);
        lastLoadedLevel = currentLevel;
        currentLevel = level;

        if (instance != this) {
            return;
        }

        if (level == 0) { // mainmenu
            playController = null;

            levelSelectionCanvas.SetActive(true);
            UpdateMainMenuImage();
            
            Debug.Log("*******OnLevelLoad: Show Banner ad if visible******");
            ShowBannerAdIfVisible();
        } else {
            levelSelectionCanvas.SetActive(false);

            if (level == 2) { // checkpoints
                playController = null;
                ShowBannerAdIfVisible();
                return;
            } else if (level == 3) {
                playController = null;
                ShowBannerAdIfVisible();
                return;
            } else if (level == 4) { // devil's ring
                return;
            }

            // Banners stay visible on Fridrich levels and are hidden on all other play levels.
            if (selectedLevelInfo.isFridriechLevel) {
                ShowBannerAdIfVisible();
            } else {
                HideBannerAd();
            }
            GameObject rubikGameObject = GameObject.Find("RubikGamePlayController");
            RubikGamePlayController rubikController = rubikGameObject.GetComponent<RubikGamePlayController>();
            playController = rubikController;

            int shuffleCount = selectedLevelInfo.numShuffles;
            bool isFreeplay = selectedLevelInfo.isFreeplay;

            string rubikStateName = selectedLevelInfo.rubikCubeState;
            float bestTime = -1f;

            isLeaderBoardLevel = selectedLevelInfo.isLeaderboardLevel;

            // A best time is passed on only after at least one success.
            if (rubikUserInfo.userLevelInfo[selectedLevelInfo.levelNum].numSuccess > 0) {
                bestTime = rubikUserInfo.userLevelInfo[selectedLevelInfo.levelNum].bestTime;
            }

            RubikCubeState rState = null;
            RubikCubeColors[] colors = null;
            // A checkpoint's saved state is read from its file. For a custom cube, the colours
            // come from the file with the same base name in the custom colours folder.
            if (selectedLevelInfo.isCheckPoint && rubikStateName != null) {
                rState = (RubikCubeState)ReadDataFromFile(rubikStateName);

                if (selectedLevelInfo.isCustomCube) {
                    string colorPath = ColorsPathNameFromRubikStateFile(rubikStateName);
                    RubikCustomColorsContainer cSchemeContainer = (RubikCustomColorsContainer) ReadDataFromFile(colorPath);
                    colors = cSchemeContainer.rubikCustomColors;
                }
            }

            // A leaderboard level moves the player's best time into fastest-times slot 1 and
            // clears that level's stats. The run therefore always starts with no best time (-1).
            if (isLeaderBoardLevel) {
                // update lb info and reset level stats for user
                if (bestTime > 0f) {
                    rubikFastestTimes.dimFastestTimes[1].UpdateFastestTime(bestTime);
                    rubikUserInfo.userLevelInfo[selectedLevelInfo.levelNum].bestTime = -1;
                    rubikUserInfo.userLevelInfo[selectedLevelInfo.levelNum].numSuccess = 0;
                    SaveRubikUserInfo();
                    SaveRubikFastestTimesInfo();
                }
                bestTime = -1f;
            }

            // The play controller receives all level settings in this single call.
            rubikController.SetLevelInfo(shuffleCount, isFreeplay, selectedLevelInfo.levelName, selectedLevelInfo.rubikRotations,
                rState, selectedLevelInfo.isLeaderboardLevel, bestTime, selectedLevelInfo.isCustomCube, colors, selectedLevelInfo.isCheckPoint,
                selectedLevelInfo.isFridriechLevel, selectedLevelInfo.fridriechLevelIndex, selectedLevelInfo.fridrichLevelTutIndex, selectedLevelInfo.isRandomize);
        }

    }

    /// <summary>
    /// aaManager must already have been found by Update. isCheckPoints (the checkpoint list) opens
    /// scene 2, tutorial material opens scene 3, and everything else, including a single
    /// checkpoint, opens scene 1.
    /// </summary>
    public void SelectedLevelWithInfos(RubikLevelInfo levelInfo) {
        aaManager.ReportEvent(RubikAdAndAnalyticsManager.RubikEventType.RubikLevelSelected);

        selectedLevelInfo = levelInfo;

        if (levelInfo.isCheckPoint) {
            isBackFromCheckPoint = true;
            Debug.Log("this is checkpoint");
        } else {
            isBackFromCheckPoint = false;
        }

        if (levelInfo.isCheckPoints) {
            Application.LoadLevel(2);
        } else if (levelInfo.isFriedriechTutorialMaterial) {
            Application.LoadLevel(3);
        } else {
            Application.LoadLevel(1);
        }
    }

    /// <summary>
    /// Deserializes with BinaryFormatter. A missing file or a read error raises an exception to the
    /// caller, and the result must be cast to the stored type.
    /// </summary>
    private object ReadDataFromFile(string filePath) {
        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream file = File.Open(filePath, FileMode.Open)) {
            return bf.Deserialize(file);
        }
    }

    /// <summary>
    /// If the file is missing, fresh defaults are written to disk, so rubikUserInfo is set in
    /// either branch.
    /// </summary>
    private void RestoreRubikUserInfo() {
        if (File.Exists(userLevelFilePath)) {
            rubikUserInfo = (RubikUserInfo) ReadDataFromFile(userLevelFilePath);
        } else {
            SaveRubikUserInfo();
        }
    }

    /// <summary>
    /// Same missing-file rule as RestoreRubikUserInfo, applied to the banner info.
    /// </summary>
    private void RestoreInAppAdInfo() {
        if (File.Exists(rubikInAppAdInfoPath)) {
            inAppAdInfo = (RubikInAppAdInfoContainer) ReadDataFromFile(rubikInAppAdInfoPath);
        } else {
            SaveRubikInAppAdInfo();
        }
    }

    /// <summary>
    /// Same missing-file rule, applied to the fastest times.
    /// </summary>
    private void RestoreRubikFastestTimes() { 
        if (File.Exists(rubikFastestTimesPath)) {
            rubikFastestTimes = (RubikFastestTimesAllDim) ReadDataFromFile(rubikFastestTimesPath);
        } else {
            SaveRubikFastestTimesInfo();
        }
    }

    public void SaveDataInFile(System.Object graph, string path) {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Open(path, FileMode.OpenOrCreate);
        bf.Serialize(file, graph);
        file.Close();
    }

    /// <summary>
    /// Builds default info when none is loaded, so the first save also creates the data.
    /// </summary>
    public void SaveRubikUserInfo() {
        if (rubikUserInfo == null) {
            rubikUserInfo = CreateInitialUserInfo();
        }
        SaveDataInFile(rubikUserInfo, userLevelFilePath);
    }

    public void SaveRubikInAppAdInfo() {
        if (inAppAdInfo == null) {
            inAppAdInfo = CreateInitialInAppAdInfo();
        }
        SaveDataInFile(inAppAdInfo, rubikInAppAdInfoPath);
    }

    private void SaveRubikFastestTimesInfo() {
        if (rubikFastestTimes == null) {
            rubikFastestTimes = CreateInitialFastestTimeInfo();
        }
        SaveDataInFile(rubikFastestTimes, rubikFastestTimesPath);
    }

    public RubikUserInfo GetRubikUserInfo() {
        if (rubikUserInfo == null) {
            RestoreRubikUserInfo();
        }
        return rubikUserInfo;
    }

    // true if an update occured
    public bool UpdateLevelInfos(float seconds, int moves, bool isLeaderboardLevel, out bool isTimeUpdated) {
        isTimeUpdated = false;
        int levelInfoIndex = selectedLevelInfo.levelNum;

        if (rubikUserInfo == null) {
            Debug.Log("Rubik userinfo is NULL");
            return false;
        }

        bool hasUpdate = false;
        if (rubikUserInfo.userLevelInfo[levelInfoIndex].numSuccess == 0) {
            // record new levelInfo!!!
            rubikUserInfo.userLevelInfo[levelInfoIndex].bestTime = seconds;
            rubikUserInfo.userLevelInfo[levelInfoIndex].numMoves = moves;
            isTimeUpdated = true;
            hasUpdate = true;
        } else {
            if (rubikUserInfo.userLevelInfo[levelInfoIndex].bestTime > seconds) {
                rubikUserInfo.userLevelInfo[levelInfoIndex].bestTime = seconds;
                isTimeUpdated = true;
                hasUpdate = true;
            }
            if (rubikUserInfo.userLevelInfo[levelInfoIndex].numMoves > moves) {
                rubikUserInfo.userLevelInfo[levelInfoIndex].numMoves = moves;
                hasUpdate = true;
            }
        }

        if (hasUpdate) {
            rubikUserInfo.userLevelInfo[levelInfoIndex].numSuccess++;
            SaveRubikUserInfo();
        }
        return hasUpdate;
    }

    /// <summary>
    /// A non-negative rank means the time made the list; only then is the file rewritten.
    /// </summary>
    public int UpdateLeaderBoardLevelInfo(float seconds, int cubeDim) {
        RubikFastestTimes rFTimes = rubikFastestTimes.dimFastestTimes[cubeDim];
        int rank = rFTimes.UpdateFastestTime(seconds);
        if (rank >= 0) {
            SaveRubikFastestTimesInfo();
        }
        return rank;
    }

    /// <summary>
    /// The state is stored under levelNum + dimension. Checkpoint, leaderboard and custom-cube
    /// levels never store one.
    /// </summary>
    public void UpdateLevelRubikCubeState(RubikCubeState rState, int dimension) {
        if (!selectedLevelInfo.isCheckPoint && !selectedLevelInfo.isLeaderboardLevel && !selectedLevelInfo.isCustomCube) {
            // save the current state
            rubikUserInfo.userLevelInfo[selectedLevelInfo.levelNum + dimension].levelRubikCubeState = rState;
            SaveRubikUserInfo();
        }
    }

    /// <summary>
    /// Checkpoint levels return null, since their state comes from the checkpoint file instead.
    /// </summary>
    public RubikCubeState GetRubikCubeState(int dimension) {
        if (!selectedLevelInfo.isCheckPoint) {
            return rubikUserInfo.userLevelInfo[selectedLevelInfo.levelNum + dimension].levelRubikCubeState;
        } else {
            return null;
        }
    }

    private RubikUserInfo CreateInitialUserInfo() {
        RubikUserInfo userInfo = new RubikUserInfo();
        // One default record per level, numLevels in all.
        userInfo.userLevelInfo = new RubikUserLevelInfo[numLevels];
        for (int i = 0; i < numLevels; i++) {
            userInfo.userLevelInfo[i] = new RubikUserLevelInfo(0.0f, 0.0f, 0);
        }
        return userInfo;
    }

    private RubikFastestTimesAllDim CreateInitialFastestTimeInfo() {
        // Ten dimension slots, each created with -1.
        int numDimensions = 10;
        RubikFastestTimesAllDim rftAll = new RubikFastestTimesAllDim();
        rftAll.dimFastestTimes = new RubikFastestTimes[numDimensions];

        for (int i = 0; i < numDimensions; i++) {
            rftAll.dimFastestTimes[i] = new RubikFastestTimes(-1);
        }

        return rftAll;
    }

    /// <summary>
    /// The default has two banners: a self-ad at index 0 and the rate-me banner at
    /// rateMeAdBannerIndex. The field is assigned here as well as returned.
    /// </summary>
    private RubikInAppAdInfoContainer CreateInitialInAppAdInfo() {
        inAppAdInfo = new RubikInAppAdInfoContainer();
        inAppAdInfo.numberOfAds = 2;
        inAppAdInfo.allInAppAdInfo = new RubikInAppAdInfo[2];

        RubikInAppAdInfo bannerInfo = new RubikInAppAdInfo((int) RubikBannerType.RubikBannerTypeSelfAd, "Try out 2048 Blaze",
            null, "market://details?id=com.dalvaren.android2048blaze", 0,
            0, "Tap to download");
        inAppAdInfo.allInAppAdInfo[0] = bannerInfo;

        bannerInfo = new RubikInAppAdInfo((int) RubikBannerType.RubikBannerTypeRateMe, "Enjoying Rubik Cube?",
            null, "", 1,
            0, "Tap to write a review");
        inAppAdInfo.allInAppAdInfo[rateMeAdBannerIndex] = bannerInfo;

        return inAppAdInfo;
    }

    public RubikCubeState GetRubikFreeState() {
        return freePlayRubikCubeState;
    }

    public void SetRubikFreeState(RubikCubeState state) {
        freePlayRubikCubeState = state;
    }

    /// <summary>
    /// Builds "FreePlay" plus the number, e.g. FreePlay7.
    /// </summary>
    public string RubikCubeStateFileName(int suffix) {
        return "FreePlay" + suffix;
    }

    public string CheckPointFileWithName(string fileName) {
        return rubikStatesPath + Path.DirectorySeparatorChar + fileName + ".dat";
    }

    public string ColorsPathWithName(string fileName) {
        return rubik3DCustomColorsPath + Path.DirectorySeparatorChar + fileName + ".dat";
    }

    public string ColorsPathNameFromRubikStateFile(string fileNamePath) {
        string fileName = Path.GetFileNameWithoutExtension(fileNamePath);
        return ColorsPathWithName(fileName);
    }

    /// <summary>
    /// The suffix counter is incremented and saved before any file is written, so each checkpoint
    /// gets a fresh number. With suffix 7, the state goes to FreePlay7.dat and the checkpoint
    /// record to 7FreePlay7.dat in the checkpoint folder, and the screenshot is named
    /// 7FreePlay7.png. A custom cube's colours go to FreePlay7.dat in the colours folder, the name
    /// ColorsPathNameFromRubikStateFile derives from a state path. The screenshot itself is not
    /// written here; only its full path is returned.
    /// </summary>
    public string CheckPointCube(RubikCubeState rubikCubeState, RubikCubeColors[] colors = null) {
        string fileSuffixKey = "CheckPointFileSuffix";
        int fileSuffix = PlayerPrefs.GetInt(fileSuffixKey);
        PlayerPrefs.SetInt(fileSuffixKey, fileSuffix + 1);
        PlayerPrefs.Save();

        string rubikFileName = RubikCubeStateFileName(fileSuffix);

        // The rubik state for this screenshot
        string rubikCubePath = CheckPointFileWithName(rubikFileName);
        SaveDataInFile(rubikCubeState, rubikCubePath);

        // The object used to create a displayable checkpoint in checkpoint scene
        string userCheckpointFileName = fileSuffix + rubikFileName;
        string userCheckPointPath = rubikCheckPointPath + userCheckpointFileName + ".dat";
        RubikCubeUserCheckPoint checkPoint = new RubikCubeUserCheckPoint(rubikFileName, rubikCubePath, userCheckPointPath);
        if (colors != null) {
            Debug.Log("*****Checkpointing custom cube!!!");
            // internetId is set to "1" only for checkpoints saved with colours.
            checkPoint.internetId = "1";
            RubikCustomColorsContainer cSchemeContainer = new RubikCustomColorsContainer(colors);
            Debug.Log("****Length is: " + colors.GetLength(0));
            string colorFilePath = ColorsPathWithName(rubikFileName);
            SaveDataInFile(cSchemeContainer, colorFilePath);
        }
        string localScreenShotPath;

        string screenShotName = userCheckpointFileName + ".png";
        localScreenShotPath = rubikStateScreenShotsPath + screenShotName;

        checkPoint.SetScreenShotPath(screenShotName);
        SaveDataInFile(checkPoint, userCheckPointPath);

        RefreshCheckPointInformation();

        return localScreenShotPath;
    }

    /// <summary>
    /// Reads every .dat record in the checkpoint folder into a new array and replaces the cache
    /// with it in one assignment. A missing folder yields an empty list.
    /// </summary>
    public void RefreshCheckPointInformation() {
        string[] checkPointFileNames = PopulateAllDataFilesFromDirectory(rubikCheckPointPath);
        int numFiles = checkPointFileNames.GetLength(0);
        RubikCubeUserCheckPoint[] tempCheckpoints = new RubikCubeUserCheckPoint[checkPointFileNames.GetLength(0)];

        for (int i = 0; i < numFiles; i++) {
            tempCheckpoints[i] = (RubikCubeUserCheckPoint) ReadDataFromFile(checkPointFileNames[i]);
        }
        checkpoints = tempCheckpoints;
    }

    public RubikCubeUserCheckPoint[] GetAllCheckPoints() {
        return checkpoints;
    }

    /// <summary>
    /// Any error while listing the folder gives an empty array.
    /// </summary>
    private string[] PopulateAllDataFilesFromDirectory(string path) {
        try {
            return Directory.GetFiles(path, "*.dat");
        } catch (System.Exception) {
            return new string[0];
        }
    }

    /// <summary>
    /// The checkpoint removes its own files, and the cache is then rebuilt.
    /// </summary>
    public void DeleteCheckPoint(RubikCubeUserCheckPoint cp) {
        cp.DeleteCheckPoint(rubikStateScreenShotsPath, rubikStatesPath, rubikCheckPointPath);
        RefreshCheckPointInformation();
    }

    /// <summary>
    /// Rewrites the record under its own file name, then reloads the cache.
    /// </summary>
    public void RenameCheckPoint(RubikCubeUserCheckPoint cp, string newName) {
        cp.checkPointName = newName;
        string selfName = cp.GetSelfName();
        string filePath = GetRubikCheckPointPath(selfName);

        SaveDataInFile(cp, filePath);
        RefreshCheckPointInformation();
    }

    /// <summary>
    /// Names for an internet id share the "FreePlay0_" prefix, e.g. FreePlay0_42.png and
    /// FreePlay0_42.dat.
    /// </summary>
    public string ScreenShotFilePathForInternetID(string internetId) {
        string fileName = RubikCubeStateFileName(0) + "_" + internetId+ ".png";
        return rubikStateScreenShotsPath + fileName;
    }

    public string RubikStateFilePathForInternetId(string internetId) {
        string fileName = RubikCubeStateFileName(0) + "_" + internetId + ".dat";
        return rubikStatesPath + fileName;
    }

    public string UserCheckPointPath(string internetId) {
        string fileName = RubikCubeStateFileName(0) + "_" + internetId + ".dat";
        return rubikCheckPointPath + fileName;
    }

    /// <summary>
    /// Counts the tap on the rate-me banner before opening the store page.
    /// </summary>
    public void RateAppTapped() {
        inAppAdInfo.allInAppAdInfo[rateMeAdBannerIndex].numUserInteractions++;
        Application.OpenURL("market://details?id=com.norrira.rubik_cube");
    }

    public void GoToGooglePlayLink(string url) {
        Debug.Log("Opening URL: " + url);
        Application.OpenURL(url);
    }

    public void BuyTheCubeTapped() {
        Analytics.CustomEvent("BuyTheCube");
        uiController.ShowCountryList();
    }

    public void BuyTheCubeConfirmTapped(int countryId) {
        BuyTheCube(countryId);
    }

    /// <summary>
    /// countryId is sent to analytics with a "cId:" prefix and then selects the link to open.
    /// </summary>
    public void BuyTheCube(int countryId) {
        string cName = "ConfirmBuyTheCube";
        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        eventParams.Add("countryId", "cId:"+countryId);
        Analytics.CustomEvent(cName, eventParams);
        
        Application.OpenURL(rubikCubeAmazon[countryId]);
    }

    public void GoPremiumTapped() {
        StartPurchase();
    }

    /// <summary>
    /// The flags are set before the coroutine starts, so its wait loop sees a purchase in progress.
    /// </summary>
    public void StartPurchase(bool fromMainMenu = true, RubikCustomAlgorithmsUIController customUIController = null) {
        isPurchasing = true;
        isRestoring = false;
        StartCoroutine(StartMonitorPurchaseProcess(false, fromMainMenu, customUIController));
    }

    public void RestorePurchaseTapped() {
        isPurchasing = true;
        isRestoring = true;
        StartCoroutine(StartMonitorPurchaseProcess(true, false, null));
    }

    public void RetryGoPremiumTapped() {
        if (isRestoring) {
            RestorePurchaseTapped();
        } else {
            GoPremiumTapped();
        }
    }

    public void PurchaseFailed() {
        isPurchasing = false;
        purchaseSuccess = false;
    }

    public void PurchaseSuccess() {
        isPurchasing = false;
        purchaseSuccess = true;
    }

    /// <summary>
    /// From the main menu, the waiting panel is shown and given a frame to appear. After asking the
    /// IAP manager, the coroutine waits one frame, then checks every frame until a callback clears
    /// isPurchasing; if no callback arrives, it keeps waiting. On success premium is stored; on
    /// failure, only a main-menu purchase shows the retry panel.
    /// </summary>
    IEnumerator StartMonitorPurchaseProcess(bool isRestore, bool isFromMainMenu, RubikCustomAlgorithmsUIController customUIController) {
        if (isFromMainMenu) {
            uiController.UpdateIapPurchaseText("Please wait...");
            uiController.ShowIAPPurchasePanel();
            uiController.HideIAPFailedButtonPanel();
            yield return null;
        }

        if (isRestore) {
            iapManager.RestorePurchases();
        } else {
            iapManager.BuyNonConsumable(this);
        }

        // wait for a frame to allow other stuff to process
        yield return null;

        while (isPurchasing) {
            yield return null;
        }

        if (purchaseSuccess) {
            Debug.Log("Purchase Success");
            if (isFromMainMenu) {
                uiController.HideIAPPurchasePanel();
                uiController.HideIAPFailedButtonPanel();
                uiController.UpdateIapPurchaseText("Updated to premium!");
            } else if (customUIController != null) {
                customUIController.PurchaseComplete();
            }
            // Ads stop at once; EnablePremiumAndUpdate then stores the flag and updates the UI.
            aaManager.DoNotDisplayAds();
            EnablePremiumAndUpdate();
        } else {
            if (isFromMainMenu) {
                uiController.ShowIAPFailedButtonPanel();
                uiController.UpdateIapPurchaseText("There was an error. Please try again.");
            }
        }
    }
    
    public void CancelPremiumTapped() {
        uiController.HideIAPPurchasePanel();
        uiController.HideIAPFailedButtonPanel();
    }

    public void ShowTrueCreditsPanelTapped() {
        uiController.ShowTrueCreditsPanel();
    }

    public void HideTrueCreditsPanel() {
        uiController.HideTrueCreditsPanel();
    }

    public void RestorePurchaseSuccessful() {
        EnablePremiumAndUpdate();
    }

    private void EnablePremiumAndUpdate() {
        // 100 is the premium marker that Awake and UpdatePremiumStatus check for.
        PlayerPrefs.SetInt("Premium", 100);
        PlayerPrefs.Save();
        UpdatePremiumStatus();
    }

    /// <summary>
    /// Records that premium came from ads, then enables premium in the usual way.
    /// </summary>
    private void SetPremiumEnabledByAds() {
        PlayerPrefs.SetInt("PremiumByAds", 100);
        PlayerPrefs.Save();
        EnablePremiumAndUpdate();
    }

    public void GoPremiumWithAdsTapped() {
        uiController.ShowWatchAdsGoPremiumPanel(numAdsWatched);
    }

    public void HideGoPremiumWithAdsTapped() {
        uiController.HideWatchAdsGoPremiumPanel();
    }

    public bool IsPremiumUser() {
        return isPremium;
    }

    private void AdCompletedRewardUser() {
    }

    public void ClearStatsTapped() {
        uiController.ShowConfirmClearGamePanel();
    }

	/// <summary>
	/// Deleting the file makes RestoreRubikUserInfo write fresh defaults, which are then handed to
	/// levelGenerator.
	/// </summary>
	public void ConfirmClearStatsTapped() {
		string path = userLevelFilePath;
		Debug.Log("Deleting: " + path);
		File.Delete(path);
        uiController.HideConfirmClearGamePanel();
		
		rubikUserInfo = null;
		RestoreRubikUserInfo();
		levelGenerator.SetUserInfo(rubikUserInfo.userLevelInfo);
	}
    
    public void CancelConfirmClearStatsTapped() {
        uiController.HideConfirmClearGamePanel();
    }

    /// <summary>
    /// Runs once per install: the flag 101 is stored after all screenshots are processed. Each
    /// screenshot is cropped to a centred square half the size of its longer side and written back
    /// over the same file. For 1080×1920, the side is 1920 and half is 960, so the crop starts at x
    /// 60, y 480 and is 960 by 960.
    /// </summary>
    private void RubikOptimizeCheckPoint() {
        int optimizationDone = PlayerPrefs.GetInt(rubikCheckForCheckpointOptimizationKey, 0);
        if (optimizationDone != 0) {
            return;
        }
        uiController.ShowOptimizingpanel();

        RubikCubeUserCheckPoint[] chkpoints = GetInstance().GetAllCheckPoints();
        foreach (RubikCubeUserCheckPoint checkPoint in chkpoints) {
            string file = GetScreenShotPath(checkPoint.GetScreenShotName());

            Texture2D tex = RubikCubeUtility.GetTexture2DFromFile(file);
            int texWidth = tex.width;
            int squareSize = tex.height;
            if (texWidth > squareSize) {
                squareSize = texWidth;
            }
            Debug.Log("Orig resX: " + squareSize);
            // Rounds the half up: 1081 gives 1081 - 540 = 541.
            int halfSize = squareSize - (int) (0.5f * squareSize);
            int offsetY = squareSize - halfSize;
            squareSize = halfSize; 
            Debug.Log("ResX: " + squareSize);

            Sprite squareSprite = Sprite.Create(tex,
                new Rect(((int) ((texWidth - squareSize) * 0.5f)), (int) (offsetY * 0.5), squareSize, squareSize), new Vector2(0.5f, 0.5f));
            Texture2D tex2 = squareSprite.texture;
            tex2.Resize(squareSize, squareSize);
            tex2.Apply();
            byte[] texBytes = tex2.EncodeToPNG();
            Debug.Log("Saving to: " + file);
            RubikCubeUtility.WriteAllBytesToFile(file, texBytes);
        }
        PlayerPrefs.SetInt(rubikCheckForCheckpointOptimizationKey, 101);
        PlayerPrefs.Save();
        uiController.HideOptimizingPanel();
    }

    public RubikFastestTimes GetFastestTimesForCube(int cubeID) {
        return rubikFastestTimes.dimFastestTimes[cubeID];
    }

    public float GetFastestTimeForCube(int cubeID) {
        RubikFastestTimes times = GetFastestTimesForCube(cubeID);
        // Returns entry 0 of bestTimes as the fastest time.
        return times.bestTimes[0];
    }

    public bool GetGameStatsHiddenStatus() {
        return gameStatsHiddenStatus;
    }

    /// <summary>
    /// Stores the value, but PlayerPrefs.Save is not called here; OnDestroy calls it.
    /// </summary>
    public void SetGameStatsHiddenStatus(bool hidden) {
        int hiddenNum = hidden ? 1 : 0;
        gameStatsHiddenStatus = hidden;
        PlayerPrefs.SetInt(rubikGameStatsHiddenStatusKey, hiddenNum);
    }

    /// <summary>
    /// Portuguese maps to 1, and every other language, English included, maps to 0.
    /// </summary>
    private int GetDeviceLanguage() {
        int lang;
        SystemLanguage deviceLanguage = Application.systemLanguage;
        if (deviceLanguage == SystemLanguage.Portuguese) {
            lang = 1;
        } else if (deviceLanguage == SystemLanguage.English) {
            lang = 0;
        } else {
            lang = 0; // Default to english!
        }
        return lang;
    }

    /// <summary>
    /// Only the persistent instance saves the banner info and flushes PlayerPrefs; duplicates being
    /// destroyed skip both.
    /// </summary>
    void OnDestroy() {
        if (instance == this) {
            SaveRubikInAppAdInfo();
            PlayerPrefs.Save();
        }
    }

    public void ShowBannerDisableVideo() {
        uiController.ShowWatchAdsGoPremiumPanel(0);
    }

    /// <summary>
    /// If the rewarded video cannot be shown, the error panel appears; otherwise the ads panel
    /// closes.
    /// </summary>
    public void ConfirmShowBannerDisableVideo() {
        if (!aaManager.ShowChartBoosterRewardedVideo()) {
            DisableVideoBannerError();
        } else {
            HideGoPremiumWithAdsTapped();
        }
    }

    private void DisableVideoBannerError() {
        uiController.ShowErrorWatchAdsGoPremium();
    }

    public void DisableBannerRewardUser() {
    }

    public void DisableBannerTappedFromLevelList() {
        ShowBannerDisableVideo();
    }

    /// <summary>
    /// Sets isBannerAdsDisabled, which stops RewardedVideoAvailable from showing the remove-ads
    /// button while banners are off.
    /// </summary>
    private void HideBannerView() {
        DestroyBannerView();
        uiController.HideAdContainerPanel();
        uiController.HideLevelListDisableBannerPanel();
        isBannerAdsDisabled = true;
        if (playController != null) {
            playController.HideAdContainerPanel();
        }
    }

    /// <summary>
    /// Premium users are left alone. Otherwise the remove-ads button appears only when a rewarded
    /// video is ready, and if none is ready the manager waits for one. A fresh banner is then
    /// requested.
    /// </summary>
    private void ShowBannerViewIfRequired() {
        if (!IsPremiumUser()) {
            isBannerAdsDisabled = false;
            // show "Remove ads" button only if rewarded ads are available!
            if (aaManager.IsUnityRewardedVideoAvailable()) {
                uiController.ShowLevelListDisableBannerPanel();
            } else {
                aaManager.WaitForRewardedAd();
            }
            uiController.ShowAdContainerPanel();
            if (playController != null) {
                playController.ShowAdContainerPanel();
            } else {
                ShowBannerAdIfVisible();
            }

            RequestBanner();
        }
    }

    /// <summary>
    /// Hides banners for duration seconds, 600 by default, then shows them again if they are still
    /// needed.
    /// </summary>
    private IEnumerator StartDisableBannerSequence(int duration = 600) {
        HideBannerView();

        yield return new WaitForSeconds(duration);

        ShowBannerViewIfRequired();

        disableBannerAdCoroutine = null;
    }
    

    public void RewardedVideoNotAvailable() {
        uiController.HideLevelListDisableBannerPanel();
    }

    public void RewardedVideoAvailable() {
        if (!isBannerAdsDisabled) {
            uiController.ShowLevelListDisableBannerPanel();
        }
    }

    public void ShowInAppAdBanner() {
        shouldShowInAppBanner = true;
    }

    /// <summary>
    /// Starts one slot past a random slot and steps forward past dismissed banners. Landing back on
    /// the random slot while it is also dismissed means every banner is dismissed. With two banners
    /// and random 0, slot 1 is tried first, then slot 0 if slot 1 is dismissed, and the search
    /// stops if slot 0 is dismissed too. A null entry at the first slot tried ends the call with no
    /// banner. playController must be set, because it shows the banner.
    /// </summary>
    public void DisplayInAppAdBanner() {
        shouldShowInAppBanner = false;

        bool shouldShowBanner = true;

        // pick an ad to display
        int randomAdIndex = Random.Range(0, inAppAdInfo.numberOfAds);
        activeBannerIndex = (randomAdIndex + 1) % inAppAdInfo.numberOfAds;
        if (inAppAdInfo.allInAppAdInfo[activeBannerIndex] == null) {
            return;
        }
        while (inAppAdInfo.allInAppAdInfo[activeBannerIndex].dismissForever) {
            if (activeBannerIndex == randomAdIndex) {
                // all have been dismissed forever
                shouldShowBanner = false;
                break;
            }
            activeBannerIndex = (activeBannerIndex + 1) % inAppAdInfo.numberOfAds;
        }

        if (!shouldShowBanner) {
            return;
        }

        RubikInAppAdInfo aInfo = inAppAdInfo.allInAppAdInfo[activeBannerIndex];
        playController.ShowInAppAdbanner(bannerColors[aInfo.bannerType], aInfo.bannerMessage, inAppImages[aInfo.bannerImageIndex], aInfo.bannerDescription);

        string cName = "InAppBannerDisplayed";
        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        eventParams.Add("name", aInfo.bannerMessage);
        Analytics.CustomEvent(cName, eventParams);
    }

    /// <summary>
    /// Reads activeBannerIndex, so it must follow a DisplayInAppAdBanner call.
    /// </summary>
    public void InAppAdBannerTapped() {
        playController.HideInAppAdBanner();
        RubikInAppAdInfo aInfo = inAppAdInfo.allInAppAdInfo[activeBannerIndex];

        string cName = "InAppBannerTapped";
        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        eventParams.Add("name", aInfo.bannerMessage);
        Analytics.CustomEvent(cName, eventParams);

        if (aInfo.bannerType == (int) RubikBannerType.RubikBannerTypeRateMe) {
            // RateAppTapped counts the rate-me interaction itself.
            RateAppTapped();
        } else {
            aInfo.numUserInteractions++;
            GoToGooglePlayLink(aInfo.bannerTargetLink);
        }
    }

    /// <summary>
    /// The flag is kept in inAppAdInfo and reaches disk when SaveRubikInAppAdInfo runs, e.g. from
    /// OnDestroy.
    /// </summary>
    public void InAppAdBannerDismissForeverTapped() {
        RubikInAppAdInfo aInfo = inAppAdInfo.allInAppAdInfo[activeBannerIndex];
        aInfo.dismissForever = true;
        playController.HideInAppAdBanner();
    }

    /// <summary>
    /// Hides the panel, stores the chosen language and applies it.
    /// </summary>
    public void ChangeLanguage(int languageId) {
        uiController.HideLanguagePanel();
        PlayerPrefs.SetInt(rubikGameLanguageKey, languageId);
        rubikSmartLocalization.ChangeLanguage(languageId);
    }

    /// <summary>
    /// Stores 0 explicitly, so the device language is not detected again on later launches.
    /// </summary>
    public void UseEnglishTapped() {
        rubikSmartLocalization.ChangeLanguage(0);
        PlayerPrefs.SetInt(rubikGameLanguageKey, 0);
        uiController.HideAutoLanguageChangeWindow();
    }

    private void DestroyBannerView() {
        if (adMobBannerView != null) {
            adMobBannerView.Destroy();
            adMobBannerView = null;
        }
    }

    /// <summary>
    /// Creates a new top banner, loads an ad into it and keeps it as adMobBannerView. In a play
    /// scene, the banner is hidden and only the ad container panel is shown. On menus, the banner
    /// is shown if the container is visible.
    /// </summary>
    private void RequestBanner() {

        string adUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
        BannerView bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        adMobBannerView = bannerView;

        if (playController != null) {
            playController.ShowAdContainerPanel();

            HideBannerAd();
        } else {
            ShowBannerAdIfVisible();
        }
    }

    public void GoToYouTubeTutorial() {
        Application.OpenURL("https://goo.gl/0wsTcg");
    }

    public void GoCompletelyAdFreeTapped() {
        uiController.HideWatchAdsGoPremiumPanel();
        GoPremiumTapped();
    }

    public void ShareTappedFromMenu() {
        string cName = "ShareTappedFromMenu";
        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        eventParams.Add("isPremium", isPremium);
        Analytics.CustomEvent(cName, eventParams);

        RubikAndroidShareHelper.ShareAppFromMenu();
    }

    public void DismissShareTapped() {
        uiController.HideChooseNetworkPanel();
    }

    public void SystemShareTapped() {
        DismissShareTapped();
        RubikAndroidShareHelper.ShareAppFromMenu();
    }

    public void ShowWhatIsRubikPanelTapped() {
        uiController.ShowWhatIsRubikPanel();
    }

    public void HideWhatIsRubikPanelTapped() {
        uiController.HideWhatIsRubikPanel();
    }

    public void ShowChampionShipVideosTapped() {
        Application.OpenURL("https://www.youtube.com/watch?v=1HWOofKvUzI");
    }

    public void ShowBeginnerVideoTapped() {
        GoToYouTubeTutorial();
    }

    public void DevilRingsPressed() {
        Application.LoadLevel(4);
    }

    /// <summary>
    /// The banner is hidden while the full info panel is open; both buttons bring it back through
    /// ShowBannerViewIfRequired.
    /// </summary>
    public void ShowFullDriftingInfoPanel() {
        uiController.ToggleFullDriftingInfoPanel(true);
        HideBannerView();
    }

    public void TryDriftingTapped() {
        uiController.ToggleFullDriftingInfoPanel(false);
        ShowBannerViewIfRequired();
        Application.OpenURL("market://details?id=com.norrira.turnleft");
    }

    public void DismissDriftingTapped() {
        ShowBannerViewIfRequired();
        uiController.ToggleFullDriftingInfoPanel(false);
    }
}
