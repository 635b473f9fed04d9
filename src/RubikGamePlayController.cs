using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;

using SmartLocalization;

public class RubikGamePlayController : MonoBehaviour , IGameCenterInterface , IRubikBackgroundRowSelectInterface {
	
	public GameObject rubik2DPrefab = null;
	public GameObject rubik3DPrefab = null;
	public GameObject rubik4DPrefab = null;
	public GameObject rubik5DPrefab = null;
	public GameObject rubik311Dprefab = null;
	public GameObject rubik511Dprefab = null;
	public GameObject rubikMirrorCubePrefab = null;
	public GameObject rubikMemoryCubePrefab = null;
	public GameObject rubikHoley3DPrefab = null;
	public GameObject rubikPyraminx3DPrefab = null;
	public GameObject rubik3DCustomCube = null;
	
	// Singleton methods
	private static RubikGamePlayController gamePlayController = null;
	private GameObject activePrefab;
	
	public GameObject iosGameCenterControllerPrefab;
	public GameObject androidGameCenterControllerPrefab;
	public WelmeFenVirtualTrackBallPanel virtualTrackBallPanel;
	
	private RubikControllerBase activeController;
	public RubikUIController uiController;
	RubikAdAndAnalyticsManager aaManager;
	
	// Level info
	public GameObject levelCanvas;
	private int levelNumShuffles = 0;
	private bool levelFreePlay;
	private RubikCubeState levelRubikCubeState = null;
	private RubikDimension activeDimension;
	private RubikDimension probableActiveDimension;
	
	private bool levelInfoValid = false;
	private bool isStarted = false;
	
	// For timer
	private bool shouldStopTimer;
	private Coroutine timerCoroutine = null;
	private float numSecondsElapsed = 0f;

	private bool isLeaderboardLevel = false;
	private static string[] dimensionString = new string[]{
			"2x2x2 Cube",
			"Rubik Cube",
			"4x4x4 Cube ",
			"5x5x5 Cube",
			"1x3x3 Slice",
			"1x5x5 Slice",
			"Mirror Cube",
			"Memory Cube",
			"Holey Cube",
			"Pyraminx",
			"Custom Cube"
	};
	private static string rubikCameraDisplacementKey = "rubikCameraDisplacementKey";
	private static string rubikPremiumAdCountKey = "premiumAdCountKey";
	private static string rubikBackgroundIndexKey = "rubikBackgroundIndexKey";
	private static string rubikLastWatchedLevelPlayAd = "lastWatchedLevelPlayAd";
	private static string rubikCustomIntroDisplayKey  = "customIntroDisplayKey";
	
	private IRubikSocialInterface gameCenterController;
	
	private float levelBestTime;
	public RubikBestTimesController bestTimeController;
	public RubikBackgroundInfo[] backgroundInfo;
	private GameObject backgroundPrefab;
	private int probableBackground;
    private string newArrivalsShowIntervalKey = "newArrivalsShowIntervalKey";
	private bool isLevelReset;
	public Text debugText;
	public void ShowDebugMessage(String debugMsg) {
		debugText.text = debugMsg;
	}
	private enum RubikDimension : int {
		Rubik2D = 0,
		Rubik3D = 1,
		Rubik4D = 2,
		Rubik5D = 3,
		Rubik311D = 4,
		Rubik511D = 5,
		RubikMirror = 6,
		RubikMemory = 7,
		RubikHoley3D = 8,
		RubikPiraminx3D = 9,
		Rubik3DCustom = 10,
	}
	
	private enum RubikTrialReward : int {
		RubikRewardDimension = 0,
		RubikRewardBackground = 1,
		RubikRewardPlayLevel = 2,
	}
	
	private RubikTrialReward rubikTrialReward;
	
	public static RubikGamePlayController GetInstance() {
		return gamePlayController;
	}
	void Awake() {
		if (gamePlayController == null) {
			gamePlayController = this;
		} else if (gamePlayController != this) {
			Destroy(gameObject);
		}
	}
	
	private bool isCustomCubeLevel;
	private bool isCustomCubeColorDone;
	private bool isCheckPointed = false;
	private RubikCubeColors[] rubikCubeColors;
    private bool isFriedrichLevel = false;
    private int fredriechLevelIndex = 0;
    private bool isRandomize;
	
	private bool showingNotationsPanel = false;
	private bool showingAds = false;
	
	private RubikColorItController colorItController;
	private RubikCube3DCustomController rubikCustomController;
	
	private int tutorialIndex;
	private int totalTutorials;
	
	public void Start () {
		if (RubikGameController.GetInstance().IsPremiumUser() || RubikGameController.GetInstance().isBannerAdsDisabled) {
				uiController.HideAdContainerPanel();
		}
		aaManager = RubikAdAndAnalyticsManager.GetInstance();
		
		isStarted = true;
		InitializeGamePlay();
        StartCoroutine(StartNewArrivalPanelShowSequence());
        StartCoroutine(CheckAndUpdateBannerAdVisibility());
		isCustomCubeColorDone = false;
		isLevelReset = true;
		cameraDisp = PlayerPrefs.GetFloat(rubikCameraDisplacementKey, 0);
		originalCamPosition = Camera.main.transform.position;
		MoveCamera(cameraDisp);
	}
	
	private void CheckAndShowBanner() {
		RubikGameController controller = RubikGameController.GetInstance();
		if (controller.shouldShowInAppBanner) {
			controller.DisplayInAppAdBanner();
		}
	}

    private IEnumerator StartNewArrivalPanelShowSequence() {
        yield return new WaitForSeconds(1f);
        int newArrivalsInterval = PlayerPrefs.GetInt(newArrivalsShowIntervalKey, -3);
        if (newArrivalsInterval == 0) {
            uiController.ShowNewArrivalsPanel();
        }
        newArrivalsInterval++;
        PlayerPrefs.SetInt(newArrivalsShowIntervalKey, newArrivalsInterval);
        PlayerPrefs.Save();
    }
	
