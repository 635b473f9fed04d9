using UnityEngine;

/// <summary>
/// Controller for the size-6 cube, reporting dimension 6 and storage ID 5.
/// </summary>
public class RubikCube6DController : RubikCuboidBaseController
{
    protected override void InitializeRotationGroups()
    {
    }
    /// <summary>
    /// Maps an offset to pane 0-4 at half-unit boundaries; 2.5 or more returns -1.
    /// </summary>
    protected override int PaneNumberFromOffset(float paneOffset)
    {

        int paneNumber = -1;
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

    /// <summary>
    /// Snaps a position to a whole value in -2..2, clamping anything beyond.
    /// </summary>
    protected override float CorrectedPositionValue(float position)
    {
        float corrected = 0f;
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
        return 6;
    }

   

    protected override float GetBounds()
    {
        return 2.505f;
    }

    public override bool IsHelpAvailable () {
		return false;
	}

	public override int GetRubikCubeStorageID() {
		return 5;
	}

}
