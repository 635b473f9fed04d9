/*
 * Describes a cuboid with five cubies per edge to the shared base controller. It supplies a fixed
 * table of fifteen rotation groups of cubie numbers, converts offsets to slice indices, snaps
 * positions to the whole-unit grid -2..2, and sets the dimension, bounds, help flag and storage
 * slot 3. Offsets and positions split at the same half-unit marks, so both agree on which slice a
 * coordinate belongs to.
 */
using UnityEngine;

public class RubikCube5DController : RubikCuboidBaseController
{
    protected override void InitializeRotationGroups()
    {
        // Each row lists the cubie numbers of one group and is looked up by index in
        // GetRotationGroup; rows hold either 25 or 16 numbers.
        rotationGroups = new int[][]{
        new int[] {112, 106, 104, 115, 116, 111, 113, 107, 120, 102, 101, 110, 109, 124, 100, 119, 121, 118, 123, 105, 117, 122, 108, 103, 114},
        new int[] {65, 55, 54, 64, 74, 70, 71, 72, 73, 63, 53, 56, 66, 67, 68, 69},
        new int[] {14, 24, 20, 21, 22, 23, 13, 3, 6, 16, 17, 18, 19, 15, 5, 4},
        new int[] {45, 35, 25, 29, 28, 27, 26, 36, 46, 43, 33, 32, 31, 30, 34, 44},
        new int[] {95, 85, 75, 79, 78, 77, 76, 86, 96, 93, 83, 82, 81, 80, 84, 94, 90, 99, 89, 88, 87, 97, 92, 91, 98},
        new int[] {84, 94, 95, 85, 75, 25, 24, 74, 116, 115, 104, 106, 112, 65, 15, 34, 44, 45, 35, 14, 64, 54, 55, 5, 4},
        new int[] {80, 90, 99, 89, 79, 29, 20, 70, 111, 118, 121, 103, 119, 69, 19, 30},
        new int[] {81, 91, 98, 88, 78, 28, 21, 71, 113, 123, 114, 108, 100, 68, 18, 31},
        new int[] {82, 92, 97, 87, 77, 27, 22, 72, 107, 105, 117, 122, 124, 67, 17, 32},
        new int[] {83, 93, 96, 86, 76, 26, 23, 73, 120, 102, 101, 110, 109, 66, 16, 33, 43, 46, 36, 13, 63, 53, 56, 6, 3},
        new int[] {75, 79, 78, 77, 76, 26, 23, 73, 120, 107, 113, 111, 116, 74, 24, 25, 29, 28, 27, 22, 72, 71, 70, 20, 21},
        new int[] {85, 89, 88, 87, 86, 36, 13, 63, 102, 105, 123, 118, 115, 64, 14, 35},
        new int[] {95, 99, 98, 97, 96, 46, 3, 53, 101, 117, 114, 121, 104, 54, 4, 45},
        new int[] {94, 90, 91, 92, 93, 43, 6, 56, 110, 122, 108, 103, 106, 55, 5, 44},
        new int[] {84, 80, 81, 82, 83, 33, 16, 66, 109, 124, 100, 119, 112, 65, 15, 34, 30, 31, 32, 17, 67, 68, 69, 19, 18}
		};

    }
    protected override int PaneNumberFromOffset(float paneOffset)
    {
        int paneNumber = -1;
        // The thresholds are half-unit marks, so an offset maps to its nearest integer plus two:
        // 0.3 gives 2 and -1.7 gives 0. An offset of 2.5 or more matches no branch and returns -1.
        if (paneOffset < -1.5f)
        {
            paneNumber = 0;
        }
        else if (paneOffset < -0.5f)
        {
            paneNumber = 1;
        }
        else if (paneOffset < 0.5f)
        {
            paneNumber = 2;
        }
        else if (paneOffset < 1.5)
        {
            paneNumber = 3;
        }
        else if (paneOffset < 2.5f)
        {
            paneNumber = 4;
        }

        return paneNumber;
    }
    protected override int[] GetRotationGroup(int grpNum)
    {
        return rotationGroups[grpNum];
    }
    protected override float CorrectedPositionValue(float position)
    {
        float corrected = 0f;
        // Rounds to the nearest whole unit and clamps anything past the outer thresholds: 0.7
        // becomes 1 and 3.4 becomes 2. Because the comparisons are strict, -1.5 becomes -1.
        if (position < -1.5)
        {
            corrected = -2f;
        }
        else if (position < -0.5)
        {
            corrected = -1f;
        }
        else if (position < 0.5)
        {
            corrected = 0f;
        }
        else if (position < 1.5)
        {
            corrected = 1f;
        }
        else
        {
            corrected = 2f;
        }

        return corrected;
    }

    public override int GetDimension()
    {
        return 5;
    }

    protected override float GetBounds()
    {
        // A little over 2.5, which is half of the five-unit width.
        return 2.505f;
    }

    public override bool IsHelpAvailable () {
		return false;
	}


	public override int GetRubikCubeStorageID() {
		return 3;
	}

}
