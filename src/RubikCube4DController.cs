using UnityEngine;

public class RubikCube4DController : RubikCuboidBaseController
{    
    /// <summary>
	/// Store a map of the rotation groups i.e. the set of (face) ids that form a coordinate plane indexed 
	/// by the bottom left face id of the set
	/// </summary>
    protected override void InitializeRotationGroups()
    {
        // The builder's groups are used when the component exists; otherwise this hard-coded table
        // is the fallback.
        RubikCubeBuilder  rubikCuboidBuilder = GetComponent<RubikCubeBuilder>();
        if (rubikCuboidBuilder == null)
        {
            rotationGroups = new int[][] {
                              // z-axis rotation
                              new int[] {42, 37, 34, 45, 47, 46, 44, 35, 36, 43, 41, 40, 38, 39, 32, 33},
                              new int[] {21, 26, 29, 18, 16, 17, 19, 28, 27, 20, 22, 23},
                              new int[] {10, 5, 2, 13, 15, 14, 12, 3, 4, 11, 9, 8},

                              // z-axis rotation
                              new int[] {53, 58, 61, 50, 48, 49, 51, 60, 59, 52, 54, 55, 57, 56, 63, 62},
                              // x-axis rotation
                              new int[] {60, 59, 52, 11, 20, 43, 36, 35, 44, 19, 12, 51, 3, 4, 27, 28},
                              new int[] {22, 41, 38, 33, 46, 17, 14, 49, 62, 57, 54, 9},                              
                              new int[] {23, 40, 39, 32, 47, 16, 15, 48, 63, 56, 55, 8},
                              new int[] {21, 42, 37, 34, 45, 18, 13, 50, 61, 58, 53, 10, 2, 5, 26, 29},                              

                              // y-axis rotation
                              new int[] {42, 40, 41, 43, 20, 11, 52, 54, 55, 53, 10, 21, 9, 8, 23, 22},
                              new int[] {37, 39, 38, 36, 27, 4, 59, 57, 56, 58, 5, 26},
                              new int[] {34, 32, 33, 35, 28, 3, 60, 62, 63, 61, 2, 29},
                              // w-axis
                              new int[] {51, 49, 48, 50, 13, 18, 45, 47, 46, 44, 19, 12, 14, 15, 16, 17},
                            };
        }
        else
        {
            rotationGroups = rubikCuboidBuilder.GetRotationGroups();
        }
    }
	
	/// <summary>
    /// Find which layer does a face on a given axis with known offset from center belong to
    /// Pane 0 takes offsets below -1
    /// pane 1 takes offsets in [-1, 0)
    /// pane 2 takes offsets in [0, 1)
    /// pane 3 takes offsets in [1, 2)
    /// </summary>
    protected override int PaneNumberFromOffset(float paneOffset)
    {
        int paneNumber = -1;
        
        // Offsets below -1 go to pane 0, [-1, 0) to 1, [0, 1) to 2 and [1, 2) to 3; 2 or more
        // stays -1.
        if (paneOffset < -1.0f)
        {
            paneNumber = 0;
        }        
        else if (paneOffset < 0.0f)
        {
            paneNumber = 1;
        }
        else if (paneOffset < 1.0f)
        {
            paneNumber = 2;
        }
        else if (paneOffset < 2.0f)
        {
            paneNumber = 3;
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
    protected override float CorrectedPositionValue(float position)
    {
        float newPos = 0.0f;
        // An even-sized cube has no centre layer, so positions snap to the half-unit centres: 0.3
        // becomes 0.5 and -1.2 becomes -1.5.
        if (position < -1.0f)
        {
            newPos = -1.5f;
        }
        else if (position < 0.0f)
        {
            newPos = -0.5f;
        }
        else if (position < 1.0f)
        {
            newPos = 0.5f;
        }
        else
        {
            newPos = 1.5f;
        }

        return newPos;
    }

    public override int GetDimension()
    {
        return 4;
    }

    protected override float GetBounds()
    {
        // N x N x N we have bounds i.e. the max value for the cordinate any face can have defined by N/2
        return 2.0f;
    }

    /* Help isn't available in the cube type. */
    public override bool IsHelpAvailable()
    {
        return false;
    }

    public override int GetRubikCubeStorageID()
    {
        return 2;
    }
}
