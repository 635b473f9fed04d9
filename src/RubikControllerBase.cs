/*
 * Runs a touch-driven twisty puzzle in Unity: at Start it finds the piece objects by name and
 * records their home positions, and once both Start and SetLevelInfo have run it may restore a
 * saved layout or sticker colours. Each frame Update reads touches and either hands the drag to
 * the virtual trackball or starts a coroutine that turns a swipe into a group number and a
 * direction. Touch, shuffle, notation and undo turns all end in RotateCubeGroup, which animates
 * the group about the parent, snaps positions and angles, lets the subclass update its
 * bookkeeping, then checks for completion. The shared isMoving and isShuffling flags keep turns
 * from overlapping, and rubikRotations holds the player's turns for undo. Subclasses supply the
 * geometry: rotation groups, axes, pane mapping and bounds.
 */
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

public abstract class RubikControllerBase : MonoBehaviour{
	/// <summary>
	/// Set by RotateForRubikNotation so that StartComplexMovement ends by calling
	/// ProcessNotationComplete instead of marking the puzzle shuffled.
	/// </summary>
	private bool isNotationRotation = false;
	/// <summary>
	/// True while one gesture is being handled; Update starts no new gesture until all fingers lift
	/// or the face-swipe coroutine clears it.
	/// </summary>
	private bool processingInput = false;
	/// <summary>
	/// True for the whole of one RotateCubeGroup run; shuffles and undo wait on or check it so
	/// turns never overlap.
	/// </summary>
	private bool isMoving = false;
	protected bool isShuffling = false;
	private bool levelFreePlay = false;
	/// <summary>
	/// In non-free-play levels face turns are refused until this is set by a finished shuffle; it
	/// is cleared again when a player turn completes the puzzle.
	/// </summary>
	private bool isShuffled = false;
	/// <summary>
	/// Set by RubikSolved; the next accepted player turn resets numMoves to 0 before counting
	/// itself.
	/// </summary>
	private bool isCubeComplete = false;
	/// <summary>
	/// Set by StopShuffling and read by StartComplexMovement only between turns, so the turn in
	/// progress always finishes.
	/// </summary>
	private bool shouldStopShuffling = false;
	/// <summary>
	/// Once a swipe has produced a turn, this stays true until every finger lifts, so one touch
	/// gives at most one turn.
	/// </summary>
	private bool didFindValidMove = false;
	/// <summary>
	/// Guards the leaderboard timer start; set by the first accepted turn or by StartTimerDelayed.
	/// </summary>
	private bool startedPlaying = false;
	private Int32 numMoves = 0;

	private float numSecondsElapsed = 0;
	
	/// <summary>
	/// Number of random turns used for a non-leaderboard shuffle.
	/// </summary>
	private int levelNumShuffles = 0; 
	private RubikCubeState levelRubikCubeState = null;
	private RubikCubeColors[] rubikCubeColors = null;
	/// <summary>
	/// Fetched from the same GameObject in Start; Update stops and starts its rotation.
	/// </summary>
	protected RubikVirtualTrackBall vTrackBall = null;
	private WelmeFenVirtualTrackBallPanel rTrackBallPanel = null;
	/// <summary>
	/// Home local position of each slot, recorded once in Init; RestoreRubikCubeState moves pieces
	/// back onto these.
	/// </summary>
	protected Vector3[] rubikCubePositions = null;
	/// <summary>
	/// One entry per slot; RestoreRubikCubeState reorders the entries so that index i refers to the
	/// piece now sitting in slot i.
	/// </summary>
	protected RubikCubeDynamicInfo[] rubikCubeDynamicInfo = null;
	private RubikAdAndAnalyticsManager aaManager = null;
	protected RubikGamePlayController gamePlayController = null;
	/// <summary>
	/// Undo stack of player turns, pushed in RotateCubeGroup and popped by UndoPressed or an undo
	/// replay.
	/// </summary>
	private List<RubikRotation> rubikRotations = null;
	/// <summary>
	/// Filled by the subclass in InitializeRotationGroups; each row lists the rubikCubeDynamicInfo
	/// indices that turn together.
	/// </summary>
	protected int[][] rotationGroups = null;
	protected int[][] faceGroups= null;
	/// <summary>
	/// Pivot for every group turn and for whole-puzzle revolves; assigned in Start.
	/// </summary>
	protected Transform parentTransform = null;
	
	/// <summary>
	/// isStarted, isLevelInfoSet and isCubeStateSet together make SetupRubikCube run its body once,
	/// and only after both Start and SetLevelInfo.
	/// </summary>
	private bool isStarted = false;
	private bool isLevelInfoSet = false; 
	private bool isCubeStateSet = false; 
	private bool isFridriechLevel = false;
	/// <summary>
	/// Help text from the chosen tutorial, shown by FridrichHelpPressed; it stays null outside
	/// those levels.
	/// </summary>
	private string fridrichHelpString = null;
	private bool isLeaderBoard = false;

	[HideInInspector]
	public string lastStatusMessage = null;
	[HideInInspector]
	public string currentStatusMessage = null;
	
	/// <summary>
	/// Geometry and bookkeeping each subclass must provide; group numbers passed here are the same
	/// indices used into rotationGroups.
	/// </summary>
	protected abstract void UpdateCubeDetailsAfterRotation(int grpNum, int numRots, int grpLen, int axis, bool ccw);
	public abstract int GetDimension();
	protected abstract int PaneNumberFromOffset(float paneOffset);
	protected abstract int[] GetRotationGroup (int grpNum);
	protected abstract float CorrectedPositionValue (float position);
	protected abstract float GetBounds();
	public abstract bool IsHelpAvailable();
	protected abstract void InitializeRotationGroups();
	public abstract int GetRubikCubeStorageID();
	protected abstract Vector3 GetRotationAxisForGroup(int grpNum);
	protected abstract int GetRotationAxisIndexForGroup(int grpNum);
	protected abstract int GetNumRotationsInRotation(float rotationAngle);
	protected abstract int GetNumRotationsInEachPlane();
	protected abstract void UpdateInfoOnRotation(int grpNum, bool ccw);

//#################################################

	private Vector3[] pyraminx3DVectors = {	new Vector3(-1f, -1f, 1f), 
	                                          	new Vector3( 1f, -1f, -1f),
	                                          	new Vector3( -1f, 1f, -1f), 
	                                          	new Vector3( 1f, 1f, 1f)
	};

		
	/// <summary>
	/// InitializeRotationGroups must come first because later steps read rotationGroups, and Init
	/// must run before SetupRubikCube because a restore needs rubikCubeDynamicInfo. SetupRubikCube
	/// is guarded, so calling it twice changes nothing once it has done its work.
	/// </summary>
	protected void Start() {	
		InitializeRotationGroups();
		vTrackBall = GetComponent<RubikVirtualTrackBall>();
		rubikRotations = new List<RubikRotation>();
		Init();
		isMoving = false;
		isShuffling = false;
		aaManager = RubikAdAndAnalyticsManager.GetInstance();
		numMoves = 0;
		isStarted = true;
		isShuffled = false; 
		SetupRubikCube();
		parentTransform = transform;
		// The panel is found by name; if none exists, Update returns early each frame until
		// SetVirtualTrackBallPanel supplies one.
		GameObject tbpGObj = GameObject.Find("TrackBallPanel");
		if (tbpGObj != null) {
			rTrackBallPanel = tbpGObj.GetComponent<WelmeFenVirtualTrackBallPanel>();
		}
		StartCompleted();
		SetupRubikCube();
	}

