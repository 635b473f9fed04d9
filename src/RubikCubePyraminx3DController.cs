/*
 * Pyraminx puzzle controller built on RubikControllerBase. It has twelve rotation groups, three
 * per corner axis, and each group lists indices into rubikCubeDynamicInfo. A turn reorders those
 * entries in rings of three and rotates each cubie's stickers about the matching axis. Completion
 * means every sticker on each of the four faces shares one color.
 */
using System.Collections.Generic; using System.Linq;
using UnityEngine;

public class RubikCubePyraminx3DController : RubikControllerBase {
	public Transform[] pyraminxCorners;
	public Transform pyraminxCenter;

	/// <summary>
	/// For each axis, the groups are, in order, the single tip cubie, a 6-cubie ring and a 15-cubie
	/// ring; group grpNum belongs to axis grpNum / 3. The fourth tip is new int[1], which holds
	/// index 0.
	/// </summary>
	protected override void InitializeRotationGroups() {
		rotationGroups = 
			new int[][] {
			new int[] {1}, new int[] {5, 12, 9, 21, 7, 15},
			new int[] {3, 17, 6, 13, 0, 10, 4, 11, 2, 19, 8, 20, 14, 18, 16},
			new int[] {2}, new int[] {4, 18, 8, 19, 9, 11},
			new int[] {1, 12, 5, 10, 0, 14, 6, 16, 3, 20, 7, 21, 15, 13, 17},
			new int[] {3}, new int[] {20, 8, 16, 6, 17, 7},
			new int[] {21, 9, 19, 2, 18, 4, 14, 0, 13, 5, 15, 1, 10, 12, 11},
			new int[1], new int[] {10, 5, 13, 6, 14, 4},
			new int[] {16, 8, 18, 2, 11, 9, 12, 1, 15, 7, 17, 3, 21, 20, 19}
			};
	}	

	/// <summary>
	/// Negative offsets map to pane 0 and positive ones to pane 1; an offset of exactly zero gives
	/// -1.
	/// </summary>
	protected override int PaneNumberFromOffset(float paneOffset) {
		int result = -1;
		if (paneOffset < 0)
			result = 0;
		else if (paneOffset > 0)
			result = 1;
		return(result);
	}

	protected override int[] GetRotationGroup(int grpNum) {
		return(rotationGroups[grpNum]);
	}

	/// <summary>
	/// Snaps any position to ±0.5, and zero goes to +0.5.
	/// </summary>
	protected override float CorrectedPositionValue(float position) {
		Debug.Log("Getting corrected position value");
		float correctedPositionValue = 0f;
		
		if (position < 0)
			correctedPositionValue = -0.5f;
		else
			correctedPositionValue = 0.5f;
			
		return(correctedPositionValue);
	}	

	public override bool IsHelpAvailable() { return(false); }
	public override int GetDimension() { 
		return(0); 
	} // No Dim for pyraminx
	protected override int GetNumDummyCubes() { return(22); } // center + outer
	protected override float GetBounds() { return(1.05f); } // This is approx here!
	public override int GetRubikCubeStorageID() { return(9); }
	/// <summary>
	/// The axis runs from the center to the corner picked by grpNum / 3, in world space; for
	/// example, grpNum 7 uses corner 2. pyraminxCorners therefore needs at least four entries.
	/// </summary>
	protected override Vector3 GetRotationAxisForGroup(int grpNum) {
		int axCornerNum = grpNum / GetNumRotationsInEachPlane();
		return(pyraminxCorners[axCornerNum].position - pyraminxCenter.position);
	}	

	protected override int GetRotationAxisIndexForGroup(int grpNum) { 
		return(grpNum / GetNumRotationsInEachPlane());
	}

	/// <summary>
	/// An Invalid col marks the first sticker seen for a face, and its color is recorded. After
	/// that, a different color returns false and leaves c at the recorded color.
	/// </summary>
	bool CheckRubikCubeDetail(RubikCubeOrientations o, out RubikCubeColors c,
				RubikCubeDetails detail, RubikCubeColors col) {
		if (col == RubikCubeColors.RubikInvalid)
			c = detail.color;
		else {
			if (col != detail.color) {
				c = col;
				return(false);
			}
			else
				c = detail.color;
		}
		return(true);
	}
	/// <summary>
	/// Every sticker facing Left must share one color, and the same holds for Right, Front (tracked
	/// in backCol) and Bottom; any other orientation fails at once. For example, if the first Left
	/// sticker is Red, a later Blue Left sticker returns false.
	/// </summary>
	protected override bool CheckForCompletion() {
		int numRubikCubies = rubikCubeDynamicInfo.GetLength(0);
		RubikCubeColors leftCol = RubikCubeColors.RubikInvalid, 
						rightCol = RubikCubeColors.RubikInvalid, 
						backCol = RubikCubeColors.RubikInvalid,
						bottomCol = RubikCubeColors.RubikInvalid;
				
		for (int i = 0; i < numRubikCubies; ++i) {
			RubikCubeDetails[] cubeDetails = rubikCubeDynamicInfo[i].rubikIdentifier.rubikDetails;
			int numDetails = cubeDetails.GetLength(0);
			for (int j = 0; j < numDetails; ++j) {
				RubikCubeDetails curDetails = cubeDetails[j];
				if (curDetails.orientation == RubikCubeOrientations.RubikLeft) {
					if (!CheckRubikCubeDetail(curDetails.orientation, out leftCol,
					curDetails, leftCol))
						return(false); // early termination
				}
				else if (curDetails.orientation == RubikCubeOrientations.RubikRight) {
					if (!CheckRubikCubeDetail(curDetails.orientation, out rightCol,
					curDetails, rightCol))
						return(false); // early termination
				}
				else if (curDetails.orientation == RubikCubeOrientations.RubikFront) {
					if (!CheckRubikCubeDetail(curDetails.orientation, out backCol,
					curDetails, backCol))
						return(false); // early termination
				}
				else if (curDetails.orientation == RubikCubeOrientations.RubikBottom) {
					if (!CheckRubikCubeDetail(curDetails.orientation, out bottomCol,
					curDetails, bottomCol))
						return(false); // early termination
				}
				else {
					Debug.Log("Unknown orientation: " + curDetails.orientation);
					return(false);
				}
			}
		}
		return(true);
	}

