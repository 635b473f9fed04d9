/*
 * Tracks how far a 3x3x3 cube has been solved, stage by stage, and serves the help text for the
 * stage reached. faceGroups lists the cubie ids of each face. The check methods look up each cubie
 * through rubikCubeDynamicInfo[id - 1] and ask the RubikCubeIdentifier of a face's centre whether
 * the cubie sits, or sits and faces, where it should. UpdateCubeStatus runs the checks from the
 * finished cube down to the bare cross and passes the first match to CubeStatusUpdated, which sets
 * the help index and decides whether a new furthest stage was reached. Each user move is recorded
 * and counted, so RestorePreviousState can hand the moves made since that stage to StartShuffle.
 */
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

public class RubikCube3DController : RubikCuboidBaseController
{    
    /// <summary>
    /// The numeric order is the stage order. CubeStatusUpdated compares states with &gt; and !=,
    /// and the value becomes helpIndex, which indexes both message-key arrays, so adding a stage
    /// means shifting all of them together.
    /// </summary>
    private enum RubikCompletedState
    {
        RubikCubeScrambled                  = 0,
        RubikCubeCrossComplete              = 1,
        RubikCubeFirstLayerComplete         = 2,
        RubikCubeSecondLayerComplete        = 3,
        RubikCubeThirdCrossComplete         = 4,
        RubikCubeThirdCrossCompleteProperly = 5,
        RubikCubeThirdCornersInPosition     = 6,
        RubikCubeCompleted                  = 7,
    };
    
    /// <summary>
    /// GetHelpSprite indexes this with the same number as the help strings, so it needs a sprite
    /// for every index a caller asks for.
    /// </summary>
    public Sprite[] helpSprites;
    
    /// <summary>
    /// Set to the current state's number on every status update, including when the cube is
    /// scrambled.
    /// </summary>
    private int helpIndex;
    /// <summary>
    /// Written as a side effect of CheckThirdLayerCrossProperlyComplete, holding 0 to 4, and read
    /// by UpdateCubeStatus right after that call.
    /// </summary>
    private int numberCornersPlacedCorrectly;
    /// <summary>
    /// Furthest stage reached since the last true shuffle. Only CubeStatusUpdated raises it, and
    /// only StartingShuffle(true) sets it back to Scrambled.
    /// </summary>
    private RubikCompletedState lastKnownState;
    private RubikCompletedState currentState;
    /// <summary>
    /// Every user move, in order. It is created in StartCompleted and loses its last entry on each
    /// undo.
    /// </summary>
    List<RubikRotation> rubikRotations;
    /// <summary>
    /// Moves made since a new furthest stage was reached or a shuffle ran. This is the count
    /// RestorePreviousState passes on.
    /// </summary>
    int numRotationsSinceLastKnownState;
    
    /// <summary>
    /// One row per face group, each holding four (g1, g2) pairs. CheckSecondLayerCompleteForGroup
    /// reads edge positions 1 and 2 of faceGroups[g2] when g1 is 0, and positions 3 and 4
    /// otherwise. This picks the two edges of side face g2 that touch neither the given face nor
    /// its opposite. For row 0, the pair (1, 5) gives faceGroups[5][3] and [5][4], which are cubies
    /// 12 and 18. Opposite faces share the same middle ring, so the rows come in identical pairs.
    /// </summary>
    private int[][] adjGroups = new int[][]
    {
      new int[] { 1, 5, 1, 2, 1, 4, 1, 3 },
      new int[] { 1, 5, 1, 2, 1, 4, 1, 3 },
      new int[] { 0, 0, 0, 1, 0, 4, 0, 5 },
      new int[] { 0, 0, 0, 1, 0, 4, 0, 5 },
      new int[] { 1, 0, 1, 1, 0, 2, 0, 3 },
      new int[] { 1, 0, 1, 1, 0, 2, 0, 3 },
    };
    