	/// <summary>
	/// Scramble strings for leaderboard shuffles, one row per GetRubikCubeStorageID value.
	/// StartComplexMovement picks one string at random, splits it on single spaces and maps each
	/// token through RubikRotationForString or RubikPyraminxRotationForString.
	/// </summary>
	private string[][] randomRotations3D = new string[][] {
		
		new string[] {
			"L' D D F' U U R R L' F L' B R' B' L L D B R U U F F L F F B B R D D U U F' B",
			"F' D D B B D' B B R L L D D U U F' D B B L L U U B' D D L R R F U U D' L L R R D D U'",
			"R' U' D D B B R L L F B B U' F' L D D U B L L R B B U U R' B F F L D D F B'",
			"B B R' F' B' D L L F F U U B D' F' L F' R' F' U D D L F F B L D' L' F F B'",
			"U D' R R D' R' B F D' F D' F D' R R D B L D D L' B B D' B' F F D D F F R R",
			"B2 D' R B2 L' F' B' D R2 U2 L' F B L' B' R B U F2 R2 B U' D2 L2 D'",
			"F' B L F2 L' B F L2 D' R' B' D F U2 F2 B' R U2 B' L R' F' L2 F'",
			"U2 D R' U R2 D B F R2 D U R' D2 U R B2 R U' R' B' D U2 F2 D L",
			"U R2 L D' L' F' L2 U B' R2 D2 L B2 L2 B' U R2 B D' L' R D L D B",
			"U' F' U2 D L' B F' U B R U2 F' L' F2 R2 U2 R' F' U2 D F' U2 F2 B2 R",
			"U R' L' F R' L2 B D L2 B' F2 D2 F2 R' D L F2 L' U R' B D2 F2 L2 U",
			"F R2 F' D2 U R' B' L' D2 B R2 U B F' L2 F' L2 F2 U B' R L' D' L2 F",
			"F2 B D B' L D R2 U' F' U B D' L U' D' L2 D F2 D' L' D' F2 U' D2 L'",
			"F R' F U F B2 U B' F2 U' L' F' B' U L2 U B' F2 U F U' R' U' L2 D",
			"L F U2 F U2 R2 U' R L F' B L' B L2 U L2 B2 L' D2 U' L F2 R D' R",
			"U L D U' F R' B' D2 U2 F2 R' U' R2 U F' B' U F B2 D' R2 D2 B F2 U'",
			"B2 L' F' R B' R L2 F D' B D2 F' U' B' D2 R' B2 R D2 L' R' D2 U B' F",
			"F2 U2 F2 L D2 F2 L F L2 F' D2 L2 R B2 D L' B U' F2 B2 L R' U D2 L'",
			"U2 F U2 D R2 L' U F2 U' R2 U L2 R D2 U' F B U' R' B U' F2 D2 R L2",
			"R B2 F' U2 R2 D' F L2 D2 B' D2 L' F2 R F2 B' D B2 U' D' B F D' F' B"
		},

		new string[] {
			"F R F F U' R' F' U' R R U'",
			"R' F U' R R U U R U R' U",
			"R' F R U U F U' F' U U R",
			"U R R U' F U U F F U' F F U U",
			"F' U R' F' U R U U R' F F",
			"R U' F2 U R' F2 R2 U F2 U2 F R' U' R U2",
			"F R' F2 U2 R2 F U F' U' F2 U2 R2 U R2 U'",
			"F2 R' F' R2 F' U2 F U R2 F2 R' F R F U",
			"F2 R U2 F' R2 U2 R' U2 F R U F' U F2 U",
			"F' U2 R F2 U2 R F2 U R U F2 U R2 U' R2",
			"R' F R2 F' R F' R2 U R' F R' F' U' F R2",
			"F U R2 U2 R F2 R F' U' R' F R2 F' R F2",
			"R F R2 U F' U2 R' F' R2 U' R2 U' F2 U' F",
			"F2 U2 R U' R' U2 F' R2 U' F' U' R2 U' R2 F'",
			"R2 F R U F U' F R2 F R' U F' U' R U2",
			"U R2 U F2 R' U F2 U2 R' F U2 R2 U F R",
			"F R F U' R F U F R F R F R2 U2 R'",
			"F2 R U R U' F2 U' R2 U' F' U2 F' R' U F'",
			"F' R2 F2 R2 F2 R F' R' F2 R2 F' R U' F' R2"
		},

		new string [] {
			"U2 U2 R' D2 D2 U2 U2 R2 D2 U2 U2 R2 L2 L2 D' B2' U2 F2 R2 R2 U2' L2 F2 D' U2 U2 L' R2' U2 R2 D2 B2 D2 L2 U B2 B2 D2' F B' L2' D' B2 U2 F' B2 D' F",
			"U' R2 R2 B2 L2 L2 B2' L D2 D2 U R2 F R2 F' U2 F' D2 D2 B2 F2 R' L' B' L D' R' B' L2 L2 R2 B R2 F2 R2 D' U2 U2 B L2 R2 D2' B2 B2 R' U' D2'",
			"L2 D2 R2 D U2 L F B' U2 D' F B U2 F2' B2 L2 D2 F' R2 R2 D' B' F D2' B2 B2 F R2 L F2 U' L' D2 L' D U2' B' D2 U2' L2 L2 F D2",
			"U2 U2 L2' B D2 L' R2' B L2 D2 D2 B2' D U2 R2 D2' U2 B' D U2 R2 F R2 D2 D2 L2' U2' D' L2 D2 D2 B L' B2 D2 U2 R' F2' L2' D2 L2' F2 D B2",
			"R2 R2 L2 F2 L2 B2 B2 D U R B2 B2 D' F2 F2 B2 L D' B2 D' U' R L2 L2 F2 D' U2' B2 F2 U F D2 F U2 L2' D2 B2 L2' F2 D' B2' F2 D2 L2 F2 F2",
			"D2 R2' D2 D2 F2' D2' U' R2' B2 B2 D F2' U' F' B2 U2' R' D2 D2 R L2 L2 B L R2 U2 F' B2 B2 U2 U2 R' U2 L2' D' U L F' U L2 F L2' B2 D' R2 R2 F",
			"L' R2' D' L2 U2' R2 U2 U2 D2 F' B R L2 F2 D2' L' U2' B2 R2 D2 D2 B2 B2 F' L' B2 L2 U R2 L' F2 U2 F L2 B2 U2 L2 L2 F2 L2' U2 D B U",
			"B F2 U B' U D2 B' R B2 L' U' B2' D2 F L' U2 U2 B2 F R2' F2 U2 F B2 U2 L' U2' B2' U F2' U F2 L2 B2 L2 R2 F2 D L2 U2 L2 L2",
			"B' L2 D2 R U D2' L D' L2' D2 R2 B2 F2 L2 R2' F B2 B2 L2 U2 B' U' B L2 D' B2 F R' D2 D2 F2 R2 R2 F2' R2 U2 B2 D2 U2 F2 U L2 D",
			"D' R B2' L2 L2 D2 R' B' R2 U2 D2 F' R2 F2' R2 D2 U L2' D2 D2 F2' L2 B2' D2' L2' U2' D2' B2 U B2 R2 D' R2 R2 F D2 B2 B2 L2 L2 D2 U2 B2 D2' R2",
			"R2 L2 D2 D2 R2' U2 U2 F' D U2 F2 B2 U2 U2 F' D2 F D U2 R' D2 L2' R2 F' R2' B2' L2 U2 D F2 L B' D2 L R2' B2 R2 R2 F2' R2 L B2' F2 F2 U'",
			"U2' D2 D2 L' U2 D2 L2' U2' F2 D F2 F2 U2' D2 B2' D2 U2' F D2' B' F' R U2 U2 R2 U2 F2 U2' F2 F2 R2' L2 L2 B' F2' R' F2 F2 D B2 R2' U' D R2 F L2'",
			"L' B L2 B' L B' U' R2 L' D2 R2 R2 L' F2 F2 R2' L2' B2 B2 L F2' R' D2 L' F L2 U D R U B L D2 B2 F2 D L2 D2 D2 U2 U2 R U2 B' F2",
			"B2 B2 U2' D B2' F2 U2' R F2' L2 R2 U F2 D2 B2' R' D2 L2 D' L2 F L' D L2 R2' U2 F L2 L2 F' U2 L' B F2 R2 D F' R' L' D' B2 L2",
			"D2' L2 U2' B2 F' D' B2' U B2' F' R' D2 L2 L2 R2 F B2 U2 F D' B' F2 U2 R2 B' D2' B2 R' F2 F2 U2 U2 F2' R2' U2' B L U B2 F2 D U2 U2 R2 R2",
			"D2 U2 R' U' D F2 B2' R2 U2 L2 L2 D2 B2 B2 D2' U2 F2 D2 U' L2 U2' L' F' R2 R2 B' R2 R2 U2 F2' U2' R2 R2 L2 B2 B2 D2 R' F2' B2' L' R B2' U F2 D2'",
			"U2 F2 B2' R' U' B2 D2 D2 B2 L2' B D2 D2 U' R2 L2 U2 F2 B2' L2 B2 R2 L F2' U' R U F B2 U2' B2 U2 B D2' U2 B2 B2 R2 B' F L2 L2 U' R2",
			"D' R L2' F' R' D F2 L' F2 D B2 L2 D B2 F2 F2 L2 F2 F2 B2 B2 U F' L2 L2 B' U2 L2 R' D2 D2 U' B2 B2 R U' D2 D2 B R2 U2 U2 F2' B2 L2' B' D2' U2'",
			"U2 B2 B2 D2 B' D' L2' R2 R2 F2' R' L2' D2 D2 U R2' B2' F2 U2 U2 L B2 B2 R B' R2 F' U2 U2 D B2 B2 R2 D2 D2 L2 U' F2 F2 L2 F' U2 B2 B2 F' D2' B2 R2' B R2'",
			"R D' R F2 L2 U2' R2 F R2' B2 U2 U2 D F' D' U2 U2 R2 B2 F2' R2 F U2 F2 F2 D2 U2 L2 B2' U2' L2' D2 D2 U2' F2' L2' D' U R2 L2' B' F2 R2 D2"
		},

		new string [] {
			"F D2 F2' L2' D2 U2' F2 F2 R2' F2' U2 L2 U2' D2 F' B' D2 L2 L2 F D2 B2' R' D' U2 L2' U2 U2 F2' U2 B2 U' B2 B2 U2 B2' F2 F2 U' F2 F2 L D2' F2 U' D' F' L2 L2 B2' L2' F2' L' F U2 U2 B2 D2 D2 F2' U' D2 R2 F2 B R2' B F2 F2 U",
			"U2 R2 F2 L2' F2' U2 U2 F2' B' R' D' R U F R2 F2 F2 R F2 L F' R2 B2 L F2 U2' R' D' F2 F2 B' R' L2 B2 F' R' B R2' B2 R2 D2' R2 U2' B U' F2 F2 L2 L2 B2 B2 L2 L2 U' F2 B2 U2 B2 D2' R2' F' U2 U2 L2 R2' B' R' F",
			"D2 D2 F2 U F2 R2 R2 L2 F2 F2 B' R2 U2' R2' U2' F D2 U2 U2 F2 U2' L2' B' F2 R2' B2 R2' B' F D' F2 R2 D' B2 B2 R2' U F2' D2 R2 R2 B2' D2 D2 F2 R' B F U' R2 R2 L2 B2' L2' U2 U2 B L2 U R2' L2 B2' R F2 D2' R' B U2 R2",
			"D2 D2 L2 R F D2 D2 R2 U' B U2 B R2 U D2 D2 R2 B2 B2 U2 R2 U2' D2 F2 B2 U' R' F L2' B L2 R2' D F2 R2' D2 U' R2 F' L2 R' B2' F2 F2 L2' U' L2 U2 L2 D2 D2 B2 B2 D2 D2 U2 B2 B2 L2 B L2' R2 U R2' D2' F2 F2 B2' R' F2",
			"R2 U' F D2 B2 U' R' D2 R2' B2' F2' R2' L2' D2 L2 B2 B2 D R F' B' R2 B' R2' D2 B' R2' F2 R2 B2' F' U2 U2 D2 L D2 R2 R2 D2 L2' D L U2 U2 D2 R2 D2 D2 R L2 L2 D2 D2 F2' D' U F R2 U' D2 D2 L2 F2 F2 L2 F2 D2 D2 B F2",
			"L' F2 U2 D2 D2 B U' D L' R2 F2 U R2 U2' B2' U B' F2 R2 B2 L2 F2 R' B2 D2 D2 L' R2 D2 D2 F U2 R2 B2 L2' B2' L2 L2 U' B F2 D2 D2 F2 F2 B' R2 D' R2' F2 R2 B2' F U2' D2 B' L F2' R2 D' L2 U R F2 F2 U2 R2",
			"B2 B2 F2 R2' F2' D' B2' U' D R2 L2 L2 B L2' B2' F2 D2 D2 B2 B2 D B2 U R2 F2 D2 L2 F2 F2 R2 R2 F2 D2 D2 U2' R' D2 R2' L D2 D2 R2 L2 U' D2 L2 B2 L2 D' R2 L' F2' L2 U2' F' L2 B D2 L B2 B2 U L2 D2' F2 F2 B L2 L2 U2' D2",
			"F2 F2 U' R2 U2' B2 B2 L2 B2 D2 D2 R2 U2' D' B2 D' B2 B2 F2 L2 L2 F2 D2' F2 F2 U2 U2 R2 L B2 B2 R2 R2 F U2' L2 D2' R2 D L2' B' D' L2 D' R' L2' D2' L2 D2 D2 U2 B' F2 F2 L2' R2 D B2 B2 U2' L2 L2 D2 D2 F' L R2' F2' U2 D2' B2 U2' D2' F'",
			"U' L F2 D2 D2 B2' R L2' B2 L2 L2 U2 U2 D2 D2 L2' B F R2 L2 D2 F2 D R2 B2 F' L2' D' F2 F2 U2 L2' R' F L2 U2 R2 D2 L D2 D2 F2' R' U2' L2 U2 B2 B2 L2 L2 F2' D' U B2' F2 F2 U2 U2 L B2 D2 D2 R2 D2 B2 U D2' L R B2' L2",
			"B2 B2 R2 B2 F2' U' D2 L2' U R' F2 F2 B' D2' B2' U2 U2 L' F2 L2 D' B' F2 L' R U' R D2' U2 F L2' U' B2 B2 U R2' U2' L2 R2 R2 B2' U2 R2 R2 B' F D2' B2 U D2 L' D' F' D2 R' F' D2 D2 R2' L U2 U2 B2' F2 R2 R2 D2 B' F2 F2",
			"F R' D2 D2 L2' F2' L' F2 R' L2 L2 D2 B2' R2 B2 F U2' F2 U2 U2 D2 F' L R' D L' D L2 B U2' R B L2' F2 U2 F U2 F2 F2 L2' F U D' L2' F2' D' U' L2 L2 F' U2 U2 B2 R2 R2 L' B' U2 U2 R2 R2 F L U2' F2 F2 R2' F2 L2 R2",
			"L D' L B' D' R2' U2 D2 R' U2 R2 B F' U2 L' F2' R2 B D2 F' L B R D2 D2 B2' F2 U' L2 L2 R U2 U2 B D' B2 B2 L2 L2 R' B' F2 R' B L2 D' U2 L' U2 U2 B F' U' L2' U2 U2 B2' D' L2' D F2' B2 B2 L2 R2' B2 U' B2 B2",
			"D2' R2 F2' B' U' R2' L' F' D F' U' B' F R2 B2' R2' B' L2 L2 D' B2 L R2 B R2' B2 L2 D U2 F2 F2 B2 R2 R2 F2 F2 B' L2 B2 B2 L2 D2 L D' L2 L2 B2 F2 U2 U2 D2' R2' F2 F2 R2 R2 L2 U2 R' L D' B2 U2 R2 R2 F' R2' U' F2 B'",
			"B' F2' R2 L2 B' D' U R2' U2' L' D2 U' B2 D2 B R' L2 F2 B2 U2' R2 L' D U2 R2 R2 D2 L2 F B2 B2 U2' B2' D2 F2 B2 D R2 R2 U' B' R2 D2 L2' U2 R D2' B2 B2 F' R2' F2' D2 D2 B2' F L2 D2 F' U2' R U2' D2' R2' D2",
			"D2 F L' U2 U2 R2' D2 U2 B2 L2' D2 L2 U' B' R' L2 L2 U2 D R' B' U2 U2 R2 U2 F2 F2 L' B2' R2 D2 D2 F2 R2 B D' U2 L' R D2' B2 D2 D2 U2 U2 L2 F L2 D2 L' D2 B2 F2 F2 D2 D2 R' L2 L2 D2 D2 R2' F2 D2 U2 U2 F2 F2 U2' L2 L2 R2 B' R",
			"U2 L2 R D2 U2 U2 L2 L2 D2 R2 D' L2' D2 L2 D2' U2 L2 F2 F2 R2 R2 F2 U' R2 R2 U B2 L' F2 F2 R2 R2 D2' U' R' L F2 U' B2' R2 R2 B F2 F2 L' R2' B F U' B2 B2 F2 F2 L2' B2' R' F2 D2' B' L2 U D2 D2 F D2 D2 F R B2 B2 D2 U2 U2 R2 R2 U",
			"L2 U2' L2' R2 D U2 U2 L2' D2 R B2 D2 R2 U2 B2' R2 R2 U2 F' U2 B F2 R2 R2 U2 U2 F2 F2 D2 R' D U' R F L2 B2 U2 F2 B R' F2 L2 D2 U2' L' D2' R2' L2 L2 B U2 U2 B2 U2 D2 R2' B' L R' U' B D' U F' B2 B2 U2 U2 B2",
			"F D2 D2 L F2 F2 R2 R2 U2' D' B2 F2' L' B U2' B2 B2 D2 B2' F2 U2 B2 B2 U2 L2' D2 L2 R2' F2' D2' B2 B2 F' D2 R D' L2 L2 F2 R2 R2 F' L2 U2 D2 R2 B2' U' R2' F D2' F2 D2' B2 D2 F U' B F2 F2 U2 B2' L F2 F2 R2' U2 F B2 U2'",
			"D2 D2 U F2' B L2 U2' D R2 B2 F2 F2 U2 L2' U' L D2 U L2' F2 F2 L' D F2 F2 B' L2 F2 D2 F2 F2 R D2 U R' U2 L2 U2 F' B2 L2 U2 D2 L2 D2 D2 F D2 R2 U2 U2 R2 R2 F2 D2' U2 R2' U2 U2 B2 D2 L2 U2 U2 R' B2 B2 F2 F2 U2 L2' D2",
			"U D2 D2 B2' U2' B2 U' D F2 B2 U2 U2 L' D2' F2 F2 U' F2 F2 R F2' U2 L2' D2 F2 U L2 L2 D2 D2 U R2 B2 U2' R' D' U2' L2' R2 R2 U D2 B2 B2 U L' B U2' R B2 F' D2 B2 D2 R2 U2 F2 B2 R' L2 L2 D' L2 L2 R2 B R' B2 F D2'"
		},

		new string [] {
			"L R D L U L",
			"D U L R D R U L",
			"D R U L U R R R U L L L"
		},

		new string [] {
			"L2 R2 U D L2 U2 D2 L R U",
			"L R U D L L D2 U2 R2 L2",
			"L2 R2 U2 D2 L R R L L L R"
		},

		new string[] {
			"L' D D F' U U R R L' F L' B R' B' L L D B R U U F F L F F B B R D D U U F' B",
			"F' D D B B D' B B R L L D D U U F' D B B L L U U B' D D L R R F U U D' L L R R D D U'",
			"R' U' D D B B R L L F B B U' F' L D D U B L L R B B U U R' B F F L D D F B'",
			"B B R' F' B' D L L F F U U B D' F' L F' R' F' U D D L F F B L D' L' F F B'",
			"U D' R R D' R' B F D' F D' F D' R R D B L D D L' B B D' B' F F D D F F R R",
			"B2 D' R B2 L' F' B' D R2 U2 L' F B L' B' R B U F2 R2 B U' D2 L2 D'",
			"F' B L F2 L' B F L2 D' R' B' D F U2 F2 B' R U2 B' L R' F' L2 F'",
			"U2 D R' U R2 D B F R2 D U R' D2 U R B2 R U' R' B' D U2 F2 D L",
			"U R2 L D' L' F' L2 U B' R2 D2 L B2 L2 B' U R2 B D' L' R D L D B",
			"U' F' U2 D L' B F' U B R U2 F' L' F2 R2 U2 R' F' U2 D F' U2 F2 B2 R",
			"U R' L' F R' L2 B D L2 B' F2 D2 F2 R' D L F2 L' U R' B D2 F2 L2 U",
			"F R2 F' D2 U R' B' L' D2 B R2 U B F' L2 F' L2 F2 U B' R L' D' L2 F",
			"F2 B D B' L D R2 U' F' U B D' L U' D' L2 D F2 D' L' D' F2 U' D2 L'",
			"F R' F U F B2 U B' F2 U' L' F' B' U L2 U B' F2 U F U' R' U' L2 D",
			"L F U2 F U2 R2 U' R L F' B L' B L2 U L2 B2 L' D2 U' L F2 R D' R",
			"U L D U' F R' B' D2 U2 F2 R' U' R2 U F' B' U F B2 D' R2 D2 B F2 U'",
			"B2 L' F' R B' R L2 F D' B D2 F' U' B' D2 R' B2 R D2 L' R' D2 U B' F",
			"F2 U2 F2 L D2 F2 L F L2 F' D2 L2 R B2 D L' B U' F2 B2 L R' U D2 L'",
			"U2 F U2 D R2 L' U F2 U' R2 U L2 R D2 U' F B U' R' B U' F2 D2 R L2",
			"R B2 F' U2 R2 D' F L2 D2 B' D2 L' F2 R F2 B' D B2 U' D' B F D' F' B"
		},

		new string[] {
			"L' D D F' U U R R L' F L' B R' B' L L D B R U U F F L F F B B R D D U U F' B",
			"F' D D B B D' B B R L L D D U U F' D B B L L U U B' D D L R R F U U D' L L R R D D U'",
			"R' U' D D B B R L L F B B U' F' L D D U B L L R B B U U R' B F F L D D F B'",
			"B B R' F' B' D L L F F U U B D' F' L F' R' F' U D D L F F B L D' L' F F B'",
			"U D' R R D' R' B F D' F D' F D' R R D B L D D L' B B D' B' F F D D F F R R",
			"B2 D' R B2 L' F' B' D R2 U2 L' F B L' B' R B U F2 R2 B U' D2 L2 D'",
			"F' B L F2 L' B F L2 D' R' B' D F U2 F2 B' R U2 B' L R' F' L2 F'",
			"U2 D R' U R2 D B F R2 D U R' D2 U R B2 R U' R' B' D U2 F2 D L",
			"U R2 L D' L' F' L2 U B' R2 D2 L B2 L2 B' U R2 B D' L' R D L D B",
			"U' F' U2 D L' B F' U B R U2 F' L' F2 R2 U2 R' F' U2 D F' U2 F2 B2 R",
			"U R' L' F R' L2 B D L2 B' F2 D2 F2 R' D L F2 L' U R' B D2 F2 L2 U",
			"F R2 F' D2 U R' B' L' D2 B R2 U B F' L2 F' L2 F2 U B' R L' D' L2 F",
			"F2 B D B' L D R2 U' F' U B D' L U' D' L2 D F2 D' L' D' F2 U' D2 L'",
			"F R' F U F B2 U B' F2 U' L' F' B' U L2 U B' F2 U F U' R' U' L2 D",
			"L F U2 F U2 R2 U' R L F' B L' B L2 U L2 B2 L' D2 U' L F2 R D' R",
			"U L D U' F R' B' D2 U2 F2 R' U' R2 U F' B' U F B2 D' R2 D2 B F2 U'",
			"B2 L' F' R B' R L2 F D' B D2 F' U' B' D2 R' B2 R D2 L' R' D2 U B' F",
			"F2 U2 F2 L D2 F2 L F L2 F' D2 L2 R B2 D L' B U' F2 B2 L R' U D2 L'",
			"U2 F U2 D R2 L' U F2 U' R2 U L2 R D2 U' F B U' R' B U' F2 D2 R L2",
			"R B2 F' U2 R2 D' F L2 D2 B' D2 L' F2 R F2 B' D B2 U' D' B F D' F' B"
		},

		new string[] {
			"L' D D F' U U R R L' F L' B R' B' L L D B R U U F F L F F B B R D D U U F' B",
			"F' D D B B D' B B R L L D D U U F' D B B L L U U B' D D L R R F U U D' L L R R D D U'",
			"R' U' D D B B R L L F B B U' F' L D D U B L L R B B U U R' B F F L D D F B'",
			"B B R' F' B' D L L F F U U B D' F' L F' R' F' U D D L F F B L D' L' F F B'",
			"U D' R R D' R' B F D' F D' F D' R R D B L D D L' B B D' B' F F D D F F R R",
			"B2 D' R B2 L' F' B' D R2 U2 L' F B L' B' R B U F2 R2 B U' D2 L2 D'",
			"F' B L F2 L' B F L2 D' R' B' D F U2 F2 B' R U2 B' L R' F' L2 F'",
			"U2 D R' U R2 D B F R2 D U R' D2 U R B2 R U' R' B' D U2 F2 D L",
			"U R2 L D' L' F' L2 U B' R2 D2 L B2 L2 B' U R2 B D' L' R D L D B",
			"U' F' U2 D L' B F' U B R U2 F' L' F2 R2 U2 R' F' U2 D F' U2 F2 B2 R",
			"U R' L' F R' L2 B D L2 B' F2 D2 F2 R' D L F2 L' U R' B D2 F2 L2 U",
			"F R2 F' D2 U R' B' L' D2 B R2 U B F' L2 F' L2 F2 U B' R L' D' L2 F",
			"F2 B D B' L D R2 U' F' U B D' L U' D' L2 D F2 D' L' D' F2 U' D2 L'",
			"F R' F U F B2 U B' F2 U' L' F' B' U L2 U B' F2 U F U' R' U' L2 D",
			"L F U2 F U2 R2 U' R L F' B L' B L2 U L2 B2 L' D2 U' L F2 R D' R",
			"U L D U' F R' B' D2 U2 F2 R' U' R2 U F' B' U F B2 D' R2 D2 B F2 U'",
			"B2 L' F' R B' R L2 F D' B D2 F' U' B' D2 R' B2 R D2 L' R' D2 U B' F",
			"F2 U2 F2 L D2 F2 L F L2 F' D2 L2 R B2 D L' B U' F2 B2 L R' U D2 L'",
			"U2 F U2 D R2 L' U F2 U' R2 U L2 R D2 U' F B U' R' B U' F2 D2 R L2",
			"R B2 F' U2 R2 D' F L2 D2 B' D2 L' F2 R F2 B' D B2 U' D' B F D' F' B"
		},

		new string[] {
			"B' U B' U L' B L B' L R U b",
			"U' L' B L U B' U' R u' l' r b'",
			"U' R' B L R U' L B' u l' r' b",
			"L B' L B L' B L B U' u l' b'",
			"L U R' L U' R' U' B' R L u' b",
			"B R' L R' L' B R' U L u' r' b",
			"U B' R B' U L' U R' u l' r' b",
			"U B L' R B' R U L U L' U' r",
			"B' R' U R' B' R' U R' U B' l' r'",
			"U' R' L B' U' B U' L' R l' r' b",
			"R' L R' L' U' R' L R B' u l' b",
			"L R B' U' B U' R' L U' B u b'",
			"L B U' L U' L' R' L U u' r b'",
			"R' B' L' U' L U' R' L U' R B l",
			"R' U L U' R' L' R' U' L' R' r b'",
			"L' B R' U R' L R' L u' l' r' b",
			"U' B R' U' L' U' B' R L l' r' b'",
			"L' B U B' U' B R' L' B' l' r' b'",
			"U L U L B L U' R' L' l r b'",
			"U R B L' B' L B L U' R' u b'",
			"U' R L' B U R L R' u' l r b",
			"B' U' L R B' R' L' R U' R U r'",
			"R L U R' L U L' R' L U' L' b",
			"R' B R' L' R U' L B' U u' r b'",
			"L U B' L B' R B' R' B u l' r"
		}
	};

