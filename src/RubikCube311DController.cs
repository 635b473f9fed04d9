using UnityEngine;

public class RubikCube311DController : RubikCuboidBaseController 
{
	/// <summary>
	/// Store a map of the rotation groups i.e. the set of (face) ids that form a coordinate plane indexed 
	/// by the bottom left face id of the set
	/// </summary>
    protected override void InitializeRotationGroups()
    {
        // Groups 0-2 turn about one axis and 3-5 about another, so GetRotationGroup(axis, pane)
        // can index them as (axis - 1) * 3 + pane.
        rotationGroups = new int[][] {
                                        new int[] {4, 1, 7}, // x-axis, y-yellow
                                        new int[] {5, 0, 6}, // x-axis, y-green
                                        new int[] {3, 2, 8}, // x-axis, y-white                                        
                                        new int[] {7, 6, 8}, // z-axis, y-blue
                                        new int[] {2, 0, 1}, // z-axis, y-orange                                        
                                        new int[] {3, 5, 4}, // y-axis, z-red
                                    };
    }
	
	
    protected override int PaneNumberFromOffset(float paneOffset)
    {
        // Note: we have 3 panes on each axis but 2 of those are really on the same pane
        int paneNumber = -1;
        // Offsets above 0.5 go to pane 2, (-0.5, 0.5] to pane 1 and (-1.5, -0.5] to pane 0;
        // anything at or below -1.5 stays -1.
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
    
    protected override int[] GetRotationGroup(int grpNum)
    {
        return rotationGroups[grpNum];
    }
    
    /// <summary>
    /// Snaps a coordinate to the nearest of -1, 0 or 1, with the cut points at -0.5 and 0.5, e.g.
    /// 0.7 becomes 1.
    /// </summary>
    protected override float CorrectedPositionValue(float pos)
    {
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

    /// <summary>
    /// The 3x1x3 shape has no single dimension, so callers must use the per-axis getters; this
    /// returns -1 as a marker.
    /// </summary>
    public override int GetDimension()
    {
        Debug.Log("Error: GetDimension called in 511D controller");
        return -1;
    }

    public override int GetDimensionX()
    {
        return 3;
    }

    public override int GetDimensionY()
    {
        return 1;
    }

    public override int GetDimensionZ()
    {
        return 3;
    }

    /// <summary>
    /// As with GetDimension, the bounds differ per axis, so this returns -1 and the per-axis
    /// getters below hold the real values.
    /// </summary>
    protected override float GetBounds()
    {
        Debug.Log("Error: GetBounds called in 511D controller");
        return -1.0f;
    }

    public override float GetBoundsX()
    {
        // Half of the 3-wide extent on this axis.
        return 1.5f;
    }

    public override float GetBoundsY()
    {
        // The single layer on Y is one unit thick, so its half-extent is 0.5.
        return 0.5f;
    }

    public override float GetBoundsZ()
    {
        return 1.5f;
    }
    
    public override bool IsHelpAvailable()
    {
        return false;
    }

    public override int GetRubikCubeStorageID()
    {
        return 4;
    }
    
    protected override bool CheckForCompletion()
    {
        return CheckForSliceCompletion();
    }
    
    /// <summary>
    /// Axis 0 has no rotation groups on this shape, so -1 tells the caller there is nothing to
    /// turn.
    /// </summary>
    protected override int GetRotationGroup(int axis, int paneNumber)
    {
        if (axis == Y_AXIS)
        {
            return -1;
        }
        // There are three nunber of rotation groups on each axis since we have three planes and only 2 macro axis
        int axisRotationIndex = axis - 1; 
        
        // For example, axis 2 and pane 1 give (2 - 1) * 3 + 1 = 4.
        return axisRotationIndex*GetDimensionX() + paneNumber;
    }
    
    protected override float MinimumRotationAngle()
    {
        // Requiring 180 degrees means a turn only ever flips a layer over and never stops at a
        // quarter turn.
        return 180.0f; // So that there is only one rotation by 90 deg
    }
    
    protected override void UpdateInfoOnRotation(int grpNum, bool ccw)
    {
        // Only update at the end of the rotation
        // We are going to move the faces with first index
        // So doing a simple swap of (0, 1, or 2) coordinate with (2, 1, or 0) coordinate is sufficent 
        
        int[] faces = rotationGroups[grpNum];
        // Swapping the first and last entries mirrors the row, which is what a 180 degree flip
        // does; the middle piece keeps its slot.
        int length = faces.GetLength(0);
        
        RubikCubeDynamicInfo tempDynamicInfo = rubikCubeDynamicInfo[faces[0]];
        rubikCubeDynamicInfo[faces[0]] = rubikCubeDynamicInfo[faces[length - 1]];
        rubikCubeDynamicInfo[faces[length - 1]] = tempDynamicInfo;
    }
    
    protected override int GetNumPlanesOfRotation()
    {        
        return 2;
    }
}
