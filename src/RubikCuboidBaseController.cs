/*
 * Shared turn logic for cube-shaped puzzles. A group number maps to an axis by dividing by the X
 * dimension, and a turn rotates the group's rubikCubeDynamicInfo entries in four-way rings from
 * the outside in. It then rotates every sticker of those cubies once per 90 degree step.
 */
using System.Collections.Generic; using System.Linq;
using UnityEngine;

public abstract class RubikCuboidBaseController : RubikControllerBase {
	// Axis indices of the rotation groups: Y layers first, then X, then Z.
	protected const int Y_AXIS = 0;
	protected const int X_AXIS = 1;
	protected const int Z_AXIS = 2;

	/// <summary>
	/// For example, with an X dimension of 3, grpNum 4 gives index 1 and the right axis; when there
	/// are not three planes, it shifts to 2 and uses the forward axis.
	/// </summary>
	protected override Vector3 GetRotationAxisForGroup(int grpNum) {
		int axisIndex = grpNum / GetDimensionX();
		int numPlanes = GetNumPlanesOfRotation();
		if (numPlanes != 3) axisIndex += 1; // no left axis
		Vector3 rotAx = parentTransform.forward;
		if (axisIndex == Y_AXIS)
			rotAx = parentTransform.up;
		else if (axisIndex == X_AXIS)
			rotAx = parentTransform.right;
		else
			rotAx = parentTransform.forward;
		return(rotAx);
	}	

	protected override int GetRotationAxisIndexForGroup(int grpNum) {
		int axisIndex = grpNum / GetDimensionX();
		int numPlanes = GetNumPlanesOfRotation();
		if (numPlanes != 3) axisIndex += 1; // no left axis

		return(axisIndex);
	}

	/// <summary>
	/// Truncates, so 180 gives 2 and 100 gives 1.
	/// </summary>
	protected override int GetNumRotationsInRotation(float rotationAngle) {
		return((int)(rotationAngle/90));
	}

	protected override int GetNumRotationsInEachPlane() { return(GetDimensionX()); }
	/// <summary>
	/// For dim 3, the outer ring is 8 entries with step 2, so positions (i, i+2, i+4, i+6) for i 0
	/// and 1 cycle. dim then drops to 1, so the ninth entry stays put. For dim 4, a 12-entry ring
	/// is followed by a 4-entry ring starting at 12.
	/// </summary>
	protected override void UpdateInfoOnRotation(int grpNum, bool ccw) {
		int[] rGrp = rotationGroups[grpNum];
		int rGrpLen = rGrp.GetLength(0);
		int dim = GetDimension();

		for (int ringLength = dim * 4 - 4, ringStart = 0; 
			ringStart+ringLength <= rGrpLen && dim > 1;
			ringStart += ringLength, dim -= 2, ringLength = dim*4 - 4) {
			for (int i = 0; i < dim-1; ++i) {
				int stepSize = dim - 1;
				RubikCubeDynamicInfo c0 = rubikCubeDynamicInfo[rGrp[ringStart+i]]; 
				RubikCubeDynamicInfo c1 = rubikCubeDynamicInfo[rGrp[ringStart+i+stepSize]];
				RubikCubeDynamicInfo c2 = rubikCubeDynamicInfo[rGrp[ringStart+i+2*stepSize]];
				RubikCubeDynamicInfo c3 = rubikCubeDynamicInfo[rGrp[ringStart+i+3*stepSize]];

				if (ccw) {
					rubikCubeDynamicInfo[rGrp[ringStart+i]] = c1;
					rubikCubeDynamicInfo[rGrp[ringStart+i+stepSize]] = c2;
					rubikCubeDynamicInfo[rGrp[ringStart+i+2*stepSize]] = c3;
					rubikCubeDynamicInfo[rGrp[ringStart+i+3*stepSize]] = c0;
				}
				else {
					rubikCubeDynamicInfo[rGrp[ringStart+i]] = c3;
					rubikCubeDynamicInfo[rGrp[ringStart+i+stepSize]] = c0;
					rubikCubeDynamicInfo[rGrp[ringStart+i+2*stepSize]] = c1;
					rubikCubeDynamicInfo[rGrp[ringStart+i+3*stepSize]] = c2;
				}
			}
		}

	}
	
	/// <summary>
	/// Axis values other than Y, X and Z leave the stickers unchanged.
	/// </summary>
	protected override void UpdateCubeDetailsAfterRotation(int grpNum, int numRots, int grpLen, int axis, bool ccw) {
		int[] rGrp = rotationGroups[grpNum];

		for (int r = 0; r < numRots; ++r) {
			for (int i = 0; i < grpLen; ++i) {
				RubikCubeIdentifier identifier = rubikCubeDynamicInfo[rGrp[i]].rubikIdentifier;
				if (ccw)
				{
					if (axis == Y_AXIS) identifier.RotateYCCW();
					else if (axis == X_AXIS) identifier.RotateXCCW();
					else if (axis == Z_AXIS) identifier.RotateZCCW();
				}
				else {
					if (axis == Y_AXIS) identifier.RotateYCW();
					else if (axis == X_AXIS) identifier.RotateXCW();
					else if (axis == Z_AXIS) identifier.RotateZCW();
				}
			}
		}
	}

}