	/// <summary>
	/// Paired per axis family: index i*2 goes with the low group of family i and i*2+1 with the
	/// high group, so family 0 checks bottom and top, 1 left and right, 2 back and front.
	/// </summary>
	private RubikCubeOrientations[] orderedOrientations = new RubikCubeOrientations[]{ RubikCubeOrientations.RubikBottom,
		RubikCubeOrientations.RubikTop,
		RubikCubeOrientations.RubikLeft,
		RubikCubeOrientations.RubikRight,
		RubikCubeOrientations.RubikBack,
		RubikCubeOrientations.RubikFront};

	/// <summary>
	/// Leaderboard levels always start with no saved state; free play with no given state and no
	/// custom cube loads the stored state for this puzzle's storage ID; otherwise the given state,
	/// possibly null, is kept. Tutorial levels then replace the colours with those of the tutorial
	/// chosen by the controller's index.
	/// </summary>
	public void SetLevelInfo(Int32 numShuffles, bool isFreePlay, bool _isLeaderboard, 
	                         RubikCubeState rState = null, RubikCubeColors[] _rubikCubeColors = null, 
	                         bool _isCustomCube = false, bool _isFridriechLevel = false, 
	                         Int32 _friedrichLevelIndex = 0)
	{
		// Reads gamePlayController, so SetRubikGamePlayController must have been called first on
		// tutorial levels.
		if (_isLeaderboard) {
			levelRubikCubeState = null;
		}
		else if (isFreePlay && rState == null && !_isCustomCube) {
			levelRubikCubeState = RubikGameController.GetInstance().GetRubikCubeState(GetRubikCubeStorageID());
		}
		else {
			levelRubikCubeState = rState;
		}
		isFridriechLevel = _isFridriechLevel;
		if (_isFridriechLevel) {
			int tutorialIndex = gamePlayController.GetTutorialIndex();

			int maxTutorials = RubikCubeFridrichTutorial.GetTotalTutorials(_friedrichLevelIndex);
			// A stored index past the end is clamped and written back; for example, with 5
			// tutorials an index of 7 becomes 4.
			if (tutorialIndex >= maxTutorials) {
				tutorialIndex = maxTutorials - 1;
				gamePlayController.SetTutorialIndex(tutorialIndex);
			}
			
			RubikTutorialInfo tutorial = RubikCubeFridrichTutorial.GetTutorial(_friedrichLevelIndex, tutorialIndex);
			rubikCubeColors = RubikUtility.RubikCubeColorsFromString(tutorial.colorInfo);
			fridrichHelpString = tutorial.helpString;
		}
		else {
			rubikCubeColors = _rubikCubeColors;
		}
		levelNumShuffles = numShuffles;
		levelFreePlay = isFreePlay;
		
		isLevelInfoSet = true;
		isLeaderBoard = _isLeaderboard;
		// Does nothing yet if Start has not run; Start's own call then performs the setup.
		SetupRubikCube();
	}