	private void InitializeGamePlay() {
		if (isCustomCubeLevel && !isCheckPointed && !isFriedrichLevel) {
			bool shouldShowIntro = (PlayerPrefs.GetInt(rubikCustomIntroDisplayKey, 0) == 0);
			if (shouldShowIntro) {
				uiController.ShowCustomIntroPanel();
			}
			uiController.ShowStopTimerButton();
		}
        if (isFriedrichLevel) {
            totalTutorials = RubikCubeFridrichTutorial.GetTotalTutorials(fredriechLevelIndex);
            uiController.ShowFridrichPreviousNextPanel();
            if (isRandomize) {
                uiController.DeactivatePreviousButton();
                uiController.HideProgressText();
            } else {
                uiController.SetProgressText(tutorialIndex, totalTutorials);
            }
        } else {
            uiController.HideFridrichPreviousNextPanel();
        }
		if (!isStarted || !levelInfoValid) {
			return;
		}
		if (isCustomCubeLevel) {
			uiController.ShowColorItScreen();
		} else {
			uiController.ShowGamePlayScreen();
			uiController.HideStopTimerButton();
		}
        InitiateRubikCubeForSession();
		if (!levelFreePlay) {
            uiController.FlashLevelComplete("Press shuffle to start");
		}
		
		Analytics.CustomEvent("LeaderBoard" , new Dictionary<string,object>(){
			{"isLeaderboard" ,isLeaderboardLevel }
		});
		
		if (!isLeaderboardLevel) {
			uiController.HideLeaderBoardButton();
			uiController.HideBestTimesButton();
		} else {
			uiController.ShowBestTimesButton();
			GameObject gameCenterObject = null;
#if UNITY_IPHONE
			gameCenterObject = Instantiate(iosGameCenterControllerPrefab);
#elif UNITY_ANDROID
			gameCenterObject = Instantiate(androidGameCenterControllerPrefab);
#endif
			
			if (gameCenterObject != null) {
				gameCenterController = gameCenterObject.GetComponent<IRubikSocialInterface>();
				gameCenterController.SetController(this);
				uiController.ShowLeaderBoardButton();
				uiController.DisableLeaderBoardButtonImage();
				
			}
		}
		int backgroundIndex = PlayerPrefs.GetInt(rubikBackgroundIndexKey, 1);
		ChangeBackgroundRequested(backgroundIndex,true);
	}
	
	private void ChangeBackground(int index) {
		PlayerPrefs.SetInt(rubikBackgroundIndexKey, index);
		PlayerPrefs.Save();
		if (backgroundPrefab != null) {
			Destroy(backgroundPrefab);
		}
		GameObject prefab = backgroundInfo[index].prefab;
		if (prefab == null) {
			return;
		}
		backgroundPrefab = Instantiate(prefab);
	}
	
	private void ChangeBackgroundRequested(int index,bool onLoad) {
		if (!onLoad) {
			Analytics.CustomEvent("ChangeBackground" , new Dictionary<string, object> {
				{"Background", String.Empty + index}
			});
		}
		bool isAvailable = true;
		if (isAvailable == true)
		{
			ChangeBackground(index);
			return;
		}
		
		if (IsBackgroundFree(index)) {
			ChangeBackground(index);
			return;
		}
		
		if (onLoad) {
			ChangeBackground(GetDefaultOnLoadBackground());
			return;
		}
			
		probableBackground = index;
		rubikTrialReward = RubikTrialReward.RubikRewardBackground;
		uiController.ShowTrialPanel();
		
	}
	private bool IsBackgroundFree(int index) {
		return (index == 0 || index == 1);
	}
	
	private int GetDefaultOnLoadBackground() {
		return 1;
	}
	
	private void SetUIForDimension(RubikDimension dim) {
		if (dim == RubikDimension.Rubik3D || dim == RubikDimension.Rubik3DCustom) {
			uiController.ShowAlgorithmsButton();
		} else {
			uiController.HideAlgorithmsButton();
		}
	}
	
	private void InitiateRubikCubeForSession() {
		RubikDimension rubikDimension = RubikDimension.Rubik3D;
		if (isCustomCubeLevel) {
			rubikDimension = RubikDimension.Rubik3DCustom;
		} else if (levelRubikCubeState == null) {
			rubikDimension = (RubikDimension) PlayerPrefs.GetInt("RubikActiveDimension",(int)RubikDimension.Rubik3D);
		} else {
			rubikDimension = GetRubikDimensionForCubeState(levelRubikCubeState);
		}
		bool premiumLevel = IsDimensionPremium(rubikDimension);
		ChangeRubikCube(rubikDimension, premiumLevel);
	}
	
	public void SetShuffleButtonText(string text) {
		uiController.SetShuffleButtonText(text);
	}
	
	public void ShuffleTapped() {
        if (isFriedrichLevel) {
            return;
        }
		uiController.ShowShufflingState(levelFreePlay);
		activeController.StartShuffle();
		activeController.ClearUndoList();
	}