    /// <summary>
    /// One key per state, looked up by the state's number, so Scrambled (0) shows
    /// helplonggoodcross. GetMaxHelpIndex reports the length of this array.
    /// </summary>
    private string[] rubikHelpMessagesKey = new string[]
    {
        "helplonggoodcross",
        "helplongfirstlayer",
        "helplongsecondlayer",
        "helplongyellowcross",
        "helplongyellowcorner",
        "helplongyellowedge",
        "helplongorientyellowcorner",
        "helplongcongrats"
    };
    
    /// <summary>
    /// Short texts in the same order as the long ones; GetSequenceString reads them.
    /// </summary>
    private string[] rubikMinimizeMessagesKey = new string[]
    {
        "helpshortgoodcross",
        "helpshortfirstlayer",
        "helpshortsecondlayer",
        "helpshortyellowcross",
        "helpshortyellowcorner",
        "helpshortyellowedge",
        "helpshortorientyellowcorner",
        "helpshortcongrats"
    };

    // Use this for initialization
    override protected void StartCompleted()
    {  	
        // The list must exist before the first user move or undo arrives, because both use it
        // without a null check.
        rubikRotations = new List<RubikRotation>();
    }
        	
    /// <summary>
	/// Store a map of the rotation groups i.e. the set of (face) ids that form a coordinate plane indexed 
	/// by the bottom left face id of the set
	/// </summary>
    protected override void InitializeRotationGroups()
    {        
        // Each row is one face: its centre first, then its four edges at positions 1 to 4, then
        // its four corners at 5 to 8. Cubies are numbered 1 to 27 and looked up at index id - 1.
        // Rows 0/1, 2/3 and 4/5 are opposite faces, which is why the ForGid checks flip the lowest
        // bit of a face number to reach the far face. For example, row 0 holds cubies 1 to 9 and
        // row 1 holds 19 to 27. Cubie 14 appears in no row.
        faceGroups = new int[][] {
                                        #region Completion Layers
                                        new int[] { 5, 4, 6, 8, 2, 1, 3, 7, 9 },
                                        new int[] { 23, 22, 24, 20, 26, 19, 21, 25, 27 },
                                        new int[] { 11, 20, 2, 10, 12, 1, 3, 19, 21 },
                                        new int[] { 17, 8, 26, 16, 18, 7, 9, 25, 27 },
                                        new int[] { 13, 4, 22, 10, 16, 1, 7, 19, 25 },
                                        new int[] { 15, 24, 6, 12, 18, 3, 9, 21, 27 },
                                        #endregion
                                  };
        
        // Nine layers, three per axis. Each row lists the eight outer ids of its layer going
        // around the ring and ends with the layer's centre. These ids run from 0 to 26, one below
        // the numbering used by faceGroups.
        rotationGroups = new int[][] 
                                        {
                                            // Layer 1 Y
                                            new int[] { 24, 25, 26, 23, 20, 19, 18, 21, 22 },
        
                                            // Layer 2 Y
                                            new int[] { 15, 16, 17, 14, 11, 10, 9, 12, 13 },

                                            // Layer 3 Y
                                            new int[] { 6, 7, 8, 5, 2, 1, 0, 3, 4 },

                                            // Layer 1 X
                                            new int[] { 0, 3, 6, 15, 24, 21, 18, 9, 12 },

                                            // Layer 2 X
                                            new int[] { 1, 4, 7, 16, 25, 22, 19, 10, 13 },

                                            // Layer 3 X
                                            new int[] { 2, 5, 8, 17, 26, 23, 20, 11, 14 },

                                            // Layer 1 Z
                                            new int[] { 6, 7, 8, 17, 26, 25, 24, 15, 16 },

                                            // Layer 2 Z
                                            new int[] { 3, 4, 5, 14, 23, 22, 21, 12, 13 },

                                            // Layer 3 Z
                                            new int[] { 0, 1, 2, 11, 20, 19, 18, 9, 10 },
                                      };
    }
    