	protected override float MinimumRotationAngle() { return(120f); }
	/// <summary>
	/// Truncates, so 240 gives 2 and 200 gives 1.
	/// </summary>
	protected override int GetNumRotationsInRotation(float rotationAngle) {
		return((int)(rotationAngle/120));
	}
	protected override int GetNumPlanesOfRotation() { return(4); }
	protected override int GetNumRotationsInEachPlane() { return(3); }
	/// <summary>
	/// Rotates the group's entries in rubikCubeDynamicInfo in three-way rings. For a 6-entry group,
	/// dim 3 gives one ring of 6 with step 2, so positions (0,2,4) and (1,3,5) rotate. For 15
	/// entries, dim 5 gives a ring of 12 with step 4 over (i, i+4, i+8) for i 0 to 3. Then dim 2
	/// gives ring 12 to 14, and dim -1 ends the loop. A tip group of 1 turns in place and needs no
	/// swap.
	/// </summary>
	protected override void UpdateInfoOnRotation(int grpNum, bool ccw) {
		int[] rGrp = rotationGroups[grpNum];
		int rGrpLen = rGrp.GetLength(0);
		int dim = 3;
		if (rGrpLen == 1) return;
		if (rGrpLen == 6)
			dim = 3;
		else if (rGrpLen == 15)
			dim = 5;
		else {
			Debug.Log("Unknown sub group dim");
			return;
		}

		for (int ringLength = dim * 3 - 3, ringStart = 0; 
			dim > 0 && ringStart+ringLength <= rGrpLen && dim > 1;
			ringStart = ringLength, dim -= 3, ringLength = dim*3 - 3) {
			for (int i = 0; i < dim-1; ++i) {
				int stepSize = dim-1;
				RubikCubeDynamicInfo c0 = rubikCubeDynamicInfo[rGrp[ringStart+i]]; 
				RubikCubeDynamicInfo c1 = rubikCubeDynamicInfo[rGrp[ringStart+i+stepSize]];
				RubikCubeDynamicInfo c2 = rubikCubeDynamicInfo[rGrp[ringStart+i+2*stepSize]];
				
				// Counterclockwise, each slot takes the cubie from the slot one step after it;
				// clockwise takes the one before.
				if (ccw) {
					rubikCubeDynamicInfo[rGrp[ringStart+i]] = c1;
					rubikCubeDynamicInfo[rGrp[ringStart+i+stepSize]] = c2;
					rubikCubeDynamicInfo[rGrp[ringStart+i+2*stepSize]] = c0;
				}
				else {
					rubikCubeDynamicInfo[rGrp[ringStart+i]] = c2;
					rubikCubeDynamicInfo[rGrp[ringStart+i+stepSize]] = c0;
					rubikCubeDynamicInfo[rGrp[ringStart+i+2*stepSize]] = c1;
				}
			}
		}
	}
	protected override bool IsPyraminxCube() { return(true); }
	/// <summary>
	/// Turns the stickers of the first grpLen cubies in the group once per 120 degree step. Axis 0
	/// uses the bottom turn, 1 the left, 2 the right and 3 the front; other axis values change
	/// nothing.
	/// </summary>
	protected override void UpdateCubeDetailsAfterRotation(int grpNum, int numRots, int grpLen, int axis, bool ccw) {
		int[] rGrp = rotationGroups[grpNum];

		for (int r = 0; r < numRots; ++r) {
			for (int i = 0; i < grpLen; ++i) {
				RubikCubeIdentifier identifier = rubikCubeDynamicInfo[rGrp[i]].rubikIdentifier;
				if (ccw)
				{
					if (axis == 0) identifier.PyraminxRotateBottomAxisCCW();
					else if (axis == 1) identifier.PyraminxRotateLeftAxisCCW();
					else if (axis == 2) identifier.PyraminxRotateRightAxisCCW();
					else if (axis == 3) identifier.PyraminxRotateFrontAxisCCW();
				}
				else {
					if (axis == 0) identifier.PyraminxRotateBottomAxisCW();
					else if (axis == 1) identifier.PyraminxRotateLeftAxisCW();
					else if (axis == 2) identifier.PyraminxRotateRightAxisCW();
					else if (axis == 3) identifier.PyraminxRotateFrontAxisCW();
				}
			}
		}
	}
}