	/// <summary>
	/// Defers the panel by 0.1 s of scaled game time through a coroutine.
	/// </summary>
	private void ShowMinimizedSequencePanelDelayed(String text) {
		StartCoroutine(_ShowMinimizedSequencePanelDelayed(text));
	}
	
	private System.Collections.IEnumerator _ShowMinimizedSequencePanelDelayed(String text) {
		yield return new WaitForSeconds(0.100f);
		gamePlayController.ShowMinimizedSequencePanel(text);
		
	}

	/// <summary>
	/// Only free-play levels restore anything, and only when there is a state or a colour list; the
	/// flag is set either way so later calls return at once.
	/// </summary>
	private void SetupRubikCube()
	{
		if (isCubeStateSet) {
			return;
		}
		if (!isStarted || !isLevelInfoSet)
			return;

		if (levelFreePlay)
		{
			if(levelRubikCubeState != null || rubikCubeColors != null)
			{
				StartCoroutine(RestoreRubikCubeState(levelRubikCubeState, rubikCubeColors));
			}
		}
		isCubeStateSet = true;
	}

	public void SetVirtualTrackBallPanel(WelmeFenVirtualTrackBallPanel _rTrackBallPanel) {
		rTrackBallPanel = _rTrackBallPanel;
	}

	/// <summary>
	/// Piece i is looked up as "RubikCube" + (i + 1), falling back to "RCube" + (i + 1); a piece
	/// found under neither name is logged and its slot left null.
	/// </summary>
	private void Init()
	{
		int numCubes = GetNumberOfCubes(); 
		rubikCubePositions = new Vector3[numCubes];
		rubikCubeDynamicInfo = new RubikCubeDynamicInfo[numCubes];

		for(int i = 0; i < numCubes; i++)
		{
			GameObject cubeGameObj = GameObject.Find("RubikCube" + (i + 1));
      
			if (cubeGameObj == null)
				cubeGameObj = GameObject.Find("RCube" + (i + 1));

			if (cubeGameObj == null) {
				Debug.LogError("GameObject NOT found: ");
				continue;
			}
		
			Transform cubeTransform = cubeGameObj.GetComponent<Transform>();
			rubikCubeDynamicInfo[i] = new RubikCubeDynamicInfo();
			rubikCubeDynamicInfo[i].rubikTransform = cubeTransform;
			rubikCubeDynamicInfo[i].rubikIdentifier = cubeGameObj.GetComponent<RubikCubeIdentifier>();
			rubikCubePositions[i] = cubeTransform.localPosition;
		}
	}

	/// <summary>
	/// Counts the pieces Init expects; for example 3 × 3 × 3 + 0 dummy pieces gives 27.
	/// </summary>
	private int GetNumberOfCubes()
	{
		int dimX = GetDimensionX();
		int dimY = GetDimensionY();
		int dimZ = GetDimensionZ();
		int numDummyCubes = GetNumDummyCubes();
		return dimX * dimY * dimZ + numDummyCubes;
	}
	
	/// <summary>
	/// Subclasses return false to block face swipes; the trackball still works.
	/// </summary>
	protected virtual bool CanRotateCubeFaces() {
		return true;
	}

	public virtual RubikCubeColors[] GetRubikCubeColors()
	{
		return null;
	}

	/// <summary>
	/// Reads gamePlayController and vTrackBall without checks, so both must be set before the first
	/// frame; nothing happens while a notation or overlay panel is open or no trackball panel
	/// exists.
	/// </summary>
	protected void Update () {
		if (gamePlayController.IsNotationPanelDisplayed() == true)
			return;

		if(gamePlayController.IsOverlayPanelDisplayed())
			return;

		if(rTrackBallPanel == null)
			return;
		
		// Lifting every finger ends the gesture: the trackball stops and the next touch may start
		// a new turn.
		if(Input.touchCount == 0)
		{
			vTrackBall.StopRotatingCube();
			processingInput = false;
			didFindValidMove = false;
		}

		// A new gesture is chosen only when none is running: two or more fingers rotate the whole
		// puzzle, one finger on the puzzle swipes a face, and one finger off both puzzle and
		// border drags the trackball; a touch on the border does nothing.
		if(processingInput == false && Input.touchCount > 0)
		{
			int fingerId = 0;
			Vector3 hit = Input.GetTouch(0).position;
			fingerId = Input.GetTouch(0).fingerId;

			Vector3 localHit = Vector3.zero;

			if(Input.touchCount >= 2)
			{
				processingInput = true;
				vTrackBall.StartRotationAction();

				gamePlayController.StartedPlaying();
			}
			else if(didFindValidMove == false && CheckPointOnRubikCube(hit, out localHit))
			{
				// Returns before processingInput is set, so the same touch is tested again next
				// frame.
				if(CanRotateCubeFaces() == false)
					return;
				
				// Only a hint; the next test also fails in this state, so no turn starts.
				if(levelFreePlay == false && isShuffled == false && isShuffling == false)
				{
					gamePlayController.FlashMessage(LanguageManager.Instance.GetTextValue("pressshuffle"));
				}

				if(isMoving == false && isShuffling == false)
				{
					if(levelFreePlay || isShuffled)
					{
						processingInput = true;
						gamePlayController.StartedPlaying();
						
						// Pyraminx swipes use plane tests and face normals; all other puzzles use
						// the axis-aligned face logic.
						if (IsPyraminxCube())
						StartCoroutine(StartCheckUserValidInputPyraminx(localHit));
						else StartCoroutine(StartCheckUserValidInput(localHit, fingerId));
					}
				}
			}
			else if(didFindValidMove == false && CheckPointOnRubikBorder(hit) == false)
			{
				// Trackball drags only start while the panel reports the trackball active.
				if(rTrackBallPanel.IsTrackBallActive())
				{
					// On a shuffled leaderboard puzzle, rotating without turning still starts the
					// timer after a delay.
					if (isShuffled && isLeaderBoard && !startedPlaying) {
						StartCoroutine(StartTimerDelayed());
					} 
					processingInput = true;
					vTrackBall.StartRotationAction(); 
					gamePlayController.StartedPlaying();
				}
			}
		}
	}

	/// <summary>
	/// Waits 9 s; if no accepted turn has set startedPlaying meanwhile, flashes a notice and starts
	/// the timer 1 s later.
	/// </summary>
	System.Collections.IEnumerator StartTimerDelayed() {
		yield return new WaitForSeconds(9f);
		if (!startedPlaying) {
			gamePlayController.FlashMessage("Timer starting...");
			yield return new WaitForSeconds(1.0f);
			gamePlayController.StartTimer();
		}
		startedPlaying = true;
	}

	/// <summary>
	/// Casts a ray from the main camera through the screen point against only the layers in mask
	/// 8192 and returns the hit in this object's local space, or false and a zero vector on a miss.
	/// </summary>
	bool CheckPointOnRubikCube(Vector3 point, out Vector3 localPosition)
	{
		bool bRet = false;
		Ray ray = Camera.main.ScreenPointToRay(point);

		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, Mathf.Infinity, 8192))
		{
			localPosition = transform.InverseTransformPoint(hit.point);
			bRet = true;
		}
		else
		{
			localPosition = Vector3.zero;
		}

		return bRet;
	}

	/// <summary>
	/// Same ray test against mask 2048; only whether something was hit is reported.
	/// </summary>
	bool CheckPointOnRubikBorder(Vector3 point)
	{
		bool bRet = false;
		Ray ray = Camera.main.ScreenPointToRay(point);
		
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, Mathf.Infinity, 2048))
		{
			bRet = true;
		}

		return bRet;
	}

//################ PYRAMINX

	
	private int PlaneIndexForPoint(Vector3 localHit) {
		// Returns the first of the four face planes the point lies on within 0.05, as 0 to 3, or
		// -1 if none.
		if (IsPointOnPlane1(localHit))
		return 0;
		if (IsPointOnPlane2(localHit))
		return 1;
		if (IsPointOnPlane3(localHit))
		return 2;
		if (IsPointOnPlane4(localHit))
		return 3;
		
		return -1;
	}


	/// <summary>
	/// Bookkeeping after every accepted player turn: the timer is started, the move count shown,
	/// and the gesture marked as used.
	/// </summary>
	private void ValidUserRotationOperations() {
		gamePlayController.StartTimer();
		numMoves++;
		gamePlayController.UpdateNumMovesField(numMoves);
		didFindValidMove = true;
		startedPlaying = true;
	}