    /// <summary>
    /// Find which layer does a face on a given axis with known offset from center belong to
    ///
	/// Panel 0 
	/// has a range of [-3/2, -1/2], so offsets between -1.5 and -0.5 inclusive
    ///
    /// Panel 1 
	/// has a range of [-1/2, +1/2], so offsets between -0.5 and 0.5 inclusive
    ///
    /// Panel 2
	/// has a range of [+1/2 - +3/2], so offsets between 0.5 and 1.5 inclusive
    ///
    /// </summary>
    protected override int PaneNumberFromOffset(float paneOffset)
    {
        // The result stays -1 for offsets at or below -1.5. Boundaries fall downward because both
        // tests use a strict >: an offset of 0.5 gives pane 1, and -0.5 gives pane 0.
        int paneNumber = -1;
        if (paneOffset > 0.5f)
        {
            paneNumber = 2;
        }
        else if (paneOffset > -0.5f)
        {
            paneNumber = 1;
        }
        else if (paneOffset > -1.5f)
        {
            paneNumber = 0;
        }
        
        return paneNumber;
    }

    /// <summary>
    /// Find the sequence of faces forming a given rotation number.
    /// </summary>    
    protected override int[] GetRotationGroup(int grpNum)
    {
        return rotationGroups[grpNum];
    }
        
    /// <summary>
    /// Given a coordinate position find the closest center it is suppossed to be
    /// </summary>
    protected override float CorrectedPositionValue(float pos)
    {
        // Snaps to the nearest cubie centre on a three-wide axis. Exact halves go up, so -0.5
        // becomes 0 and 0.5 becomes 1.
        if (pos < -0.5)
        {
            pos = -1;
        }
        else if (pos < 0.5)
        {
            pos = 0;
        }
        else
        {
            pos = 1;
        }
        
        return pos;
    }
    
    public override int GetDimension()
    {
        return 3;
    }
    
    protected override float GetBounds()
    {
        // N x N x N we have bounds i.e. the max value for the cordinate any face can have defined by N/2
        return 1.5f; // 3/2
    }
    
    /// <summary>
    /// Only a true shuffle forgets the stages already reached. Other shuffles leave lastKnownState
    /// unchanged, so progress made before them is kept.
    /// </summary>
    protected override void StartingShuffle(bool trueShuffle)
    {
        if (trueShuffle)
        {
            lastKnownState = RubikCompletedState.RubikCubeScrambled;
        }
    }
    
