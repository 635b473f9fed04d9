using UnityEngine;

public class RubikCube511DController : RubikCuboidBaseController
{

    /// <summary>
    /// Store a map of the rotation groups i.e. the set of (face) ids that form a coordinate plane indexed 
    /// by the bottom left face id of the set
    /// </summary>
    protected override void InitializeRotationGroups()
    {
        // Groups 0-4 turn about one axis and 5-9 about the other, indexed as (axis - 1) * 5 +
        // pane.
        rotationGroups = new int[][] {
                                        // Pane 1 
                                        new int[] {23, 22, 20, 21, 24},      
                                        new int[] {6, 7, 9, 8, 5},      
                                        new int[] {3, 2, 0, 1, 4},      
                                        new int[] {13, 12, 10, 11, 14},      
                                        new int[] {16, 17, 19, 18, 15},
                    
                                        // Pane 2
                                        new int[] {23, 6, 3, 13, 16},
                                        new int[] {22, 7, 2, 12, 17},
                                        new int[] {19, 10, 0, 9, 20},
                                        new int[] {18, 11, 1, 8, 21},
                                        new int[] {15, 14, 4, 5, 24},
                                    };
    }
    
    protected override int PaneNumberFromOffset(float paneOffset)
    {
        int paneNumber = -1;
        // Pane edges fall at half units: above 1.5 is pane 4 down to 1.5 or less being pane 0.
        // Every offset gets a pane, even one out of range.
        if (paneOffset > 1.5f)
        {
            paneNumber = 4;
        }
        else if (paneOffset > 0.5f)
        {
            paneNumber = 3;
        }
        else if (paneOffset > -0.5f)
        {
            paneNumber = 2;
        }
        else if (paneOffset > -1.5f)
        {
            paneNumber = 1;
        }
        else
        {
            paneNumber = 0;
        }
        
        
        return paneNumber;
    }
    
    protected override int[] GetRotationGroup(int grpNum)
    {
        return rotationGroups[grpNum];
    }
    
    protected override float CorrectedPositionValue(float position)
    {
        float newPos = 0.0f;
        // Snaps to the integer centres from -2 to 2, e.g. 1.6 becomes 2.
        if (position < -1.5)
        {
            newPos = -2.0f;
        }
        else if (position < -0.5)
        {
            newPos = -1f;
        }
        else if (position < 0.5)
        {
            newPos = 0.0f;
        }
        else if (position < 1.5)
        {
            newPos = 1.0f;
        }
        else
        {
            newPos = 2.0f;
        }
        return newPos;
    }

    /// <summary>
    /// The 5x1x5 shape has no single dimension, so callers must use the per-axis getters; this
    /// returns -1 as a marker.
    /// </summary>
    public override int GetDimension()
    {
        Debug.Log("Error: GetDimension called in 511D controller");
        return -1;
    }

    public override int GetDimensionX()
    {
        return 5;
    }

    public override int GetDimensionY()
    {
        return 1;
    }

    public override int GetDimensionZ()
    {
        return 5;
    }

    /// <summary>
    /// As with GetDimension, the bounds differ per axis, so this returns -1 and the per-axis
    /// getters hold the real values.
    /// </summary>
    protected override float GetBounds()
    {
        Debug.Log("Error: GetBounds called in 511D controller");
        return -1.0f;
    }

    public override float GetBoundsX()
    {
        // Half of the 5-wide extent.
        return 2.5f;
    }

    public override float GetBoundsY()
    {
        return 0.5f;
    }

    public override float GetBoundsZ()
    {
        return 2.5f;
    }

    /* Help isn't available in the cube type. */
    public override bool IsHelpAvailable()
    {
        return false;
    }

    public override int GetRubikCubeStorageID()
    {
        return 5;
    }

    /* Completion means that there exists one plane which contains faces of the same pane */
    protected override bool CheckForCompletion()
    {
        return CheckForSliceCompletion();
    }
    
    protected override int GetRotationGroup(int axis, int paneNumber)
    {
        // Axis 0 has no rotation groups on this shape, so -1 tells the caller there is nothing to
        // turn.
        if (axis == Y_AXIS)
        {
            return -1;
        }
        // There are five rotation groups on each axis since we have five planes and only 2 macro axis
        int axisRotationIndex = axis - 1; 
        
        // For example, axis 2 and pane 3 give (2 - 1) * 5 + 3 = 8.
        return axisRotationIndex*GetDimensionX() + paneNumber;        
    }
    
    protected override float MinimumRotationAngle()
    {
        // Requiring 180 degrees allows only half-turn flips of a row.
        return 180.0f; // So that there is only one rotation by 90 deg
    }
    
    protected override void UpdateInfoOnRotation(int grpNum, bool ccw)
    {
        // Only update at the end of the rotation
        // We are going to move the faces with first index
        // So doing a simple swap of mirrored coordinates is sufficent 
        
        int[] faces = rotationGroups[grpNum];
        int length = faces.GetLength(0);
        
        // A half turn mirrors the five-piece row: 0 swaps with 4 and 1 with 3, while the middle
        // one stays.
        for (int i = 0; i < 2; ++i)
        {            
            RubikCubeDynamicInfo tempDynamicInfo = rubikCubeDynamicInfo[faces[i]];
            rubikCubeDynamicInfo[faces[i]] = rubikCubeDynamicInfo[faces[length - (i + 1)]];
            rubikCubeDynamicInfo[faces[length - (i + 1)]] = tempDynamicInfo;
        }
    }
    
    protected override int GetNumPlanesOfRotation()
    {        
        // Only two axes turn on this flat shape.
        return 2;
    }
}