	public void MiniShuffleTapped() {
		uiController.ShowInitialState(levelFreePlay , false, isFriedrichLevel);
	}

	
	public void SetLevelInfo(int numShuffles, bool isFreePlay, string levelName, string[] rubikRotations,
	                         RubikCubeState rubikCubeState, bool _isLeaderboardLevel, float _levelBestTime , bool _isCustomCubeLevel = false, RubikCubeColors[] _rubikColors = null , bool _isCheckPointed  = false,bool _isFriedrichLevel = false , int _fredriechLevelIndex = 0 , int _fridrichLevelTutIndex = 0 , bool _isRandomize = false) {
		
		levelNumShuffles = numShuffles;
		levelFreePlay = isFreePlay;
		SetLevelRubikCubeState(rubikCubeState);
		isLeaderboardLevel = _isLeaderboardLevel;
		levelBestTime = _levelBestTime;
		isCustomCubeLevel = _isCustomCubeLevel;
		rubikCubeColors = _rubikColors;
		isCheckPointed = _isCheckPointed;
        isFriedrichLevel = _isFriedrichLevel;
        fredriechLevelIndex = _fredriechLevelIndex;
        tutorialIndex = _fridrichLevelTutIndex;
        isRandomize = _isRandomize;
        if (isRandomize) {
            tutorialIndex = GetRandomTutorial();
        }
		levelInfoValid = true;
		uiController.ShowInitialState(levelFreePlay , !isLeaderboardLevel && !isCustomCubeLevel, isFriedrichLevel);
		uiController.SetLevelName(levelName);
		InitializeGamePlay();
		if (isCustomCubeLevel) {
			Dictionary<string,object> dict = new Dictionary<string,object>();
			dict.Add("isCheckPointed",isCheckPointed);
			Analytics.CustomEvent("CustomCube3D",dict);
		}
		
	}
    private IEnumerator CheckAndUpdateBannerAdVisibility() {
        if (!isFriedrichLevel) {
            WaitForSeconds waitTime = new WaitForSeconds(1f);
            while (true) {
                yield return waitTime;
                if (isFriedrichLevel) {
                    break;
                }
                if (!showingAds && uiController.IsOverlayPanelShown() && uiController.IsAdContainerPanelActive()) {
                    ShowBannerAds();
                } else if (showingAds) {
                    if (!uiController.IsOverlayPanelShown() || !uiController.IsAdContainerPanelActive()) {
                        HideBannerAds();
                    }
                }
            }
        }
    }	
	
	private void ShowBannerAds() {
		RubikGameController.GetInstance().ShowBannerAd1();
		showingAds = true;
	}
	
	private void HideBannerAds() {
		RubikGameController.GetInstance().HideBannerAd();
		showingAds = false;
	}
	