    /// <summary>
    /// Returns true only when completeState is further than any stage reached since the last true
    /// shuffle and no shuffle is running. The status message uses that return value to flag a new
    /// stage. Example: with lastKnownState at FirstLayerComplete, a report of CrossComplete sets
    /// helpIndex to 1, keeps the move counter and returns false. A report of SecondLayerComplete
    /// instead resets the counter, raises lastKnownState to 3 and returns true.
    /// </summary>
    private bool CubeStatusUpdated(RubikCompletedState completeState)
    {
        helpIndex = (int)completeState;
        currentState = completeState;

        // The turn count restarts at a new stage and during shuffles and undo replays.
        if (isShuffling || completeState > lastKnownState) numRotationsSinceLastKnownState = 0;
        if (completeState != RubikCompletedState.RubikCubeScrambled &&
            completeState > lastKnownState && !isShuffling)
        {
            lastKnownState = completeState;
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Tests stages from the most advanced down and stops at the first that holds, so a cube that
    /// would also pass an earlier check is reported at its furthest stage. The third-layer EL and
    /// line shapes both report SecondLayerComplete: their help index stays at 3 while the status
    /// text names the shape. Only the full-completion result is returned.
    /// </summary>
    protected override bool UpdateCubeStatus()
    {
        // Check completion
        bool checkForCompletion = CheckForCompletion();
        if (checkForCompletion)
        {
            RubikSolved();
            UpdateRubikStatusMessage("Complete", true);
            CubeStatusUpdated(RubikCompletedState.RubikCubeCompleted);
        }
        else if (CheckThirdLayerCrossProperlyComplete())
        {
            // CheckThirdLayerCrossProperlyComplete has just filled numberCornersPlacedCorrectly,
            // so this reads the corner count for the face that passed.
            bool newState;
            if (numberCornersPlacedCorrectly == 4)
            {
                newState = CubeStatusUpdated(RubikCompletedState.RubikCubeThirdCornersInPosition);
            }
            else
            {
                newState = CubeStatusUpdated(RubikCompletedState.RubikCubeThirdCrossCompleteProperly);
            }

            string statusStr = "Third cross properly completed with " + numberCornersPlacedCorrectly + " corners";
            UpdateRubikStatusMessage(statusStr, newState);
        }        
        else if (CheckThirdLayerCrossComplete())
        {
            bool newState = CubeStatusUpdated(RubikCompletedState.RubikCubeThirdCrossComplete);
            UpdateRubikStatusMessage("Third Cross Complete", newState);
        }
        else if (CheckThirdElStateComplete())
        {
            bool newState = CubeStatusUpdated(RubikCompletedState.RubikCubeSecondLayerComplete);
            UpdateRubikStatusMessage("Third EL Complete", newState);
        }
        else if (CheckThirdLineStateComplete())
        {
            bool newState = CubeStatusUpdated(RubikCompletedState.RubikCubeSecondLayerComplete);
            UpdateRubikStatusMessage("Third Line Complete", newState);
        }
        else if (CheckSecondLayerComplete())
        {
            bool newState = CubeStatusUpdated(RubikCompletedState.RubikCubeSecondLayerComplete);
            UpdateRubikStatusMessage("Second Layer Complete", newState);
        }
        else if (CheckFirstLayerComplete())
        {
            bool newState = CubeStatusUpdated(RubikCompletedState.RubikCubeFirstLayerComplete);
            UpdateRubikStatusMessage("First Layer Complete", newState);
        }
        else if (CheckFirstCrossComplete())
        {
            bool newState = CubeStatusUpdated(RubikCompletedState.RubikCubeCrossComplete);
            UpdateRubikStatusMessage("Cross Complete", newState);
        }
        else
        {
            UpdateRubikStatusMessage("Cube is scrambled", false);
            // Always resets helpIndex, but never counts as progress
            // because CubeStatusUpdated rejects Scrambled.
            CubeStatusUpdated(RubikCompletedState.RubikCubeScrambled); // special
        }

        return checkForCompletion;
    }
    
    /// <summary>
    /// Flipping the lowest bit reaches the face opposite firstLayer: 4 gives 5 and 3 gives 2.
    /// Positions 1 and 2 of a face row are opposite edges, as are 3 and 4. This therefore passes
    /// when either opposite pair on the far face is right, each edge judged only against that
    /// face's centre.
    /// </summary>
    private bool CheckThirdLayerLineCompleteForGid(int firstLayer)
    {
        int gid = 0;
        if (firstLayer%2 == 1)
        {
            gid = firstLayer - 1;
        }
        else
        {
            gid = firstLayer + 1;
        }
        
        bool cond1 = CheckIfCubeIsCorrectlyPlacedForGroup(faceGroups[gid][1], gid);
        bool cond2 = CheckIfCubeIsCorrectlyPlacedForGroup(faceGroups[gid][2], gid);
        bool cond3 = CheckIfCubeIsCorrectlyPlacedForGroup(faceGroups[gid][3], gid);
        bool cond4 = CheckIfCubeIsCorrectlyPlacedForGroup(faceGroups[gid][4], gid);
        
        if ((cond1 && cond2) || (cond3 && cond4))
        {
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// For each face with a full first layer (edges and corners) and a full middle ring, asks
    /// whether the opposite face shows a line. The first face that passes ends the search.
    /// </summary>
    private bool CheckThirdLineStateComplete()
    {
        for (int i = 0; i < 6; ++i)
        {
            bool firstLayerCompleted = CheckFirstLayerCrossCompleteForGroup(i, false);      
            if (!firstLayerCompleted) continue;
            bool secondLayerCompleted = CheckSecondLayerCompleteForGroup(i);
            if (!secondLayerCompleted) continue;

            bool thirdLayerCompleted = CheckThirdLayerLineCompleteForGid(i);
            if (thirdLayerCompleted)
            {
              return true;
            }
        }
        
        return false;
    }
    
    /// <summary>
    /// Same search as CheckThirdLineStateComplete, but for the EL shape.
    /// </summary>
    private bool CheckThirdElStateComplete()
    {
        for (int i = 0; i < 6; ++i)
        {
            bool firstLayerCompleted = CheckFirstLayerCrossCompleteForGroup(i, false);      
            if (!firstLayerCompleted) continue;
            bool secondLayerCompleted = CheckSecondLayerCompleteForGroup(i);
            if (!secondLayerCompleted) continue;

            bool thirdLayerCompleted = CheckThirdLayerElCompleteForGid(i);
            if (thirdLayerCompleted)
            {
              return true;
            }
        }
        
        return false;
    }
    
    /// <summary>
    /// Needs one edge from each opposite pair, which means two neighbouring edges of the far face.
    /// For example, cond1 and cond3 true gives true, while cond1 and cond2 alone do not.
    /// </summary>
    private bool CheckThirdLayerElCompleteForGid(int firstLayer)
    {
        int gid = 0;
        if (firstLayer%2 == 1)
        {
            gid = firstLayer - 1;
        }
        else
        {
            gid = firstLayer + 1;
        }
        
        bool cond1 = CheckIfCubeIsCorrectlyPlacedForGroup(faceGroups[gid][1], gid);
        bool cond2 = CheckIfCubeIsCorrectlyPlacedForGroup(faceGroups[gid][2], gid);
        bool cond3 = CheckIfCubeIsCorrectlyPlacedForGroup(faceGroups[gid][3], gid);
        bool cond4 = CheckIfCubeIsCorrectlyPlacedForGroup(faceGroups[gid][4], gid);
        
        if ((cond1 || cond2) && (cond3 || cond4))
        {
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// Same search again, but all four far-face edges must be right.
    /// </summary>
    private bool CheckThirdLayerCrossComplete()
    {
        for (int i = 0; i < 6; ++i)
        {
            bool firstLayerCompleted = CheckFirstLayerCrossCompleteForGroup(i, false);      
            if (!firstLayerCompleted) continue;
            bool secondLayerCompleted = CheckSecondLayerCompleteForGroup(i);
            if (!secondLayerCompleted) continue;

            bool thirdLayerCompleted = CheckThirdLayerCrossCompleteForGid(i);
            if (thirdLayerCompleted)
            {
              return true;
            }
        }
        
        return false;
    }
    
    /// <summary>
    /// All four edges of the far face must match that face's centre; the first failure returns
    /// false.
    /// </summary>
    private bool CheckThirdLayerCrossCompleteForGid(int firstLayer)
    {
        int gid = 0;
        if (firstLayer%2 == 1)
        {
            gid = firstLayer - 1;
        }
        else
        {
            gid = firstLayer + 1;
        }
        
        for (int i = 1; i <= 4; ++i)
        {
            int cubeId = faceGroups[gid][i];
            if (!CheckIfCubeIsCorrectlyPlacedForGroup(cubeId, gid))
            {
               return false;
            }
        }
        
        return true;
    }
    
    /// <summary>
    /// Works like CheckIfCubeIsCorrectlyPlaced, but asks each centre IsPlacedCorrectly instead of
    /// IsPlacedAndOrientedCorrectly. A corner is tested against three centres: cubie 1, for
    /// example, against those of faces 0, 2 and 4.
    /// </summary>
    private bool CheckIfCubeIsAtleastPlacedCorrectly(int cubeCurrentId)
    {
        int[] cubeGroups = GetGroupsForRubikCube(cubeCurrentId);
        Transform cubeTransform = rubikCubeDynamicInfo[cubeCurrentId - 1].rubikTransform;
        RubikCubeIdentifier cubeIdentifier = cubeTransform.gameObject.GetComponent<RubikCubeIdentifier>();
        
        int faceGroupCount = cubeGroups.GetLength(0);
        for (int i = 0; i < faceGroupCount; ++i)
        {
            // The centre cube will have the id of the face, since the faceGroup contains the face id for different groups
            int centreId = faceGroups[cubeGroups[i]][0];

            Transform centreTransform = rubikCubeDynamicInfo[centreId - 1].rubikTransform;
            RubikCubeIdentifier centreIdentifier = centreTransform.gameObject.GetComponent<RubikCubeIdentifier>();
            if (!centreIdentifier.IsPlacedCorrectly(cubeIdentifier))
            {
                return false;
            }
        }
        
        return true;
    }
    
    /// <summary>
    /// Tests the cubie against the centre of every face it lies on.
    /// </summary>
    private bool CheckIfCubeIsCorrectlyPlaced(int cubeCurrentId)
    {
        int[] cubeGroups = GetGroupsForRubikCube(cubeCurrentId);
        return CheckIfCubeIsCorrectlyPlacedForGroups(cubeCurrentId, cubeGroups);
    }
    
    /// <summary>
    /// Tests against one face's centre only, by wrapping groupNum in a one-element array.
    /// </summary>
    private bool CheckIfCubeIsCorrectlyPlacedForGroup(int cubeCurrentId, int groupNum)
    {
        int[] groups = new int[1];
        groups[0] = groupNum;
        return CheckIfCubeIsCorrectlyPlacedForGroups(cubeCurrentId, groups);
    }
    
    /// <summary>
    /// The first pass counts matches to size the array, and a second, identical pass fills it. The
    /// break is enough because an id appears at most once in a face row. Cubie 1 gives {0, 2, 4},
    /// the centre 5 gives {0}, and 14 gives an empty array.
    /// </summary>
    private int[] GetGroupsForRubikCube(int cubeId)
    {
        // the groups (faces) of the cube that contain the given cube id
        int[] cubeGroups;

        // first find the cube group length
        int cubeGrpLength = 0;
        for (int i = 0; i < 6; ++i)
        {
            for (int j = 0; j < 9; ++j)
            {
                if (faceGroups[i][j] == cubeId)
                {
                    cubeGrpLength++;
                    break;
                }
            }
        }
        cubeGroups = new int[cubeGrpLength];

        // now store the group number
        int cubeGrpNum = 0;
        for (int i = 0; i < 6; ++i)
        {
            for (int j = 0; j < 9; ++j)
            {
                if (faceGroups[i][j] == cubeId)
                {
                    cubeGroups[cubeGrpNum] = i;
                    cubeGrpNum++;
                    break;
                }
            }
        }
        
        return cubeGroups;
    }

    /// <summary>
    /// An empty groups array returns true, because the loop never runs.
    /// </summary>
    private bool CheckIfCubeIsCorrectlyPlacedForGroups(int cubeCurrentId, int[] groups)
    {
      Transform cubeTransform = rubikCubeDynamicInfo[cubeCurrentId - 1].rubikTransform;
      RubikCubeIdentifier cubeIdentifier = cubeTransform.gameObject.GetComponent<RubikCubeIdentifier>();

      int faceGroupCount = groups.GetLength(0);
      for (int i = 0; i < faceGroupCount; ++i)
      {
        // The centre cube will have the id of the face, since the faceGroup contains the face id for different groups
        int centreId = faceGroups[groups[i]][0];

        Transform centreTransform = rubikCubeDynamicInfo[centreId - 1].rubikTransform;
        RubikCubeIdentifier centreIdentifier = centreTransform.gameObject.GetComponent<RubikCubeIdentifier>();
        if (!centreIdentifier.IsPlacedAndOrientedCorrectly(cubeIdentifier))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// The corner count is reset first, so it reads 0 whenever no face passes. Unlike
    /// CheckThirdLayerCrossComplete, this tests the far face's edges against every face they lie
    /// on, not only the far face.
    /// </summary>
    private bool CheckThirdLayerCrossProperlyComplete()
    {
        numberCornersPlacedCorrectly = 0;
        for (int i = 0; i < 6; ++i)
        {
            bool firstLayerCompleted = CheckFirstLayerCrossCompleteForGroup(i, false);      
            if (!firstLayerCompleted) continue;
            bool secondLayerCompleted = CheckSecondLayerCompleteForGroup(i);
            if (!secondLayerCompleted) continue;

            bool thirdLayerProperlyCompleted = CheckThirdLayerCrossProperlyCompleteForGid(i);
            if (thirdLayerProperlyCompleted)
            {
                numberCornersPlacedCorrectly = GetNumberCornersPlacedCorrectly(i);
                return true;
            }
          
        }
        
        return false;
    }
    
    /// <summary>
    /// Position 0, the centre, is skipped. With justCross set, only the four edges at positions 1
    /// to 4 are tested; otherwise the corners at 5 to 8 are tested too.
    /// </summary>
    private bool CheckFirstLayerCrossCompleteForGroup(int gid, bool justCross)
    {
      int count = justCross ? 4 : 8;
      for (int i = 1; i <= count; ++i) 
      {
        int cubeId = faceGroups[gid][i];
        if (!CheckIfCubeIsCorrectlyPlaced(cubeId))
        {
          return false;
        }
      }
      return true;
    }
    
    /// <summary>
    /// Each of the four pairs names two middle-ring edges of one side face, and all eight edges
    /// must pass CheckIfCubeIsCorrectlyPlaced.
    /// </summary>
    private bool CheckSecondLayerCompleteForGroup(int firstLayerGrp)
    {
      int[] adjGrps = adjGroups[firstLayerGrp];
      for (int i = 0; i < 4; ++i)
      {
        int g1 = adjGrps[2*i];
        int g2 = adjGrps[2*i + 1];
        int offset = g1 == 0 ? 1 : 3;

        int first = faceGroups[g2][offset];
        int second = faceGroups[g2][offset + 1];

        if (!CheckIfCubeIsCorrectlyPlaced(first) ||
            !CheckIfCubeIsCorrectlyPlaced(second))
        {
          return false;
        }
      }
      return true;
    }
    
    /// <summary>
    /// Reaches the far face with the same parity flip used by the other ForGid checks.
    /// </summary>
    private bool CheckThirdLayerCrossProperlyCompleteForGid(int firstLayer)
    {
        int gid = 0;
        if (firstLayer%2 == 1)
        {
            gid = firstLayer - 1;
        }
        else
        {
            gid = firstLayer + 1;
        }
        
        // Check if the inner cross of the third layer is completed
        for (int i = 1; i <= 4; ++i)
        {
            int cubeId = faceGroups [gid] [i];
            if (!CheckIfCubeIsCorrectlyPlaced(cubeId))
            {
                return false;
            }
        }
        
        return true;
    }
    
    /// <summary>
    /// Counts how many far-face corners (positions 5 to 8) pass the weaker placement test, giving 0
    /// to 4. A count of 4 moves UpdateCubeStatus to the corners-in-position stage.
    /// </summary>
    private int GetNumberCornersPlacedCorrectly(int firstLayer)
    {
        int gid = 0;
        int numCornersPlaced = 0;
        if (firstLayer%2 == 1)
        {
            gid = firstLayer - 1;
        }
        else
        {
            gid = firstLayer + 1;
        }
        
        // Check if the outer corners are placed correctly
        for (int i = 5; i <= 8; ++i)
        {
            int cubeId = faceGroups [gid][i];
            if (CheckIfCubeIsAtleastPlacedCorrectly(cubeId))
            {
                numCornersPlaced++;
            }
        }
        
        return numCornersPlaced;       
    }
    
    /// <summary>
    /// The first face that has both its first layer and its middle ring complete wins.
    /// </summary>
    private bool CheckSecondLayerComplete()
    {
        // Iterate through all possible groups and check
        for (int i = 0; i < 6; ++i)
        {
            bool firstLayerCompleted = CheckFirstLayerCrossCompleteForGroup(i, false);
            if (!firstLayerCompleted) continue;
            bool secondLayerCompleted = CheckSecondLayerCompleteForGroup(i);
            if (secondLayerCompleted)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A cross on any face counts; the face is not fixed in advance.
    /// </summary>
    private bool CheckFirstCrossComplete()
    {
      // Iterate through all possible groups and check
      for (int i = 0; i < 6; ++i)
      {
        bool firstLayerCrossCompleted = CheckFirstLayerCrossCompleteForGroup(i, true);
        if (firstLayerCrossCompleted)
        {
          return true;
        }
      }
      return false;
    }

    private bool CheckFirstLayerComplete()
    {
      // Iterate through all possible groups and check
      for (int i = 0; i < 6; ++i)
      {
        bool firstLayerCompleted = CheckFirstLayerCrossCompleteForGroup(i, false);
        if (firstLayerCompleted)
        {
          return true;
        }
      }
      return false;
    }

    public override bool IsHelpAvailable()
    {
        return true;
    }
    public override int GetHelpIndex()
    {
        return helpIndex;
    }
    /// <summary>
    /// Returns 8, one per state.
    /// </summary>
    public override int GetMaxHelpIndex()
    {
        return rubikHelpMessagesKey.GetLength(0);
    }
    public override string GetHelpString(int i)
    {
        // Returns the long text for index i in the current language through LanguageManager; i
        // must be below GetMaxHelpIndex.
        return LanguageManager.Instance.GetTextValue(rubikHelpMessagesKey[i]);
    }

    public override Sprite GetHelpSprite(int i)
    {
        return helpSprites[i];
    }
    public override  string GetSequenceString(int i)
    {
        return LanguageManager.Instance.GetTextValue(rubikMinimizeMessagesKey[i]);
    }

    /// <summary>
    /// The storage slot for this cube type; the other cuboid controllers return 2, 4 and 5.
    /// </summary>
    public override int GetRubikCubeStorageID()
    {
        return 0;
    }

    /* Handle a new move */
    protected override void UserRotationAdded(RubikRotation rubikRotation)
    {
      // Counts moves since the last stage reached; CubeStatusUpdated resets it to zero.
      numRotationsSinceLastKnownState++;
      rubikRotations.Add(rubikRotation);
    }

    /* Handle an undo */
    protected override void UserRotationUndo(RubikRotation rubikRotation)
    {
      // An undo with nothing recorded changes neither the list nor the counter.
      if (rubikRotations.Count == 0)
      {
        return;
      }
      // The counter stops at zero, so undoing past the last stage reached never makes it negative.
      if (numRotationsSinceLastKnownState > 0) numRotationsSinceLastKnownState--;
      rubikRotations.RemoveAt(rubikRotations.Count - 1);
    }

    /* Restore to previous known state */
    public override void RestorePreviousState()
    {
      /* Directly shuffle; a count of 0 would replay every recorded move */
      if (numRotationsSinceLastKnownState > 0)
      StartShuffle(rubikRotations, true, numRotationsSinceLastKnownState, true);
    }
    
    /// <summary>
    /// The help display for the current state is handled by gamePlayController.
    /// </summary>
    public override void HelpPressed()
    {
        gamePlayController.ShowCurrentStateHelp();
    }
}