//################ PYRAMINX ^^^^^

	System.Collections.IEnumerator StartCheckUserValidInputPyraminx(Vector3 localHit) {
		// Runs once per frame while exactly one finger is down and no turn has been found; a frame
		// whose touch misses the puzzle is skipped and waiting goes on.
		Vector3 initialHit = localHit;
		Vector3 curHit = initialHit;
		bool foundValidHit = false;
		float deltaHit = 0;
		int initialPlane = 0;
		int curPlane = 0;
		while (Input.touchCount == 1 && !foundValidHit) {
			yield return null;
			
			if (CheckPointOnRubikCube(Input.GetTouch(0).position, out curHit)) {
				initialPlane = PlaneIndexForPoint(initialHit);
				curPlane = PlaneIndexForPoint(curHit);
				// Moving onto another face restarts measurement from the new point instead of
				// mixing two faces.
				if (initialPlane != curPlane) {
					initialHit = curHit;
				} else {
					deltaHit = (curHit - initialHit).magnitude;
					// Drags shorter than 0.2 local units are ignored so a tap or jitter does not
					// turn.
					if (deltaHit < 0.2f) {
						continue;
					}
					Vector3 hitDelta = curHit - initialHit;
					float minAngle = 1000f;
					int closestPlane = -1;
					for (int i = 0; i < 4; i++) {
						if (i == initialPlane) continue;
						// Among the three other face normals, picks the one most nearly
						// perpendicular to the drag, scored by |90 − angle|; a drag at exactly 90°
						// to normal 2 scores 0 and selects plane 2, whose normal becomes the turn
						// axis.
						float angle = Mathf.Abs(90f - Vector3.Angle(pyraminx3DVectors[i], hitDelta));
						if (angle < minAngle) {
							minAngle = angle;
							closestPlane = i;
						}
					}
					
					Vector3 normVector = pyraminx3DVectors[closestPlane];
					// Distance from the hit point to the tip of the chosen normal picks the layer:
					// over 1.6 gives layer 2, over 0.771 gives 1, otherwise 0.
					float hitDist = (curHit - normVector).magnitude;
					int layerIndex = 0;
					if (hitDist > 1.6f) {
						layerIndex = 2;
					}
					else if (hitDist > 0.771f) {
						layerIndex = 1;
					}
					bool isClockWise = IsUserPyraminxRotationClockwise(initialPlane, Vector3.Cross(hitDelta, pyraminx3DVectors[closestPlane]));
					// Groups are numbered three per axis, so plane 2 and layer 1 give group 7.
					int groupNum = closestPlane * 3 + layerIndex;
					RotateRubikGroup(groupNum, isClockWise,false, true);
					foundValidHit = true;
					// After a solve, counting restarts from zero; ValidUserRotationOperations then
					// counts this turn as 1. processingInput is left set here and Update clears it
					// once all fingers lift.
					if (isCubeComplete) {
						numMoves = 0;
						isCubeComplete = false;
						Debug.Log("Cube Completed!");
					}
					ValidUserRotationOperations();
					
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Tracks the finger that began the touch by its fingerId; the loop ends on a turn decision, on
	/// any touch count other than one, or when that finger is gone, and processingInput is cleared
	/// on exit.
	/// </summary>
	System.Collections.IEnumerator StartCheckUserValidInput(Vector3 localHit, int fingerId)
	{
		int initialFace = GetFaceForHit(localHit);
		bool validUserInput = false;
		int index = 0;

		while(index >= 0)
		{
			if (Input.touchCount != 1)
				break;
			
			if (validUserInput)
				break;
			
			yield return null;

			// Touch indices can shift between frames, so the finger is found again by id each
			// time; -1 ends the loop.
			index = -1;
			for(int i = 0; i < Input.touchCount; i++)
			{
				if(Input.GetTouch(i).fingerId == fingerId)
				{
					index = i;
					break;
				}
			}

			if(index >= 0)
			{
				Vector3 curHit;
				
				if(CheckPointOnRubikCube(Input.GetTouch(index).position, out curHit))
				{
					// A face change restarts the drag origin so one swipe is measured on one face
					// only.
					int curFace = GetFaceForHit(curHit);
					if(initialFace != curFace)
					{
						localHit = curHit;
						initialFace = curFace;
					}
					else
					{
						Vector3 delta = curHit - localHit;
						float deltaX = Mathf.Abs(delta.x);
						float deltaY = Mathf.Abs(delta.y);
						float deltaZ = Mathf.Abs(delta.z);

						bool ccw = false;
						int axis = 0;
						float curOffset = 0;
						float startOffset = 0;
	              
						// The drag must exceed 0.3 on some axis, or 0.6 when two components are
						// similar. Deltas (0.4, 0.05, 0) give 0.05 and 0.4 after ordering, ratio
						// 0.125, so 0.3 applies and the swipe is accepted; deltas (0.4, 0.1, 0.35)
						// give ratio 0.875, so 0.6 applies and waiting continues.
						float sdThreshold = 0.300f;
						float bdThreshold = 0.600f;
						float minD = deltaX;
						float maxD = deltaY;

						if(deltaX > deltaY)
						{
							minD = deltaX;
							if(deltaY > deltaZ)
							maxD = deltaY;
							else maxD = deltaZ;
						}	
						else
						{
							minD = deltaY;
							if(deltaX > deltaZ)
							maxD = deltaX;
							else maxD = deltaZ;
						}
						if(minD > maxD)
						{
							float tmp = maxD;
							maxD = minD;
							minD = tmp;
						}
						
						// When both values are zero the ratio is NaN, the comparison is false, and
						// 0.3 is used.
						float dThreshold;
						if(minD == 0 || maxD == 0)
						dThreshold = sdThreshold;
						if(Mathf.Abs(minD/maxD) > 0.5f)
						dThreshold = bdThreshold;
						else dThreshold = sdThreshold;

						if(deltaX > dThreshold || deltaY > dThreshold || deltaZ > dThreshold)
						{
							validUserInput = true;
		              
							// The face under the finger is the axis whose |coordinate| is closest
							// to that axis's bound: with bounds 1.5, a hit at (1.48, 0.3, −0.6)
							// has diffX 0.02, the smallest, so the X face is used.
							float boundsX = GetBoundsX();
							float boundsY = GetBoundsY();
							float boundsZ = GetBoundsZ();
							
							float diffX = Mathf.Abs(Mathf.Abs(curHit.x) - boundsX);
							float diffY = Mathf.Abs(Mathf.Abs(curHit.y) - boundsY);
							float diffZ = Mathf.Abs(Mathf.Abs(curHit.z) - boundsZ);
							
							// On the X face, a mostly-Z drag picks family 0 with the pane from y,
							// otherwise family 2 with the pane from z; the sign is flipped on the
							// positive side so both opposite faces turn the same way.
							if(diffX < diffY && diffX < diffZ)
							{
								if(deltaZ > deltaY)
								{
									curOffset = curHit.y;
									startOffset = localHit.y;
									ccw = (delta.z > 0);
									axis = 0;
								}
								else
								{
									curOffset = curHit.z;
									startOffset = localHit.z;
									ccw = !(delta.y > 0);
									axis = 2;
								}

								if(curHit.x >= 0)
								ccw = !ccw;
							}
							else if(diffY < diffX && diffY < diffZ)
							{
								if(deltaZ > deltaX)
								{
									curOffset = curHit.x;
									startOffset = localHit.x;
									ccw = (delta.z > 0);
									axis = 1;
								}
								else
								{
									curOffset = curHit.z;
									startOffset = localHit.z;
									ccw = !(delta.x >0);
									axis = 2;
								}
								
								// On the Y face the flip happens at y <= 0, not at the positive
								// side.
								if(curHit.y <= 0)
								ccw = !ccw;
							}
							else if(diffZ < diffX && diffZ < diffY)
							{
								if(deltaX > deltaY)
								{
									curOffset = curHit.y;
									startOffset = localHit.y;
									ccw = !(delta.x > 0);
									axis = 0;
								}
								else
								{
									curOffset = curHit.x;
									startOffset = localHit.x;
									ccw = (delta.y > 0);
									axis = 1;
								}
								
								if(curHit.z >= 0)
								ccw = !ccw;
							}
							else
							{
								// A tie between the two smallest face distances rejects the swipe,
								// and the loop keeps watching.
								validUserInput = false;
							}
	  
							if(validUserInput)
							{
								if(isCubeComplete == true)
								{
									numMoves = 0;
									isCubeComplete = false;
								}

								// Start and end must fall in the same pane, so a swipe that slides
								// across layers is dropped; a swipe that passes the threshold but
								// fails here still ends the gesture with no turn.
								int curPane = PaneNumberFromOffset(curOffset);
								int startPane = PaneNumberFromOffset(startOffset);
								
								int grp = GetRotationGroup(axis, curPane);
	              
								if(curPane == startPane &&
								   curPane != -1 &&
								   grp != -1)
								{							
									RotateRubikGroup(grp, ccw, false, true); 
									ValidUserRotationOperations();
								}
							}
						}
					}
				}
			}
		}  
		processingInput = false;
	}

	/// <summary>
	/// Default numbering is one block of GetDimension groups per family: with dimension 3, family 2
	/// pane 0 gives group 6.
	/// </summary>
	protected virtual int GetRotationGroup(int axis, int paneNumber) {
		return (axis * GetDimension() + paneNumber);
		
	}

	/// <summary>
	/// Picks the face by the largest |coordinate|: 0 and 1 for +z and −z, 2 and 3 for +x and −x, 4
	/// and 5 for +y and −y; for example (0.2, 1.5, 0.4) gives 4.
	/// </summary>
	private int GetFaceForHit(Vector3 localHit)
	{
		int face = -1;

		float axisX = Mathf.Abs(localHit.x);
		float axisY = Mathf.Abs(localHit.y);
		float axisZ = Mathf.Abs(localHit.z);

		if(axisX > axisY)
		{
			if(axisZ > axisX)
			{
				if(localHit.z > 0)
				face = 0;
				else face = 1;
			}
			else
			{
				if(localHit.x > 0)
				face = 2;
				else face = 3;
			}
		}
		else if(axisZ > axisY)
		{
			if(localHit.z > 0)
			face = 0;
			else face = 1;
		}
		else
		{
			if(localHit.y > 0)
			face = 4;
			else face = 5;
		}
		return face;
	}

	/// <summary>
	/// Snaps a coordinate to a whole or half value: within 0.3 of the rounded integer it becomes
	/// that integer, otherwise it moves half a unit toward the raw value. 1.02 becomes 1, 0.47
	/// becomes 0.5, and an exact .5 is returned unchanged.
	/// </summary>
	private float CorrectedPositionValue1(float val)
	{
		float cVal = Mathf.Round(val);
     
		if(Mathf.Abs(val - cVal) == 0.5)
		return val;

		if(Mathf.Abs(val - cVal) > 0.3)
		{
			if(val > cVal)
			cVal += 0.5f;
			else cVal-= 0.5f;
		}
		return cVal;
	}
	
	/// <summary>
	/// Rounds each Euler angle to the whole degree to remove drift after animation.
	/// </summary>
	private float CorrectedRotationValue(float rotation)
	{
		return Mathf.Round(rotation);
	}

	/// <summary>
	/// Unity runs the coroutine up to its first yield inside StartCoroutine, so isMoving is already
	/// true when this returns and callers can wait on it at once.
	/// </summary>
	private void RotateRubikGroup(int grpNum, bool ccw, bool solving, bool userInput, bool fastShuffle = false)
	{      
		StartCoroutine(RotateCubeGroup(grpNum, ccw, solving, userInput, fastShuffle));
	}

	/// <summary>
	/// Turns one group by MinimumRotationAngle. Player turns are pushed for undo first; subclass
	/// bookkeeping is updated before the animation, UpdateInfoOnRotation after it, and then
	/// positions are snapped and completion checked.
	/// </summary>
	private System.Collections.IEnumerator RotateCubeGroup(int grpNum, bool ccw, bool solving, bool userInput, bool fastShuffle = false)
	{
		if(userInput)
		PushRubikRotation(grpNum, ccw);

		int axis = GetRotationAxisIndexForGroup(grpNum);
		int[] grp = rotationGroups[grpNum];
		
		isMoving = true;
		// Piece count of the group, used by the subclass update and by every loop below.
		int grpLen = grp.GetLength(0);

		float minRotationAngle = MinimumRotationAngle();
		int numRots = GetNumRotationsInRotation(minRotationAngle);
			
		UpdateCubeDetailsAfterRotation(grpNum, numRots, grpLen, axis, ccw);
		
		Transform parent = parentTransform;
		float rotationSpeed = 0;
		float acceleration = 0;
		float totalRotation = 0;
		// Angular acceleration in degrees per second squared: 3700 for player turns, 5000 for
		// leaderboard or fast shuffles, 2500 for other automatic turns.
		float accMagnitude = 3700f;
		
		if (!userInput) {
			if (isLeaderBoard || fastShuffle) {
				accMagnitude = 5000f;
			} else {
				accMagnitude = 2500f;
			}
		}
						
		// Speeds up for the first 75 % of the angle and slows for the rest; with 90° the switch is
		// at 67.5°.
		float accThreshholdAngle = minRotationAngle * 0.75f;
		while(totalRotation < minRotationAngle)
		{
			if(totalRotation < accThreshholdAngle)
			acceleration = accMagnitude;
			else acceleration = -accMagnitude;

			rotationSpeed += acceleration * Time.deltaTime;
			float deltaRotation = rotationSpeed * Time.deltaTime;
			totalRotation += deltaRotation;
			
			// Trims the last step so the summed angle lands exactly on the target.
			if(totalRotation > minRotationAngle)
			{
				deltaRotation -= (totalRotation - minRotationAngle);
				totalRotation = minRotationAngle;
			}
			
			Vector3 axisVector = GetRotationAxisForGroup(grpNum);
			// Clockwise turns use negative degrees about the group axis; ccw flips the sign.
			float signedDelta = -deltaRotation;
			if(ccw)
			signedDelta = -signedDelta;

			for(int i = 0; i < grpLen; i++)
			{
				// Every piece in the group turns about the parent's position, so pieces travel as
				// one rigid layer.
				rubikCubeDynamicInfo[grp[i]].rubikTransform.RotateAround(parent.position, axisVector, signedDelta);
			}
			yield return null;
		}

		// One frame is yielded after the subclass update before snapping.
		UpdateInfoOnRotation(grpNum, ccw);
		yield return null;

		// Snaps each moved piece to half-unit positions and whole-degree angles so error does not
		// pile up over many turns.
		for(int i = 0; i < grpLen; i++)
		{
			Transform tr = rubikCubeDynamicInfo[grp[i]].rubikTransform;
			Vector3 lPosition = tr.localPosition;
			Vector3 rot = tr.localRotation.eulerAngles;

			float posX = CorrectedPositionValue1(lPosition.x);
			float posY = CorrectedPositionValue1(lPosition.y);
			float posZ = CorrectedPositionValue1(lPosition.z);

			float rotX = CorrectedRotationValue(rot.x);
			float rotY = CorrectedRotationValue(rot.y);
			float rotZ = CorrectedRotationValue(rot.z);

			rubikCubeDynamicInfo[grp[i]].rubikTransform.localPosition = new Vector3(posX, posY, posZ);
			rubikCubeDynamicInfo[grp[i]].rubikTransform.localRotation = Quaternion.Euler( new Vector3(rotX, rotY, rotZ));

		}

		// The timer stops whenever any turn leaves the puzzle complete, automatic turns included.
		var complete = UpdateCubeStatus();
		if (complete) {
			gamePlayController.StopTimer();
		}
		
		// In non-free-play levels a player solve ends the round: face turns are blocked until the
		// next shuffle and the undo history is dropped.
		if(levelFreePlay == false && userInput == true)
		{
			if(complete)
			{
				gamePlayController.StopTimer();
				isShuffled = false;
				gamePlayController.UpdateNumMovesField(numMoves);
				rubikRotations = new List<RubikRotation>();
			}
		}

		// Cleared only after all bookkeeping, so anyone waiting on isMoving sees the final state.
		isMoving = false;

		if (userInput) {
			gamePlayController.ShowShuffledStateUI(levelFreePlay);
		}
	}	

	/// <summary>
	/// Logs piece names in current slot order.
	/// </summary>
	public void DumpRubikCubes() {
		for(int i = 0, len = rubikCubeDynamicInfo.Length; i < len; i++)
		{	
			Debug.Log(rubikCubeDynamicInfo[i].rubikTransform.gameObject.name);
		}
	}

	/// <summary>
	/// Reports the tap even when refused; a second call while shuffling is ignored. With a list,
	/// the given turns are replayed; without one, a random or leaderboard scramble is built.
	/// </summary>
	public void StartShuffle(List<RubikRotation> complexRubikRotations = null, bool fastShuffle = false, Int32 numShuffles = 0, bool shouldPopUndo = false)
	{
		aaManager.ReportEvent(RubikAdAndAnalyticsManager.RubikEventType.RubikShuffleTapped);
		
		if(isShuffling == true)
		{
			Debug.Log("Sorry... is already shuffling");
			return;
		}
		// The hook is told whether this is a real scramble (no list given) or a replay.
		StartingShuffle(complexRubikRotations == null);
		// The player's shuffle starts a new round; "Undo to last state" replays its turns through
		// here too and keeps the round going.
		if(complexRubikRotations == null)
			startedPlaying = false;
		gamePlayController.ShowShufflingStateUI(levelFreePlay);
		isShuffling = true;
		StartCoroutine(StartComplexMovement(complexRubikRotations, fastShuffle, false, numShuffles, shouldPopUndo));
	}

	/// <summary>
	/// Handles the whole-puzzle moves X, Y and Z with or without a prime; anything else returns
	/// false so the caller treats it as a layer turn.
	/// </summary>
	bool ProcessRubikRotation(string notation)
	{
		int axis = 0;
		bool ccw = false;
		bool validRot = true;

		if(notation.Equals("X"))
		{
			axis = 0;
			ccw = false;
		}
		else if(notation.Equals("X'"))
		{
			axis = 0;
			ccw = true;
		}
		else if(notation.Equals("Y"))
		{
			axis = 1;
			ccw = false;
		}
		else if(notation.Equals("Y'"))
		{
			axis = 1;
			ccw = true;
		}
		else if(notation.Equals("Z"))
		{
			axis = 2;
			ccw = false;
		}
		else if(notation.Equals("Z'"))
		{
			axis = 2;
			ccw = true;
		}
		else
		{
			validRot = false;
		}

		if(validRot)
		{
			StartCoroutine(RevolveCube(axis, ccw));
		}
		return validRot;
	}

	/// <summary>
	/// Revolves the whole object 90° at 90° per second, about one second, and then tells the
	/// controller the notation move is done.
	/// </summary>
	System.Collections.IEnumerator RevolveCube(int axis, bool ccw)
	{
		float rotSpeed = 90f;
		float deltaRot = 0;
		float totalRotation = 0f;
		
		bool isCompleted = false;
		
		Vector3 rotationAxis = Vector3.right;
		
		// Z uses the negative forward axis.
		if(axis == 0)
			rotationAxis = Vector3.right;
		else if(axis == 1)
			rotationAxis = Vector3.up;
		else if(axis == 2)
			rotationAxis = -Vector3.forward;
		
		while(isCompleted == false)
		{
			deltaRot = rotSpeed * Time.deltaTime;
			totalRotation += deltaRot;
			// The last step is trimmed so exactly 90° is turned; the sign is applied after
			// trimming.
			if(totalRotation > 90.0f)
			{
				deltaRot -= totalRotation - 90.0f;
				isCompleted = true;
			}

			if(ccw)
				deltaRot = -deltaRot;

			transform.RotateAround(parentTransform.position, rotationAxis, deltaRot);
			yield return null;		  
		}
		gamePlayController.ProcessNotationComplete();
	}

	/// <summary>
	/// Refused while shuffling, or before the first shuffle in non-free-play levels; the notation
	/// panel is then dismissed.
	/// </summary>
	public void RotateForRubikNotation(string notation) {

		if((levelFreePlay == false && isShuffled == false) ||
		   isShuffling == true)
		{
			String message;
			if(isShuffling == true)
				message = "Shuffling....";
			else message = "Press Shuffle";
			
			gamePlayController.FlashMessage(message);
			gamePlayController.DismissNotationHelpPanel(false);
			return;
		}

		if(ProcessRubikRotation(notation))
			return;
		
		// Only the first comma-separated token is parsed; a second token, whatever it holds, just
		// adds the neighbouring slice turn.
		string[] rots = notation.Split(",".ToCharArray());
		Vector3 vToCompare = Vector3.right;
		// Slice letters borrow a face direction: M uses left, E down, and S back.
		string faceLetter = rots[0].Substring(0,1);		
	  
		bool negative = false;
		bool sliceRotation = false;

		if(faceLetter.Equals("L") ||
		   faceLetter.Equals("M"))
		   vToCompare = Vector3.left;
		else if(faceLetter.Equals("R"))
			vToCompare = Vector3.right;
		else if(faceLetter.Equals("U"))
			vToCompare = Vector3.up;
		else if(faceLetter.Equals("D") ||
		        faceLetter.Equals("E"))
		        vToCompare = Vector3.down;
		else if(faceLetter.Equals("F"))
			vToCompare = Vector3.forward;
		else if(faceLetter.Equals("B") ||
		        faceLetter.Equals("S"))
		        vToCompare = Vector3.back;
		
		if(faceLetter.Equals("M") ||
		   faceLetter.Equals("E") ||
		   faceLetter.Equals("S"))
		   sliceRotation = true;

		// Angles between the wanted world direction and the puzzle's six local axis directions;
		// the smallest picks which group matches that direction now.
		float []angles = new float[6];

		angles[0] = Vector3.Angle(vToCompare, parentTransform.right);
		angles[1] = Vector3.Angle(vToCompare, parentTransform.up);
		angles[2] = Vector3.Angle(vToCompare, parentTransform.forward);
		
		angles[3] = Vector3.Angle(vToCompare, -parentTransform.right);
		angles[4] = Vector3.Angle(vToCompare, -parentTransform.up);
		angles[5] = Vector3.Angle(vToCompare, -parentTransform.forward);

		int iMin = 0;
		for(int i = 1; i < 6; i++)
		{
			if(angles[i] < angles[iMin])
			iMin = i;
		}
     
		// +right, +up and +forward give groups 5, 2 and 8; the negative directions give 3, 0 and 6
		// and flip the direction.
		int groupNum = 0;
	  
		if(iMin == 0)
		groupNum = 5;
		else if(iMin == 1)
		groupNum = 2;
		else if(iMin == 2)
		groupNum = 8;
		else if(iMin == 3)
		{
			groupNum = 3;
			negative = true;
		}
		else if(iMin == 4)
		{
			groupNum = 0;
			negative = true;
		}
		else if(iMin == 5)
		{
			groupNum = 6;
			negative = true;
		}
     
		bool ccw = false;
		// A two-character first token, such as R', counts as counter-clockwise.
		if(rots[0].Length == 2)
		ccw = true;

		if(negative)
		ccw = !ccw;

		// SliceFaceIndex sends a face group to its neighbour: 5 to 4, 3 to 4, 0 to 1, 8 to 7.
		if(sliceRotation)
		groupNum = SliceFaceIndex(groupNum);

		// StartComplexMovement applies every entry with ccw inverted and in reverse order, so the
		// slice added second runs first.
		RubikRotation inv = new RubikRotation(groupNum, ccw);
		List<RubikRotation> invarr = new List<RubikRotation>();
		invarr.Add(inv);

		int sliceGroupNum = 0;

		if(rots.GetLength(0) > 1)
		{
			sliceGroupNum = SliceFaceIndex(groupNum);
			inv = new RubikRotation(sliceGroupNum, ccw);
			invarr.Add(inv);
		}

		isNotationRotation = true;
		StartCoroutine(StartComplexMovement(invarr));
	}

	/// <summary>
	/// Multiples of three move up one group and all others move down one: 0 gives 1, 2 gives 1, 6
	/// gives 7.
	/// </summary>
	private int SliceFaceIndex(int faceIndex) {
		int sliceFaceIndex = 0;
		if(faceIndex % 3 == 0)
			sliceFaceIndex = faceIndex + 1;
		else
			sliceFaceIndex = faceIndex - 1;
		return sliceFaceIndex;
	}
	
	/// <summary>
	/// Builds a turn list from one of three sources (a given list, random turns, or a leaderboard
	/// string), then plays it one turn at a time.
	/// </summary>
	private System.Collections.IEnumerator StartComplexMovement(List<RubikRotation> complexRubikRotations = null, bool shouldMoveFast = false, bool shouldAddToUndo = false, Int32 maxNumShuffles = 0, bool shouldPopUndo = false)
	{
		int numShuffles = 0;
		shouldStopShuffling = false;
		int rubikDim = GetNumRotationsInEachPlane();

		Int32 totalShuffles = 0; 
		RubikRotation[] randomRots = null;
		
		if (complexRubikRotations != null) {
			int count = complexRubikRotations.Count;
			// A non-zero cap limits how many given turns run; a cap above the count is logged and
			// lowered to the count.
			if (maxNumShuffles != 0) {
				totalShuffles = maxNumShuffles;
				if (totalShuffles > complexRubikRotations.Count) {
					Debug.Log("Error: totalShuffles > count");
					totalShuffles = complexRubikRotations.Count;
				}
				
			}
			else {
				totalShuffles = count;
			}
			// The array is sized by the list's capacity, which is at least its count; only the
			// first count slots are filled, in reverse order.
			randomRots = new RubikRotation[complexRubikRotations.Capacity];
			for(int i = 0; i < count; i++)
			{
				randomRots[count-i-1] = complexRubikRotations[i];
			}
		}
		else if(isLeaderBoard == false)
		{
			// Consecutive random turns cycle through the families; with 3 per plane and 3 planes,
			// turn 4 uses family 1, and a random pane of 2 gives group 5.
			totalShuffles = levelNumShuffles;
			randomRots = new RubikRotation[levelNumShuffles];
			int numRotModes = GetNumPlanesOfRotation();
			for (int i = 0; i < levelNumShuffles; i++) {
				int rotModes = i % numRotModes; 
				int randomRot = UnityEngine.Random.Range(0, rubikDim);
				int rotNum = rotModes * rubikDim + randomRot;
				bool ccw = UnityEngine.Random.Range(0, 2) == 0;
				randomRots[i] = new RubikRotation(rotNum, ccw);
			}		
		} else {
			// Chooses one scramble string at random for this puzzle's storage ID.
			int rubikCubeId = GetRubikCubeStorageID();
			int count = randomRotations3D[rubikCubeId].GetLength(0);
			int rNum = UnityEngine.Random.Range(0, count);

			Debug.Log("*** Shuffle Index: " + rNum);
			string[] arr = randomRotations3D[rubikCubeId][rNum].Split(' ');
			int len = arr.GetLength(0);

			totalShuffles = len;
			randomRots = new RubikRotation[len];

			for (int i = 0; i < len; i++) {
				if (IsPyraminxCube())
				randomRots[i] = RubikPyraminxRotationForString(arr[i]);
				else
				randomRots[i] = RubikRotationForString(arr[i]);
			}
		}

		// Normal shuffles pause 0.2 s between turns; leaderboard and fast ones do not pause.
		float rubikTime = 0.2f;
		if (isLeaderBoard || shouldMoveFast)
		rubikTime = 0f;
		while(shouldStopShuffling == false && numShuffles < totalShuffles)
		{
			float timeElapsed = 0;
			while (timeElapsed < rubikTime) {
				timeElapsed += Time.deltaTime;
				yield return null;
			}
			// A turn already running (the player's, or a notation move's) ends before this one
			// starts, so the two never move the same cubes at once.
			while(isMoving)
			{
				yield return null;
			}
			
			RubikRotation rr = randomRots[numShuffles];

			// Each step also removes the turn from its source: from the undo stack when popping
			// undo, otherwise from the end of the given list, so that list always holds the turns
			// not yet played.
			if(complexRubikRotations != null)
			{
				if (shouldPopUndo)
				PopRubikRotation();
				else
				complexRubikRotations.RemoveAt(complexRubikRotations.Count - 1);
			}
			
			if(shouldAddToUndo)
			PushRubikRotation(rr.groupNum, !rr.ccw);
			
			// Passed as an automatic turn, so it is not pushed to undo, and it uses the fast speed
			// when requested.
			RotateRubikGroup(rr.groupNum, !rr.ccw, false, false, shouldMoveFast);
			numShuffles++;
			while(isMoving)
			{
				yield return null;
			}
		}

		// A notation move reports completion; any other run marks the puzzle shuffled and shows
		// the shuffled UI.
		if(isNotationRotation == false)
		{
			isShuffling = false;
			isShuffled = true;
			gamePlayController.ShowShuffledStateUI(levelFreePlay);
		}
		else
		{
			isNotationRotation = false;
			gamePlayController.ProcessNotationComplete();
		}
	}
  
	/// <summary>
	/// Waits until Init has built the slot array, then applies the whole-object rotation, the piece
	/// layout and the sticker colours, and finally rechecks completion.
	/// </summary>
	private System.Collections.IEnumerator RestoreRubikCubeState(RubikCubeState cubeState, RubikCubeColors[] rColors)
	{
		while(rubikCubeDynamicInfo == null)
			yield return null;
		
		int numCubes = rubikCubeDynamicInfo.GetLength(0);
		Debug.Log("NumCubes: " + numCubes);
		if(cubeState != null)
		{
			transform.rotation = Quaternion.Euler(new Vector3(cubeState.rotx, cubeState.roty, cubeState.rotz));
			int i = 0;  
			for(i = 0; i < numCubes; i++)
			{
				// cubeMapping[i] names the piece that belongs in slot i: it is moved to slot i's
				// home position, or to the stored local position when that list exists, and given
				// the stored rotation.
				rubikCubeDynamicInfo[cubeState.cubeMapping[i]].rubikTransform.localPosition = rubikCubePositions[i];
				RubikRotations rot = cubeState.cubeRotations[i];
				rubikCubeDynamicInfo[cubeState.cubeMapping[i]].rubikTransform.localRotation = Quaternion.Euler(new Vector3(rot.x, rot.y, rot.z));
				if(cubeState.cubeLocalPositions != null)
				{
					RubikRotations lPos = cubeState.cubeLocalPositions[i];
					rubikCubeDynamicInfo[cubeState.cubeMapping[i]].rubikTransform.localPosition = new Vector3(lPos.x, lPos.y, lPos.z);
				}
			}
			// The reorder goes through a copy because an in-place shuffle would overwrite entries
			// not yet read; afterwards slot 0 refers to piece cubeMapping[0].
			RubikCubeDynamicInfo[] tmpInfo = new RubikCubeDynamicInfo[numCubes];
			for(i = 0; i < numCubes; i++)
			{
				tmpInfo[i] = rubikCubeDynamicInfo[cubeState.cubeMapping[i]];
			}
			for(i = 0; i < numCubes; i++)
			{
				rubikCubeDynamicInfo[i] = tmpInfo[i];
			}
			for(i = 0; i < numCubes; i++)
			{
				rubikCubeDynamicInfo[i].rubikIdentifier.SetRubikCubeDetails(cubeState.rubikCubeDetails[i]);
			}
		}
		
		// Colours are six per slot, in slot order, so the array must hold six times the piece
		// count.
		if(rColors != null)
		{
			int i = 0;
			
			while(i < numCubes)
			{
				int offset = i * 6;
				RubikCubeFaceController faceController = rubikCubeDynamicInfo[i].rubikTransform.gameObject.GetComponent<RubikCubeFaceController>();

				// Each piece's face controller must have started before its colours can be set.
				while(!faceController.IsStarted())
					yield return null;
				
				if(rColors != null)
				{
					faceController.SetFaceColors(new RubikCubeColors[] { rColors[offset],
					rColors[offset+1],
					rColors[offset+2],
					rColors[offset+3],
					rColors[offset+4],
					rColors[offset+5]});
				}
				i++;
			}
		}
       // Waits one frame before checking completion so the new colours are in place.
       yield return null;
       UpdateCubeStatus();
	}

	/// <summary>
	/// Logs every colour and orientation of levelRubikCubeState; it must not be null.
	/// </summary>
	private void DumpCubeState()
	{
		RubikCubeState rcState = levelRubikCubeState;
		Debug.Log("Restore Rubik Cube Details");		
		int numCubes = rubikCubeDynamicInfo.GetLength(0);
		string str = string.Empty;
		for(int i = 0; i < numCubes; i++)
		{
			int numColors = rcState.rubikCubeDetails[i].GetLength(0);
			for(int j = 0; j < numColors; j++)
			{
				str += rcState.rubikCubeDetails[i][j].color + "," +
						rcState.rubikCubeDetails[i][j].orientation + ",";
			}
		}
		Debug.Log(str);
	}

	public bool IsRubikCubeMoving()
	{
		return isMoving;
	}

	/// <summary>
	/// Takes effect before the next turn, not during the current one.
	/// </summary>
	public void StopShuffling()
	{
		shouldStopShuffling = true;
	}

	/// <summary>
	/// Must be called before Update or SetLevelInfo use the controller; it also shows the current
	/// move count.
	/// </summary>
	public void SetRubikGamePlayController(RubikGamePlayController _gamePlayController)
	{
		gamePlayController = _gamePlayController;
		gamePlayController.UpdateNumMovesField(numMoves);
	}

	///<summary>
	/// return the rubik cube as an euler rotation
	///</summary>
	public Vector3 GetRubikCubeRotation()
	{
		return transform.rotation.eulerAngles;
	}
	
	/// <summary>
	/// Returns the transforms in current slot order, which changes after a restore.
	/// </summary>
	public Transform[] GetRubikCube()
	{
		int len = rubikCubeDynamicInfo.GetLength(0);
		Transform[] arr = new Transform[len];
		for(int i = 0; i < len; i++)
		{
			arr[i] = rubikCubeDynamicInfo[i].rubikTransform;
		}
		return arr;
	}
	
	/// <summary>
	/// The last message is kept only when asked; the current one is always replaced and shown.
	/// </summary>
	protected void UpdateRubikStatusMessage(String message, bool shouldUpdateLastMsg = false) {
		if (shouldUpdateLastMsg)
		lastStatusMessage = message;
		currentStatusMessage = message;
		gamePlayController.ShowRubikStatusMessage(message);
	}

	protected virtual void InitializeHelpStrings () {
	}

	public virtual String GetHelpString(int index) {
		return "no algo found";
	}
		
	/// <summary>
	/// Called each time a turn is pushed onto the undo stack.
	/// </summary>
	protected virtual void UserRotationAdded(RubikRotation rubikRotation) {
		
	}
	
	/// <summary>
	/// Called each time a turn is popped from the undo stack.
	/// </summary>
	protected virtual void UserRotationUndo(RubikRotation rubikRotation) {
	}
	
	/// <summary>
	/// Called at the end of Start, after the pieces are found.
	/// </summary>
	protected virtual void StartCompleted() {
	}
	
	/// <summary>
	/// trueShuffling is true for a random or leaderboard scramble and false for a replay of a given
	/// list.
	/// </summary>
	protected virtual void StartingShuffle(bool trueShuffling) {
	}

	protected virtual bool IsHoley3DCube() {
		return false;
	}

	/// <summary>
	/// Extra pieces added to the X × Y × Z count when Init looks up objects.
	/// </summary>
	protected virtual int GetNumDummyCubes() {
		return 0;
	}

	/// <summary>
	/// Sets the status message from CheckForCompletion and calls RubikSolved when complete.
	/// </summary>
	protected virtual bool UpdateCubeStatus () {		
		bool result = CheckForCompletion();
		if (result) {			
			RubikSolved();
		}
		
		if (result) {
			UpdateRubikStatusMessage("Completed");			
		}
		else {
			UpdateRubikStatusMessage("Cube is scrambled");
		}
		return result;
	}

	/// <summary>
	/// Both the animation angle of one turn and the value passed to GetNumRotationsInRotation.
	/// </summary>
	protected virtual float MinimumRotationAngle() {
		return 90f;
	}
	
	/// <summary>
	/// Per-axis sizes default to GetDimension for uniform puzzles.
	/// </summary>
	public virtual int GetDimensionX() {
		return GetDimension();
	}
	
	public virtual int GetDimensionY() {
		return GetDimension();
	}
	
	public virtual int GetDimensionZ() {
		return GetDimension();
	}

	/// <summary>
	/// Per-axis bounds used to tell which face a swipe is on.
	/// </summary>
	public virtual float GetBoundsX() {
		return GetBounds();
	}
	
	public virtual float GetBoundsY() {
		return GetBounds();
	}
	
	public virtual float GetBoundsZ() {
		return GetBounds();
	}

	public virtual int GetHelpIndex() {
		return 0;
	}
	
	public virtual int GetMaxHelpIndex() {
		return 0;
	}

	public virtual void HelpPressed() {
	}

	/// <summary>
	/// Shows the tutorial help text; outside tutorial levels that text is null.
	/// </summary>
	public void FridrichHelpPressed() {
		gamePlayController.ShowMinimizedSequencePanel(fridrichHelpString);
	}
		
	public virtual Sprite GetHelpSprite(int i) {
		return null;
	}

	public virtual String GetSequenceString (int i) {
		return string.Empty;
	}

	public virtual void RestorePreviousState() {
	}

	protected virtual bool IsPyraminxCube() { 
		return false;
	}


//######################## Rubik Rotations
 
	private void PushRubikRotation(int grpNum, bool ccw) {
		// Records a player turn and notifies the subclass hook.
		RubikRotation rotation = new RubikRotation(grpNum, ccw);
		rubikRotations.Add(rotation);
		UserRotationAdded(rotation);
	}

	/// <summary>
	/// Returns null when the stack is empty, so undo then does nothing.
	/// </summary>
	private RubikRotation PopRubikRotation() {
		int index = rubikRotations.Count - 1;
		if (index < 0)
		return null;
		
		RubikRotation rotation = rubikRotations[index];
		rubikRotations.RemoveAt(index);
		UserRotationUndo(rotation);
		
		return rotation; 
	}

	public void ClearUndoList() {
		rubikRotations.Clear();
	}
	
	/// <summary>
	/// Ignored while a turn or shuffle runs. The last player turn is played in reverse as an
	/// automatic turn, so it is not pushed again, and undo itself counts as one move.
	/// </summary>
	public void UndoPressed()
	{
		aaManager.ReportEvent(RubikAdAndAnalyticsManager.RubikEventType.RubikUndoTapped);
	  
		if(IsRubikCubeMoving() || isShuffling)
			return;

		RubikRotation r = PopRubikRotation();
		if(r != null)
		{
			RubikPerformRotation(r, false);
			numMoves += 1;
			gamePlayController.UpdateNumMovesField(numMoves);
		}
	}
	
	/// <summary>
	/// Reverses the stored direction; invert true would replay the original direction instead.
	/// </summary>
	private void RubikPerformRotation(RubikRotation rr, bool invert)
	{
		if (rr != null) {
			bool ccw = !rr.ccw; 
			if(invert)
			ccw = !ccw;
			
			StartCoroutine(RotateCubeGroup(rr.groupNum, ccw, true, false));
		}
	}

	/// <summary>
	/// Reported to the controller only when moves were made, so a solved restore or shuffle with no
	/// moves is not reported; isCubeComplete is set either way.
	/// </summary>
	public void RubikSolved()
	{
		if (numMoves > 0)
		gamePlayController.RubikSolved(numMoves);
		isCubeComplete = true;
	}

	public void ResetNumMoves()
	{
		numMoves = 0;
	}

	/// <summary>
	/// Colours are compared only among stickers facing that orientation; an invalid colour (no sticker
	/// facing that way) is skipped. Holey cubes skip the listed interior indices, which have no
	/// stickers.
	/// </summary>
	private bool CheckIfSameColor(int[] groupCubes, RubikCubeOrientations orientation)
	{
		int groupLen = groupCubes.GetLength(0);
		bool isHoley = IsHoley3DCube();
        RubikCubeColors color = RubikCubeColors.RubikInvalid;
        for(int i = 0; i < groupLen; i++)
        {
        	if (isHoley) {
        		int cubeIdx = groupCubes[i];
        		if (cubeIdx == 4 || cubeIdx == 10 || cubeIdx == 12 || cubeIdx == 13 || cubeIdx == 14
        			|| cubeIdx == 16 || cubeIdx == 22)
        			continue;
        	}
            RubikCubeColors currentColor = rubikCubeDynamicInfo[groupCubes[i]].rubikIdentifier.ColorForOrientation(orientation);
           	// The first valid colour becomes the reference and later invalid ones are skipped:
           	// [Invalid, Red, Invalid, Red] returns true.
           	if(color == RubikCubeColors.RubikInvalid)
           	{
           		color = currentColor;
           	}
           	else
           	{
           		if(currentColor == RubikCubeColors.RubikInvalid)
           			continue;
           		if(currentColor != color)
           		{
           			return false; 
           		}
           	}
        }
        return true;
	}

	/// <summary>
	/// Checks only the two outer groups of each family, i*dim and i*dim+dim−1; with dimension 3
	/// these are groups 0 and 2, 3 and 5, 6 and 8. Checking stops at the first mismatch.
	/// </summary>
	protected virtual bool CheckForCompletion()
	{
		int dim = GetDimension();
		bool complete = true;
		for(int i = 0; i < 3; i++)
		{
			int lowGroup = i * dim;
			if(complete && !CheckIfSameColor(rotationGroups[lowGroup], orderedOrientations[i*2]))
			{
				complete = false;
			}
			
			if(complete && !CheckIfSameColor(rotationGroups[lowGroup+dim-1], orderedOrientations[i*2+1]))
			{
				complete = false;
			}
		}
		
		if (complete) {
			UpdateRubikStatusMessage("Completed");			
		}
		else {
			UpdateRubikStatusMessage("Cube is scrambled");
		}
		
		return complete;
	}

	/// <summary>
	/// Number of families that random shuffles cycle through.
	/// </summary>
	protected virtual int GetNumPlanesOfRotation() {
		return 3;
	}

	/// <summary>
	/// Maps one scramble token to a group by the X dimension: D is group 0, U dim−1, L dim, R
	/// 2·dim−1, F 2·dim and B 3·dim−1; plain D, L and F set ccw, plain U, R and B clear it, and a
	/// prime reverses that.
	/// </summary>
	private RubikRotation RubikRotationForString(String str) {
        bool ccw;
        int idx;
        int dim = GetDimensionX();
		if(str.CompareTo("D") == 0)
		{
			ccw = true;
			idx = 0;
		}
		else if(str.CompareTo("U") == 0)
		{
			idx = (dim - 1);
			ccw = false;
		}
		else if(str.CompareTo("L") == 0)
		{
			idx = dim;
			ccw = true;
		}
		else if(str.CompareTo("R") == 0)
		{
			idx = (2 * dim - 1);
			ccw = false;
		}
		else if(str.CompareTo("B") == 0)
		{
			idx = (3 * dim - 1); 
			ccw = false;
		}
		else if(str.CompareTo("F") == 0)
		{
			idx = (2 * dim);
			ccw = true;
		}
		else if(str.CompareTo("D'") == 0)
		{
			ccw = false;
			idx = 0;
		}
		else if(str.CompareTo("U'") == 0)
		{
			ccw = true;
			idx = (dim - 1);
		}
		else if(str.CompareTo("L'") == 0)
		{
			ccw = false;
			idx = dim;
		}
		else if(str.CompareTo("R'") == 0)
		{
			ccw = true;
			idx = (2 * dim - 1);
		}
		else if(str.CompareTo("B'") == 0)
		{			
			ccw = true;
			idx = (3 * dim - 1);
		}
		else if(str.CompareTo("F'") == 0)
		{
			ccw = false;
			idx = (2 * dim);
		}
		else if(str.CompareTo("D2") == 0)
		{
			// The "2" tokens pick inner groups: with dimension 3, D2 and U2 give 1, L2 and R2 give
			// 4, B2 and F2 give 7; with dimension 4 they give 1, 2, 5, 6, 9 and 10.
			ccw = true;
			idx = 1;
		}
		else if(str.CompareTo("U2") == 0)
		{
			ccw = true;
			idx = (dim - 2); 
		}
		else if(str.CompareTo("L2") == 0)
		{
			ccw = true;
			idx = (dim + 1);
		}
		else if(str.CompareTo("R2") == 0)
		{
			ccw = false;
			idx = (2 * dim - 2);
		}
		else if(str.CompareTo("B2") == 0)
		{
			ccw = false;
			idx = (2 * dim + 1);
		}
		else if(str.CompareTo("F2") == 0)
		{
			idx = (3 * dim - 2);
			ccw = false;
		}
		else if(str.CompareTo("D2'") == 0)
		{
			ccw = false;
			idx = 1;
		}
		else if(str.CompareTo("U2'") == 0)
		{
			ccw = false;
			idx = (dim - 2);
		}
		else if(str.CompareTo("L2'") == 0)
		{
			ccw = false;
			idx = (dim + 1);
		}
		else if(str.CompareTo("R2'") == 0)
		{
			ccw = true;
			idx = (2 * dim - 2);
		}
		else if(str.CompareTo("B2'") == 0)
		{
			ccw = true;
			idx = (2 * dim + 1);
		}
		else if(str.CompareTo("F2'") == 0)
		{
			ccw = true;
			idx = (3 * dim - 2); 
		}
		else
		{
			// An unknown token is logged and becomes group 0 with ccw set.
			idx = 0;
			ccw = true;
			Debug.Log("Error: Rotation NOT found: " + str);
		}

		return new RubikRotation (idx, ccw);
	}

	/// <summary>
	/// Uppercase letters pick groups 2, 5, 8 and 11 (layer 2 of each plane) and lowercase pick 0,
	/// 3, 6 and 9 (layer 0); a prime sets ccw, and unknown tokens log and give group 0.
	/// </summary>
	private RubikRotation RubikPyraminxRotationForString(string str) {
		bool ccw;
		int idx;
		if(str.CompareTo("L") == 0) {
			ccw = false;
			idx = 2;
		} else if (str.CompareTo("R") == 0) {
			idx = 5;
			ccw = false;
		} else if (str.CompareTo("U") == 0) {
			idx = 8;
			ccw = false;
		} else if (str.CompareTo("B") == 0) {
			idx = 11;
			ccw = false;
		} else if (str.CompareTo("l") == 0) {
			idx = 0;
			ccw = false;
		} else if (str.CompareTo("r") == 0) {
			idx = (3);
			ccw = false;
		}  else if (str.CompareTo("u") == 0) {
			ccw = false;
			idx = (6);
		} else if (str.CompareTo("b") == 0) {
			ccw = false;
			idx = 9;
		} else if(str.CompareTo("L'") == 0) {
			ccw = true;
			idx = 2;
		} else if (str.CompareTo("R'") == 0) {
			ccw = true;
			idx = 5;
		} else if (str.CompareTo("U'") == 0) {
			ccw = true;
			idx = 8;
		} else if (str.CompareTo("B'") == 0) {
			ccw = true;
			idx = 11;
		} else if (str.CompareTo("l'") == 0) {
			ccw = true;
			idx = 0;
		} else if (str.CompareTo("r'") == 0) {
			ccw = true;
			idx = (3);
		}  else if (str.CompareTo("u'") == 0) {
			ccw = true;
			idx = (6);
		} else if (str.CompareTo("b'") == 0) {
			ccw = true;
			idx = 9;
		} else {
			ccw = false;
			idx = 0;
			Debug.Log("Unknown rotation!: " + str);
		}
		return new RubikRotation (idx, ccw);
	}

	/// <summary>
	/// Across every sticker of every piece, all stickers facing one orientation must share one
	/// colour; the first colour seen for an orientation is the reference. Orientation values are
	/// used as indices into a six-slot array.
	/// </summary>
	protected bool CheckForSliceCompletion()
	{
		RubikCubeColors[] rCubeColors = new RubikCubeColors[6]; 
		for(int i = 0; i < 6; i++)
		{
			rCubeColors[i] = RubikCubeColors.RubikInvalid;
		}
		int len = rubikCubeDynamicInfo.GetLength(0);
		for(int i = 0; i < len; i++)
		{
			RubikCubeDetails[] rDetails = rubikCubeDynamicInfo[i].rubikIdentifier.rubikDetails;
			int rDetailsCount = rDetails.GetLength(0);
			for(int j = 0; j < rDetailsCount; j++)
			{
				RubikCubeColors clr = rDetails[j].color;
				RubikCubeOrientations rOrientation = rDetails[j].orientation;
				if(rCubeColors[(int)rOrientation] == RubikCubeColors.RubikInvalid)
				{
					rCubeColors[(int)rOrientation] = clr;
				}
				else
				{
					if(rCubeColors[(int)rOrientation] != clr)
						return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Each face of the four-sided puzzle is a plane of the form x ± y ± z = ±1, matched within
	/// 0.05.
	/// </summary>
	private bool IsPointOnPlane4(Vector3 localHit) {
		
		return (Mathf.Abs(localHit.x + localHit.y + localHit.z + 1) <= 0.05);

	}

	private bool IsPointOnPlane1(Vector3 localHit) {
		return (Mathf.Abs(localHit.x + localHit.y - localHit.z- 1) <= 0.05);
	}

	private bool IsPointOnPlane3(Vector3 localHit) {
		return (Mathf.Abs(localHit.x - localHit.y + localHit.z - 1) <= 0.05);
	}
	
	private bool IsPointOnPlane2(Vector3 localHit) {
		return (Mathf.Abs(localHit.x - localHit.y - localHit.z + 1) <= 0.05);
	}

	/// <summary>
	/// Clockwise only when all three cross-product components match the sign pattern for the
	/// starting face; any zero component gives false.
	/// </summary>
	private bool IsUserPyraminxRotationClockwise(int index, Vector3 crossProd) {
		if (index == 0) {
			return (crossProd.x > 0 && crossProd.y > 0 && crossProd.z < 0);
		} else if (index == 1) {
			return (crossProd.x < 0 && crossProd.y > 0 && crossProd.z > 0);
		} else if (index == 2) {
			return (crossProd.x > 0 && crossProd.y < 0 && crossProd.z > 0);
		} else if (index == 3) {
			return (crossProd.x < 0 && crossProd.y < 0 && crossProd.z < 0);
		} else {
			return false;
		}
	}
}