	private float timerDelta = 0f;
	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (!uiController.BackPressed()) {
				BackPressed();
			}
		}
		
		if (!shouldStopTimer) {
			numSecondsElapsed += Time.deltaTime;
			timerDelta += Time.deltaTime;
			if (timerDelta > 0.1f) {
				uiController.SetTimerText(RubikUtility.RubikFormattedTime(numSecondsElapsed));
				timerDelta = 0;
			}
		}
	}
	
	public void ZoomTapped() {
		uiController.HideMenu(false);
		ShowZoomPanel();
	}
	public void BackPressed() {
		aaManager.ReportEvent(RubikAdAndAnalyticsManager.RubikEventType.RubikBackFromGame);
		uiController.HideInAppAdBannerPanel();
		if (levelFreePlay) {
            if (isFriedrichLevel) {
                Application.LoadLevel(3);                
            } else {
			    StartCoroutine(StartExitSequence());
            }
		} else {
            if (isFriedrichLevel) {
                Application.LoadLevel(3);
            } else {
			    Application.LoadLevel(0);
            }
		}
		
	}
	
	private IEnumerator StartExitSequence(bool shouldGoBack = true) {
		if (!isCustomCubeLevel) {
			bool isMoving = (activeController != null  ? activeController.IsRubikCubeMoving() : false);
			while (isMoving) {
				yield return null;
				isMoving = (activeController != null  ? activeController.IsRubikCubeMoving() : false);
			}
			if (activeController != null) {
				Vector3 rotation = activeController.GetRubikCubeRotation();
				RubikGameController.GetInstance().UpdateLevelRubikCubeState(new RubikCubeState(activeController.GetRubikCube(), rotation.x,rotation.y,rotation.z),activeController.GetRubikCubeStorageID());
			}
		}
		if (shouldGoBack) {
			if (RubikGameController.GetInstance().isBackFromCheckPoint) {
				Application.LoadLevel(2);
			} else {
				Application.LoadLevel(0);
			}
		}
		
	}
	
	private float cameraDisp = 0;
	public bool isRestoringZoom = false;
	private Vector3 originalCamPosition;
	public void MoveCamera(float disp) {
		Transform cameraTransform = Camera.main.transform;
		Vector3 translation = cameraTransform.forward * disp;
		cameraTransform.Translate(translation, Space.World);
	}
	
	public void SaveCameraDisplacement(float disp) {
		cameraDisp = disp;
	}
	
	
	public bool IsZoomEnabled(){
		return uiController.IsZoomEnabled();
	}
	
	public void ShowZoomPanel() {
		if (IsZoomEnabled()) {
			return;
		}
		uiController.ShowZoomPanel();
	}
	
	public void HideZoomPanel() {
		uiController.HideZoomPanel();
	}
	
	public void CaptureScreenShot(string screenShotPath) {
		StartCoroutine(StartCaptureScreenShot(screenShotPath));
	}
	
	private IEnumerator StartCaptureScreenShot(string screenShotPath) {
		levelCanvas.SetActive(false);
		yield return null;
		Camera cam = Camera.main;
		
		int resX = Screen.width /4;
		int resY = Screen.height/4;
		if (resY > resX) {
			resX = resY;
		}

		RenderTexture rt = new RenderTexture(resX, resY, 24);
		cam.targetTexture = rt;
		
		int shotSize = resX - (int) (0.5f * resX);
		if (shotSize > 512) {
			resX = 512;
		}
		int diffX = resX - shotSize;	
		resX = shotSize;
		
		Texture2D screenShot = new Texture2D(resX, resX, TextureFormat.RGB24, false);
		cam.Render();
		RenderTexture.active = rt;
		screenShot.ReadPixels(new Rect(diffX/2, (resY-resX)/2, resX, resX), 0, 0);

		cam.targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);
   		byte[] pngFile = screenShot.EncodeToPNG();
		Destroy(screenShot);
		RubikCubeUtility.WriteAllBytesToFile(screenShotPath, pngFile);
		
		yield return null;
		levelCanvas.SetActive(true);
		uiController.HideMenu(true);
		yield return StartCoroutine(uiController.FlashScreen());
		yield return null;
	}
	
	
	public void UpdateNumMovesField(int numMoves) {
		uiController.UpdateNumMovesField(numMoves);
	}
	
	public void RateMeTapped() {
		aaManager.ReportEvent(RubikAdAndAnalyticsManager.RubikEventType.RubikRateMeTapped);
		RubikGameController.GetInstance().RateAppTapped();
		uiController.HideMenu(false);
	}
	
	private string GetHelpStringForIndex(int index) {
		return String.Empty;
	}
	
	public void HelpPressed() {
		aaManager.ReportEvent(RubikAdAndAnalyticsManager.RubikEventType.RubikContextHelpSelected);
        if (isFriedrichLevel) {
            activeController.FridrichHelpPressed();
        } else {
		    activeController.HelpPressed();
        }
	}

	public void DefaultZoomPressed() {
		if (isRestoringZoom) {
			return;
		}
		isRestoringZoom = true;
		StartCoroutine(StartSetDefaultZoom());
	}
	
	private IEnumerator StartSetDefaultZoom() {
		float speed = 50f;
		bool isNegative = cameraDisp < 0;
		bool isFinished = cameraDisp == 0;
		float absDisp = Mathf.Abs(cameraDisp);
		float delta = 0f;
		while(!isFinished) {
			yield return null;
			delta = Time.deltaTime*speed;
			absDisp -= delta;
			if (absDisp <= 0) {
				isFinished = true;
				delta = absDisp;
				absDisp = 0;
			}
			if (!isNegative)
			{
				delta = -delta;
			}
			MoveCamera(delta);
		}
		cameraDisp = 0;
		activeController.gameObject.GetComponent<RubikVirtualTrackBall>().SetCameraDisp(0);
		Camera.main.transform.position = originalCamPosition;
		yield return new WaitForSeconds(0.2f);
		isRestoringZoom = false;
	}
	
	int currentHelpIndex = 0;
	int maxHelpIndex = 0;
	public void ShowCurrentStateHelp() {
		currentHelpIndex = activeController.GetHelpIndex();
		maxHelpIndex = activeController.GetMaxHelpIndex();
		ShowStateHelp(currentHelpIndex, true);
	}

	public void ShowNextStateHelp() {
		if (currentHelpIndex < (maxHelpIndex -1)) {
			currentHelpIndex++;
			ShowStateHelp(currentHelpIndex, false);
		}
	}


	public void ShowPreviousStateHelp() {
		if (currentHelpIndex > 0) {
			currentHelpIndex--;
			ShowStateHelp(currentHelpIndex, false);
		}
	}

	private void ShowStateHelp(int i, bool fadeIn) {
		string helpString = activeController.GetHelpString(i);
		string sequenceString = activeController.GetSequenceString(i);
		Sprite sprite = activeController.GetHelpSprite(i);
		uiController.ShowHelpScreenWithImage(sprite, helpString, sequenceString, fadeIn);
	}

	public void ShowCurrentHelpFromIntermediateHelp() {
		HideIntermediateHelpPanel();
		ShowCurrentStateHelp();
	}

	public void ShowIntermediateHelp() {
		ShowIntermediateHelpPanel(activeController.currentStatusMessage, activeController.lastStatusMessage);
	}
	
	public void MinimizeTapped() {
		uiController.HideHelpScreen();
		string sequenceString = activeController.GetSequenceString(currentHelpIndex);
		uiController.ShowSequencePanel(sequenceString);
	}
	
	public void ShowMinimizedSequencePanel(string text) {
		uiController.ShowSequencePanel(text);
	}
	
	public void ShowCongratulationsPanel() {
		uiController.ShowCongratualtionsPanel();
	}
	
	public void CubeCompleteRateMeTapped() {
		uiController.HideCongratulationsPanel();
		RubikGameController.GetInstance().RateAppTapped();
	}
	
	public void MainMenuPressed() {
		aaManager.ReportEvent(RubikAdAndAnalyticsManager.RubikEventType.RubikMainMenuSelected);
		uiController.ShowMainMenu(!isCustomCubeLevel);
	}
	public void ExitMainMenuPressed() {
		aaManager.ReportEvent(RubikAdAndAnalyticsManager.RubikEventType.RubikMainMenuClosed);
		uiController.HideMenu(false);
	}
	public void StopShuffle() {
		aaManager.ReportEvent(RubikAdAndAnalyticsManager.RubikEventType.RubikStopShuffleTapped);
		activeController.StopShuffling();
		ShowShuffledStateUI(levelFreePlay);
	}
	
	public void ShowShuffledStateUI(bool levelFreePlay) {
		uiController.ShowShuffledState(levelFreePlay);
	}
	
	public void ShowShufflingStateUI(bool levelFreePlay) {
		uiController.ShowShufflingState(levelFreePlay);
	}
	public void CheckPointRubikCube() {
		if (isCustomCubeLevel) {
			Analytics.CustomEvent("CustomCube3DCheckpoint", new Dictionary<string,object>());
		}
		aaManager.ReportEvent(RubikAdAndAnalyticsManager.RubikEventType.RubikCheckPointSelected);
		Vector3 rotation = activeController.GetRubikCubeRotation();
		RubikCubeState rubikCubeState = new RubikCubeState(activeController.GetRubikCube(), rotation.x,rotation.y,rotation.z);
		RubikCubeColors[] rubikColors = activeController.GetRubikCubeColors();
		string writePath = RubikGameController.GetInstance().CheckPointCube( rubikCubeState , rubikColors);
		CaptureScreenShot(writePath);
	}
	public void ResetRubikCube(bool isReset) {
		isLevelReset = isReset;
		StartCoroutine(StartResetSequence(activePrefab,isReset));
		uiController.HideMenu(false);
	}
	public void ResetRubikCubeTapped() {
		CheckAndShowBanner();
		aaManager.ReportEvent(RubikAdAndAnalyticsManager.RubikEventType.RubikResetSelected);
		ResetRubikCube(true);
	}
	
	private GameObject InstantiateRubikCube(GameObject prefab) {
        activePrefab = prefab;
        GameObject cubeObject = Instantiate(prefab);
		uiController.ShowInitialState(levelFreePlay , !isCustomCubeLevel , isFriedrichLevel);
		activeController = cubeObject.GetComponent<RubikControllerBase>();
		if (activeController != null) {
			activeController.SetVirtualTrackBallPanel(virtualTrackBallPanel);
			activeController.SetRubikGamePlayController(this);
			if (activeController.IsHelpAvailable() || isFriedrichLevel) {
				uiController.EnableHelp();
			} else {
				uiController.DisableHelp();
			}
			
			if (levelInfoValid) {
				RubikCubeState rubikCubeState = null;
				if (levelRubikCubeState != null) {
					rubikCubeState = new RubikCubeState(levelRubikCubeState);
				}
				activeController.SetLevelInfo(levelNumShuffles, levelFreePlay , isLeaderboardLevel , rubikCubeState, rubikCubeColors , isCustomCubeLevel , isFriedrichLevel , fredriechLevelIndex);
			}
			if (isLeaderboardLevel) {
				UpdateFastestTimes();
			}
			if (!isCheckPointed) {
				SetLevelRubikCubeState(null);
			}
			ResetTimer();
		}
		return cubeObject;
    }
	
	private void SetLevelRubikCubeState(RubikCubeState _levelRubikCubeState) {
		levelRubikCubeState = _levelRubikCubeState;
	}
	
	private void UpdateFastestTimes() {
		RubikFastestTimes fastestTimes = RubikGameController.GetInstance().GetFastestTimesForCube((int)activeDimension);
		bestTimeController.SetRubikFastestTimes(fastestTimes , (int) activeDimension);
	}
	
	private IEnumerator StartResetSequence(GameObject prefab, bool isReset) {
		
        if (levelFreePlay && !isCheckPointed) {
            if (isReset) {
                RubikGameController.GetInstance().UpdateLevelRubikCubeState(null,activeController.GetRubikCubeStorageID());
            } else if (activeController != null) {
				Vector3 rotation = activeController.GetRubikCubeRotation();
				RubikGameController.GetInstance().UpdateLevelRubikCubeState(new RubikCubeState(activeController.GetRubikCube(), rotation.x,rotation.y,rotation.z),activeController.GetRubikCubeStorageID());
			}
		}
		if (activeController != null) {
			Destroy(activeController.gameObject);
		}
		
		yield return null;
		GameObject cubeObject = InstantiateRubikCube(prefab);
		if (isCustomCubeLevel) {
			colorItController = cubeObject.GetComponent<RubikColorItController>();
			rubikCustomController = cubeObject.GetComponent<RubikCube3DCustomController>();
			if (isCheckPointed || isCustomCubeColorDone) {
				CustomCubeColorDone();
			}
		}
		
	}
	
	private void ConfirmChangeRubikCube(RubikDimension rubikDimension) {
		bool isPremiumUser = RubikGameController.GetInstance().IsPremiumUser();
		Analytics.CustomEvent("ChangeCube" , new Dictionary<string,object>() {
			{"isPremium" , isPremiumUser},
			{"dimension" , "D " + rubikDimension} });
		if (!isCustomCubeLevel) {
			PlayerPrefs.SetInt("RubikActiveDimension", (int) rubikDimension);
			PlayerPrefs.Save();
		}
		activeDimension = rubikDimension;
		activePrefab = GetRubikPrefabFromDimension(rubikDimension);
		ResetTimer();
		ResetRubikCube(false);
		SetUIForDimension(rubikDimension);
	}
	
	private void ChangeRubikCube(RubikDimension rubikDimension , bool premiumLevel) {
		aaManager.ReportEvent(RubikAdAndAnalyticsManager.RubikEventType.RubikDimensionChanged);
		if (!premiumLevel) {
			ConfirmChangeRubikCube(rubikDimension);
			CheckAndShowBanner();
			return;
		}
		bool isPremiumUser = RubikGameController.GetInstance().IsPremiumUser();
		if (isPremiumUser) {
			
			ConfirmChangeRubikCube(rubikDimension);
			
		} else {
			probableActiveDimension = rubikDimension;
			rubikTrialReward = RubikTrialReward.RubikRewardDimension;
			uiController.ShowTrialPanel();
		}
		CheckAndShowBanner();
	}
	
	private void AdCompleteTryPremium() {
		if (rubikTrialReward == RubikTrialReward.RubikRewardDimension)
		{
			ConfirmChangeRubikCube(probableActiveDimension);
		} else if (rubikTrialReward == RubikTrialReward.RubikRewardBackground) {
			ChangeBackground(probableBackground);
		}
	}
	public void ShowRubikStatusMessage(string statusMsg) {
		uiController.SetLevelStatus(statusMsg);
	}
	
	public void SelectCustomAlgoTapped() {
		aaManager.ReportEvent(RubikAdAndAnalyticsManager.RubikEventType.RubikCustomAlgorithmTapped);
		uiController.ShowRubikCustomAlgoPanel();
	}
	
	public void SelectDimensionTapped() {
		aaManager.ReportEvent(RubikAdAndAnalyticsManager.RubikEventType.RubikDimensionButtonTapped);
		uiController.ShowSelectDimensionPanel();
	}
	
	
	public void CloseSelectDimension() {
		uiController.HideSelectDimensionPanel();
	}
	
	public void Select2DCube() {
		uiController.HideSelectDimensionPanel();
		ChangeRubikCube(RubikDimension.Rubik2D , false);
	}
	public void Select3DCube() {
		uiController.HideSelectDimensionPanel();
		ChangeRubikCube(RubikDimension.Rubik3D , false);
	}
	public void Select4DCube() {
		uiController.HideSelectDimensionPanel();
		ChangeRubikCube(RubikDimension.Rubik4D , false);
	}
	public void Select5DCube() {
		uiController.HideSelectDimensionPanel();
		ChangeRubikCube(RubikDimension.Rubik5D , false);
	}
	public void Select311Slice() {
		uiController.HideSelectDimensionPanel();
		ChangeRubikCube(RubikDimension.Rubik311D , false);
	}
	public void Select511Slice() {
		uiController.HideSelectDimensionPanel();
		ChangeRubikCube(RubikDimension.Rubik511D , false);
	}
	
	public void SelectMirrorCube() {
		uiController.HideSelectDimensionPanel();
		ChangeRubikCube(RubikDimension.RubikMirror , false);
	}
	
	public void SelectMemoryCube() {
		uiController.HideSelectDimensionPanel();
		ChangeRubikCube(RubikDimension.RubikMemory , false);
	}

	public void SelectRubikHoley3D() {
		uiController.HideSelectDimensionPanel();
		ChangeRubikCube(RubikDimension.RubikHoley3D , false);
	}

	public void SelectPiraminx3D() {
		uiController.HideSelectDimensionPanel();
		ChangeRubikCube(RubikDimension.RubikPiraminx3D , false);
	}


	private GameObject GetRubikPrefabFromDimension(RubikDimension activeDimension) {
		GameObject rubikPrefab = null;
		if (activeDimension == RubikDimension.Rubik2D) {
			rubikPrefab = rubik2DPrefab;
		} else if (activeDimension == RubikDimension.Rubik3D) {
			rubikPrefab = rubik3DPrefab;
		} else if (activeDimension == RubikDimension.Rubik4D) {
			rubikPrefab = rubik4DPrefab;
		} else if (activeDimension == RubikDimension.Rubik5D) {
			rubikPrefab =  rubik5DPrefab;
		} else if (activeDimension == RubikDimension.Rubik511D) {
			rubikPrefab =  rubik511Dprefab;
		} else if (activeDimension == RubikDimension.Rubik311D) {
			rubikPrefab = rubik311Dprefab;
		} else if (activeDimension == RubikDimension.RubikMirror) {
			rubikPrefab = rubikMirrorCubePrefab;
		} else if (activeDimension == RubikDimension.RubikMemory) {
			rubikPrefab = rubikMemoryCubePrefab;
		} else if (activeDimension == RubikDimension.RubikHoley3D) {
			rubikPrefab = rubikHoley3DPrefab;
		} else if (activeDimension == RubikDimension.RubikPiraminx3D) {
			rubikPrefab = rubikPyraminx3DPrefab;
		} else if (activeDimension == RubikDimension.Rubik3DCustom) {
			rubikPrefab = rubik3DCustomCube;
		}
		return rubikPrefab;
	}
	
	public void UpdateSelectedColor(int selectedColor) {
		uiController.SelectColor(selectedColor);
	}
	
	public void UndoPressed() {
		activeController.UndoPressed();
	}
	public void CancelWatchAdTrialPressed() {
		// If we are here, we want the user to play a level design by us
		SetLevelRubikCubeState(RubikGameController.GetInstance().GetRubikCubeState(0));
		ChangeRubikCube(RubikDimension.Rubik3D, false);
		uiController.HideTrialPanel(false);
	}
	
	private RubikDimension GetRubikDimensionForCubeState(RubikCubeState rubikCubeState){
		int numFaceCubes = rubikCubeState.cubeMapping.GetLength(0);
		
		if (numFaceCubes == 8) { //2x2x2
			return RubikDimension.Rubik2D;
		}
		if (numFaceCubes == 27) { //3x3x3
			return RubikDimension.Rubik3D;
		}
		if (numFaceCubes == 64) { //4x4x4
			return RubikDimension.Rubik4D;
		}
		if (numFaceCubes == 125) { //5x5x5
			return RubikDimension.Rubik5D;
		}
		if (numFaceCubes == 9) { //3x3x1
			return RubikDimension.Rubik311D;
		}
		if (numFaceCubes == 25) { //5x5x1
			return RubikDimension.Rubik511D;
		}
		if (numFaceCubes == 28) { // Mirror Cube
			return RubikDimension.RubikMirror;
		}
		if (numFaceCubes == 29) { // Memory Cube
			return RubikDimension.RubikMemory;
		}
		if (numFaceCubes == 30) { // Holey Cube
			return RubikDimension.RubikHoley3D;
		}
		if (numFaceCubes == 22) { // Pyraminx Cube
			return RubikDimension.RubikPiraminx3D;
		}
		return RubikDimension.Rubik3D;
	}
	
	private bool IsDimensionPremium(RubikDimension rubikDimension) {
		return false;
	}
	
	public void StartTimer() {
		if (!shouldStopTimer) {
			return;
		}
		shouldStopTimer = false;
		numSecondsElapsed = 0f;
		timerDelta = 0;
	}
	
	public void StopTimer() {
		shouldStopTimer = true;
	}
	
	private void ResetTimer() {
		StopTimer();
		numSecondsElapsed = 0f;
		uiController.SetTimerText(RubikUtility.RubikFormattedTime(numSecondsElapsed));
	}
	
	private string RubikDimensionString(RubikDimension rd) {
		return dimensionString[(int)rd];
	}
	
	public void SolvedSharePressed() {
		HideSolvedSharePanel();
		RubikAndroidShareHelper.ShareSolvedState(numSecondsElapsed, RubikDimensionString(activeDimension));
	}
	
	public void HideSolvedSharePanel() {
		uiController.HideSolvedSharePanel();
	}
	
	public void ShowSolvedStateSharePanelDelayed() {
		StartCoroutine(_ShowSolvedStateSharePanelDelayed());
	}
	
	IEnumerator _ShowSolvedStateSharePanelDelayed() {
		yield return new WaitForSeconds(0.8f);
		uiController.ShowSolvedSharePanel(numSecondsElapsed);
	}
	
	public void ShareTappedFromMenu() {
		// The custom cube keeps no fastest times, so it shares the app.
		float fastestTime = isCustomCubeLevel ? -1f : RubikGameController.GetInstance().GetFastestTimeForCube((int) activeDimension);
		String dimensionStr = RubikDimensionString(activeDimension);
		if (fastestTime > 0) {
			RubikAndroidShareHelper.ShareSolvedState(fastestTime, dimensionStr);
		} else {
			RubikAndroidShareHelper.ShareAppFromMenu();
		}
		uiController.HideMenu(false);
	}
	
	public void BuyTheCubeTapped() {
		Analytics.CustomEvent("BuyTheCube");
		uiController.ShowCountrySelect();
	}
	
	public void RubikSolved(int numMoves) {
		string congratsMessage;
		bool isNewRecord = false;
		bool recordSet = false;
		if (isLeaderboardLevel) {
			ShowSolvedStateSharePanelDelayed();
			int position = RubikGameController.GetInstance().UpdateLeaderBoardLevelInfo(numSecondsElapsed, (int) activeDimension);
			Debug.Log("Position is: " + position);
			if (position >= 0) {
				recordSet = true;
				if (position == 0) {
					isNewRecord = true;
				}
				UpdateFastestTimes();
			}
		} else {
			recordSet = RubikGameController.GetInstance().UpdateLevelInfos(numSecondsElapsed, numMoves, false, out isNewRecord);
		}
		
		
		if (recordSet) {
			congratsMessage = "New Record!!";
		} else {
			congratsMessage = "Complete!\n No new record";
		}
		if (!levelFreePlay) {
			uiController.FlashLevelComplete(congratsMessage);
		}
		
		if (!isLeaderboardLevel) {
			return;
		}
		
		if (!isNewRecord) {
			return;
		}
		int millisecondsPerSecond = 1000;
		long scoreToReport = (long)(numSecondsElapsed * millisecondsPerSecond);
		int storageID = activeController.GetRubikCubeStorageID();
		gameCenterController.ReportScore(scoreToReport, storageID);
		StopTimer();
	}
	
	public void ShowLeaderBoardTapped() {
		gameCenterController.ShowLeaderBoardUI();
	}
	
	public void ShowBestTimesTapped() {
		Debug.Log("Show best times panel tapped");
		uiController.ShowBestTimesPanel();
	}
	
	public void HideBestTimesTapped(){
		uiController.HideBestTimesPanel();
	}
	
	public void DidAuthenticateUser() {
		uiController.EnableLeaderBoardButtonImage();
		if (!isLeaderboardLevel) {
			return;
		}
		if (!levelInfoValid) {
			Debug.Log("leve; info NOT valid");
			return;
		}
		RubikGameController rController = RubikGameController.GetInstance();
		int millisecondsPerSecond = 1000;
		
		for (int i = 0; i < 10; ++i) {
			RubikFastestTimes fastestTimeSheet = rController.GetFastestTimesForCube(i);
			float fastestTime = fastestTimeSheet.GetFastestTime();
			if (fastestTime == -1) {
				continue;
			}
			long scoreToReport = (long)(fastestTime * millisecondsPerSecond);
			int storageID = i;
			if (i == 0) {
				storageID = 1;
			} else if (i == 1) {
				storageID = 0;
			}
			gameCenterController.ReportScore(scoreToReport, storageID);
		}
	}
	
	public void RetryingAuthenticateUser() {
		uiController.FlashLevelComplete("Signing in...");
	}
	public void FailedAuthenticateUser() {
		uiController.FlashLevelComplete(LanguageManager.Instance.GetTextValue("unabletoconnect"));
	}
	
	public void FlashMessage(string msg) {
		uiController.FlashLevelComplete(msg);
	}
	
	public void SelectBackgroundTapped() {
		aaManager.ReportEvent(RubikAdAndAnalyticsManager.RubikEventType.RubikChangeBackgroundTapped);
		uiController.ShowBackgroundSelectPanel(backgroundInfo);
	}
	
	public void DismissBackgroundSelectTapped() {
		uiController.HideBackgroundSelectPanel();
	}
	
	public void RubikBackgroundRowSelected(int index) {
		uiController.HideBackgroundSelectPanel();
		ChangeBackgroundRequested(index,false);
	}
	
	public void ShowChangeBackgroundFromNewArrivals() {
		uiController.ShowBackgroundSelectPanel(backgroundInfo);
	}
	
	public void ShowDimensionSelectFromNewArrivals() {
		uiController.ShowSelectDimensionPanel();
	}
	
	public void HideNewArrivalsPanel() {
		uiController.HideNewArrivalsPanel();
	}
	
	public void GoToYouTubeTutorial() {
		RubikGameController.GetInstance().GoToYouTubeTutorial();
	}
	public void ShowIntermediateHelpPanel(string currentState , string intermediateState) {
		uiController.ShowIntermediateHelpPanelWithText(currentState , intermediateState);
	}
	
	public void HideIntermediateHelpPanel() {
		uiController.HideIntermediateHelpPanel();
	}
	
	public void UndoToLastStateTapped() {
		activeController.RestorePreviousState();
		uiController.HideIntermediateHelpPanel();
	}
	
	public void InAppAdBannerTapped () {
		RubikGameController.GetInstance().InAppAdBannerTapped();
	}
	
	public void InAppAdBannerDismissForeverTapped() {
		RubikGameController.GetInstance().InAppAdBannerDismissForeverTapped();
	}
	
	
	public void ShowInAppAdbanner(Color panelColor , string bannerMessage , Sprite bannerImage , string bannerDescription) {
		uiController.ShowInAppAdBanner(panelColor , bannerMessage , bannerImage , bannerDescription);
	}
	
	public void HideInAppAdBanner() {
		uiController.HideInAppAdBannerPanel();
	}
	
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			StartCoroutine(StartExitSequence(false));
		}
	}
	
	public void HideAdContainerPanel() {
		uiController.HideAdContainerPanel();
	}
	
	public void ShowAdContainerPanel() {
		uiController.ShowAdContainerPanel();
	}
	
	public void ColorSelected(RubikCubeColors c) {
		UpdateSelectedColor((int) c);
		colorItController.ColorSelected(c);
	}
	
	public void CustomCubeColorDone() {
		isCustomCubeColorDone = true;
		uiController.ShowGamePlayScreen();
		colorItController.ColorDone();
		if (rubikCubeColors == null && !isCheckPointed) {
			rubikCubeColors = rubikCustomController.GetRubikCubeColors();
		}
		uiController.ShowStopTimerButton();
	}
	
	public void CustomIntroPanelContinueTapped() {
		uiController.HideCustomIntroPanel();
	}
	
	public void CustomIntroPanelDismissContinueTapped() {
		PlayerPrefs.SetInt(rubikCustomIntroDisplayKey , 1);
		PlayerPrefs.Save();
		CustomIntroPanelContinueTapped();
	}
	
	public void StopTimerPressed () {
		StopTimer();
		activeController.ResetNumMoves();
	}
    private int GetRandomTutorial() {
        int numTutorials = RubikCubeFridrichTutorial.GetTotalTutorials(fredriechLevelIndex);
        return UnityEngine.Random.Range(0, numTutorials);
    }

    public int GetTutorialIndex() {
        return tutorialIndex;
    }
    public void SetTutorialIndex(int index) {
        tutorialIndex = index;
    }

    public void NextPressed() {
        if (isRandomize) {
            tutorialIndex = GetRandomTutorial();
        } else {
            if (tutorialIndex < totalTutorials - 1) {
                tutorialIndex++;
                uiController.SetProgressText(tutorialIndex, totalTutorials);
            }
        }
        RubikAdAndAnalyticsManager.GetInstance().ReportEvent(RubikAdAndAnalyticsManager.RubikEventType.RubikFridrichNextTapped);
        ResetRubikCube(false);
    }

    public void PreviousPressed() {
        if (isRandomize) {
            return;
        }
        if (tutorialIndex > 0) {
            tutorialIndex--;
            uiController.SetProgressText(tutorialIndex, totalTutorials);
        }
        RubikAdAndAnalyticsManager.GetInstance().ReportEvent(RubikAdAndAnalyticsManager.RubikEventType.RubikFridrichPreviousTapped);
        ResetRubikCube(false);
    }
	
	public void ShowAlgosContainerPanel() {
		uiController.ShowAlgosContainerPanel();
	}
	
	public void HideAlgosContainerPanel(bool hideAll = false) {
		uiController.HideAlgosContainerPanel(hideAll);
	}
	//This method is used by  external callers
	public void HideAlgosContainerPanel() {
		HideAlgosContainerPanel(false);
	}
	
	public void AlgorithmsButtonPressed() {
		if (showingNotationsPanel) {
			RubikDisplayNotationsList();
		} else {
			ShowAlgosContainerPanel();
		}
		Analytics.CustomEvent("PlayGameFridrichAlgosMenu" , new Dictionary<string,object>{
			{"isFredrichLevel" , isFriedrichLevel}
		});
	}
	
	public void Show2DRubikHelp() {
		uiController.ShowRubik2DHelpPanel();
	}
	
	public bool IsOverlayPanelDisplayed() {
		return uiController.IsOverlayPanelShown();
	}
	
	public void RubikFridrichDisplayAlgoList(int fridrichId) {
		uiController.RubikFridrichDisplayAlgoList(fridrichId);
	}
	
	public void RubikDisplayNotationsList() {
		uiController.BackPressed();
		uiController.RubikDisplayNotationsList();
		showingNotationsPanel = true;
	}
	
	public void RubikCubeFaceRotation(string notation) {
		activeController.RotateForRubikNotation(notation);
		uiController.RubikHideNotationList(false);
	}
	
	public void ProcessNotationComplete() {
		DismissNotationHelpPanel(false);
	}
	
	IEnumerator _ProcessNotationComplete(){
		yield return new WaitForSeconds(0.2f);
		uiController.RubikDisplayNotationsList();
	}
	
	public void DismissNotationHelpPanel(bool userDismissed = true) {
		uiController.RubikHideNotationList(true);
		if (userDismissed) {
			showingNotationsPanel = false;
		}
	}
	
	public bool IsNotationPanelDisplayed() {
		return uiController.IsNotationPanelDisplayed();
	}
	
	public void NotationBackButtonPressed() {
		DismissNotationHelpPanel(true);
		ShowAlgosContainerPanel();
	}
	
	private void DumpCubeState() {
		RubikCubeState cState = levelRubikCubeState;
		Debug.Log("PlyCon Dump");
		int numCubes = 27;
		
		string dump = String.Empty;
		for (int i = 0; i < numCubes; ++i) {
			int numColors = cState.rubikCubeDetails[i].GetLength(0);
			for (int j = 0; j < numColors; ++j) {
				dump += cState.rubikCubeDetails[i][j].color + "," + cState.rubikCubeDetails[i][j].orientation +",";
			}
		}
		
		Debug.Log (dump);
	}
	
	void OnDestroy() {
		PlayerPrefs.SetFloat(rubikCameraDisplacementKey, cameraDisp);
		PlayerPrefs.Save();
	}
	
	public float GetCameraDisplacement() {
		return cameraDisp;
	}
	
	public void RubikShow2DAlgorithm(int algoId) {
		string sequenceString = activeController.GetHelpString(algoId);
		uiController.ShowSequencePanel(sequenceString);
		uiController.HideRubik2DHelpPanel();
	}
	
	public void GoPremiumTapped() {
		RubikGameController.GetInstance().GoPremiumTapped();
	}
	
	public void StartedPlaying() {
		uiController.StartedPlaying();
	}
	
	public void ShowSideBarMenuTapped() {
		uiController.ShowSideBarMenuTapped();
	}
}
