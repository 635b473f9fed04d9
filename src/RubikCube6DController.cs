/*
 * Describes a cuboid with six cubies per edge to the shared base controller, reporting dimension
 * 6, storage slot 5 and no help. With an even count, slice boundaries fall on whole units and
 * cubie centres on half units, so pane lookup and position snapping both split at the integers
 * -2..2.
 */
using UnityEngine;

public class RubikCube6DController : RubikCuboidBaseController
{
    protected override void InitializeRotationGroups()
    {
    }
    /// <summary>
    /// Maps an offset to pane 0-5 at whole-unit boundaries; 3 or more returns -1.
    /// </summary>
    protected override int PaneNumberFromOffset(float paneOffset)
    {

        int paneNumber = -1;
        // Example: -0.4 is not below -1.0 but is below 0.0, giving pane 2, and 2.9 gives pane 5.
        if (paneOffset < -2.0f)
        {
            paneNumber = 0;
        }
        else if (paneOffset < -1.0f)
        {
            paneNumber = 1;
        }
        else if (paneOffset < 0.0f)
        {
            paneNumber = 2;
        }
        else if (paneOffset < 1.0f)
        {
            paneNumber = 3;
        }
        else if (paneOffset < 2.0f)
        {
            paneNumber = 4;
        }
        else if (paneOffset < 3.0f)
        {
            paneNumber = 5;
        }

        return paneNumber;
    }
    protected override int[] GetRotationGroup(int grpNum)
    {
        return rotationGroups[grpNum];
    }

    /// <summary>
    /// Snaps a position to a half-unit centre in -2.5..2.5, clamping anything beyond.
    /// </summary>
    protected override float CorrectedPositionValue(float position)
    {
        float corrected = 0f;
        // Comparisons are strict, so a value exactly on a boundary goes to the higher centre: 1.0
        // becomes 1.5 and -2.0 becomes -1.5.
        if (position < -2.0)
        {
            corrected = -2.5f;
        }
        else if (position < -1.0)
        {
            corrected = -1.5f;
        }
        else if (position < 0.0)
        {
            corrected = -0.5f;
        }
        else if (position < 1.0)
        {
            corrected = 0.5f;
        }
        else if (position < 2.0)
        {
            corrected = 1.5f;
        }
        else
        {
            corrected = 2.5f;
        }

        return corrected;
    }

    public override int GetDimension()
    {
        return 6;
    }

   

    protected override float GetBounds()
    {
        // Half the six-unit width.
        return 3.0f;
    }

    public override bool IsHelpAvailable () {
		return false;
	}

	public override int GetRubikCubeStorageID() {
		return 5;
	}

}
