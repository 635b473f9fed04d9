/*
 * Holds the face stickers of one cubie as an array of color and orientation pairs, and keeps their
 * orientations in step with the cubie's turns. Each Rotate method of RubikCubeIdentifier passes
 * the turn to every RubikCubeDetails in rubikDetails. That detail then moves its orientation one
 * step around a fixed cycle of faces. The placement checks and ColorForOrientation read those
 * pairs back. Start derives cubeId from the GameObject's name, so cubeId holds its initial value
 * until Start has run. numDetails caches the array length and is reset only in Start and
 * SetRubikCubeDetails.
 */
using System.Collections.Generic; using System.Linq;
using UnityEngine;

public class RubikCubeIdentifier : MonoBehaviour {
	public string cubeNamePrefix = "RubikCubeColorIt";
	public Material[] rubikCubeMaterials;
	public MeshRenderer[] rubikCubeFaceRenderers;
	/// <summary>
	/// Sticker list for this cubie, with one entry per visible face; the placement checks expect
	/// this cubie to have exactly one entry.
	/// </summary>
	public RubikCubeDetails[] rubikDetails;
	public int cubeId;

	/// <summary>
	/// subStrOffset is the prefix length used to cut the number out of the name; numDetails is the
	/// loop bound that ColorForOrientation uses.
	/// </summary>
	int subStrOffset, numDetails;
	/// <summary>
	/// Only the prefix's length is used: the first subStrOffset characters are dropped whatever
	/// they are, and the rest must parse as an integer. For a name made of cubeNamePrefix followed
	/// by 12, the result is 12. int.Parse throws FormatException on a non-numeric tail, and
	/// Substring throws if the name is shorter than the prefix.
	/// </summary>
	int GetCubeIdFromName() {
		string completeName = gameObject.name;
		string number = completeName.Substring(subStrOffset);
		return(int.Parse(number));
	}
	
	// Use this for initialization
	bool isStarted, isStateInitialized;
	void Start() {
		// Set before GetCubeIdFromName, which reads it.
		subStrOffset = cubeNamePrefix.Length;
		cubeId = GetCubeIdFromName();
		numDetails = rubikDetails.GetLength(0);
	}

    /// <summary>
    /// Each Rotate method below applies the same turn to every sticker of this cubie, so all its
    /// faces move together; an empty array makes the call do nothing.
    /// </summary>
    public void RotateXCCW() {
		int numRubikDetails = rubikDetails.GetLength(0);
		for (int i = 0; i < numRubikDetails; ++i) {
			rubikDetails[i].RotateXCCW();		
		}
	}

    public void RotateXCW() {
		int numRubikDetails = rubikDetails.GetLength(0);
		for (int i = 0; i < numRubikDetails; ++i) {
			rubikDetails[i].RotateXCW();		
		}
	}

    public void RotateYCCW() {
		int numRubikDetails = rubikDetails.GetLength(0);
		for (int i = 0; i < numRubikDetails; ++i) {
			rubikDetails[i].RotateYCCW();		
		}
	}

    public void RotateYCW() {
		int numRubikDetails = rubikDetails.GetLength(0);
		for (int i = 0; i < numRubikDetails; ++i) {
			rubikDetails[i].RotateYCW();		
		}
	}

    public void RotateZCCW() {
		int numRubikDetails = rubikDetails.GetLength(0);
		for (int i = 0; i < numRubikDetails; ++i) {
			rubikDetails[i].RotateZCCW();		
		}
	}

    public void RotateZCW() {
		int numRubikDetails = rubikDetails.GetLength(0);
		for (int i = 0; i < numRubikDetails; ++i) {
			rubikDetails[i].RotateZCW();		
		}
	}

    /// <summary>
    /// The Pyraminx turns work the same way, but each one cycles three faces around one of four
    /// axes.
    /// </summary>
    public void PyraminxRotateLeftAxisCW() {
		int numRubikDetails = rubikDetails.GetLength(0);
		for (int i = 0; i < numRubikDetails; ++i) {
			rubikDetails[i].PyraminxRotateLeftAxisCW();		
		}
	}

    public void PyraminxRotateLeftAxisCCW() {
		int numRubikDetails = rubikDetails.GetLength(0);
		for (int i = 0; i < numRubikDetails; ++i) {
			rubikDetails[i].PyraminxRotateLeftAxisCCW();		
		}
	}

    public void PyraminxRotateRightAxisCW() {
		int numRubikDetails = rubikDetails.GetLength(0);
		for (int i = 0; i < numRubikDetails; ++i) {
			rubikDetails[i].PyraminxRotateRightAxisCW();		
		}
	}

    public void PyraminxRotateRightAxisCCW() {
		int numRubikDetails = rubikDetails.GetLength(0);
		for (int i = 0; i < numRubikDetails; ++i) {
			rubikDetails[i].PyraminxRotateRightAxisCCW();		
		}
	}

    public void PyraminxRotateFrontAxisCW() {
		int numRubikDetails = rubikDetails.GetLength(0);
		for (int i = 0; i < numRubikDetails; ++i) {
			rubikDetails[i].PyraminxRotateFrontAxisCW();		
		}
	}

    public void PyraminxRotateFrontAxisCCW() {
		int numRubikDetails = rubikDetails.GetLength(0);
		for (int i = 0; i < numRubikDetails; ++i) {
			rubikDetails[i].PyraminxRotateFrontAxisCCW();		
		}
	}

    public void PyraminxRotateBottomAxisCW() {
		int numRubikDetails = rubikDetails.GetLength(0);
		for (int i = 0; i < numRubikDetails; ++i) {
			rubikDetails[i].PyraminxRotateBottomAxisCW();		
		}
	}

    public void PyraminxRotateBottomAxisCCW() {
		int numRubikDetails = rubikDetails.GetLength(0);
		for (int i = 0; i < numRubikDetails; ++i) {
			rubikDetails[i].PyraminxRotateBottomAxisCCW();		
		}
	}

    /// <summary>
    /// Compares this cubie's first sticker with every sticker of rIdentifier and returns true as
    /// soon as any one matches in both color and orientation. The count check only logs and does
    /// not stop the method; with an empty rubikDetails, the [0] access throws
    /// IndexOutOfRangeException.
    /// </summary>
    public bool IsPlacedAndOrientedCorrectly(RubikCubeIdentifier rIdentifier) {
        if (rubikDetails.GetLength(0) != 1)
            Debug.Log("Error: IsPlacedCorrently not called on a center cube " + gameObject.name);

        RubikCubeDetails[] _rubikDetails = rIdentifier.GetRubikCubeDetails();
        int numRubikDetails = _rubikDetails.GetLength(0);
        for (int i = 0; i < numRubikDetails; ++i) {
            RubikCubeDetails curDetail = _rubikDetails[i];
            if (rubikDetails[0].IsOrientationEqual(curDetail))
                return(true);
        }
        return(false);
    }

    /// <summary>
    /// Same scan as IsPlacedAndOrientedCorrectly, but it matches on color alone, so a sticker of
    /// the right color facing any side counts as placed.
    /// </summary>
    public bool IsPlacedCorrectly(RubikCubeIdentifier rIdentifier) {
        if (rubikDetails.GetLength(0) != 1)
            Debug.Log("Error: IsPlacedCorrently not called on a center cube " + gameObject.name);

        RubikCubeDetails[] _rubikDetails = rIdentifier.GetRubikCubeDetails();
        int numRubikDetails = _rubikDetails.GetLength(0);
        for (int i = 0; i < numRubikDetails; ++i) {
            RubikCubeDetails curDetail = _rubikDetails[i];
            if (rubikDetails[0].IsPlacementEqual(curDetail))
                return(true);
        }
        return(false);
    }

    /// <summary>
    /// Returns the stored array itself, not a copy, so changes made through it show up in this
    /// identifier.
    /// </summary>
    public RubikCubeDetails[] GetRubikCubeDetails() { return(rubikDetails); }
    /// <summary>
    /// Stores the caller's array by reference and refreshes numDetails so ColorForOrientation scans
    /// the new length; a null array throws at GetLength.
    /// </summary>
    public void SetRubikCubeDetails(RubikCubeDetails[] _rubikDetails) {
        rubikDetails = _rubikDetails;
        numDetails = rubikDetails.GetLength(0);
    }

    

    // Return the value of the particular orientation
    public RubikCubeColors ColorForOrientation(RubikCubeOrientations o) {
        // The first sticker whose orientation equals o gives the answer. For stickers {Red, Top}
        // and {Blue, Front}, asking for Front returns Blue. An empty array and a missing
        // orientation both yield RubikInvalid.
        if (rubikDetails.GetLength(0) == 0)
            return(RubikCubeColors.RubikInvalid);

        for (int i = 0; i < numDetails; ++i) {
            RubikCubeDetails curDetail = rubikDetails[i];
            if (curDetail.orientation == o)
                return(curDetail.color);
        }
        return RubikCubeColors.RubikInvalid;
    }
}

/// <summary>
/// One sticker: its color and the face it currently points to, marked Serializable so arrays of it
/// can be stored as data.
/// </summary>
[System.Serializable]
public class RubikCubeDetails {
	public RubikCubeColors color;
	public RubikCubeOrientations orientation;

    public RubikCubeDetails() {

    }

    /// <summary>
    /// Copy constructor that takes both fields from the source, so later rotations of the copy
    /// leave the source's fields as they were.
    /// </summary>
    public RubikCubeDetails(RubikCubeDetails _rubikCubeDetails) {
        color = _rubikCubeDetails.color;
        orientation = _rubikCubeDetails.orientation;
    }

    /// <summary>
    /// Full match: same color and same facing.
    /// </summary>
    public bool IsOrientationEqual(RubikCubeDetails d) {
        return (color == d.color && orientation == d.orientation);
    }

    /// <summary>
    /// Color-only match that ignores which way the sticker faces.
    /// </summary>
    public bool IsPlacementEqual(RubikCubeDetails d) {
        return (color == d.color);
    }
  
    /// <summary>
    /// X turns cycle Top, Front, Bottom, Back, and Left and Right fall through every branch
    /// unchanged. The else-if chain matters: with separate ifs, a Top sticker would become Front
    /// and then Bottom in a single call.
    /// </summary>
    public void RotateXCCW() {
        if (orientation == RubikCubeOrientations.RubikTop)
            orientation = RubikCubeOrientations.RubikFront;
        else if (orientation == RubikCubeOrientations.RubikFront)
            orientation = RubikCubeOrientations.RubikBottom;
        else if (orientation == RubikCubeOrientations.RubikBottom)
            orientation = RubikCubeOrientations.RubikBack;
        else if (orientation == RubikCubeOrientations.RubikBack)
            orientation = RubikCubeOrientations.RubikTop;
    }

    /// <summary>
    /// Exact inverse of RotateXCCW, so a Top sticker given RotateXCCW and then RotateXCW ends at
    /// Top again.
    /// </summary>
    public void RotateXCW() {
        if (orientation == RubikCubeOrientations.RubikFront)
            orientation = RubikCubeOrientations.RubikTop;
        else if (orientation == RubikCubeOrientations.RubikBottom)
            orientation = RubikCubeOrientations.RubikFront;
        else if (orientation == RubikCubeOrientations.RubikBack)
            orientation = RubikCubeOrientations.RubikBottom;
        else if (orientation == RubikCubeOrientations.RubikTop)
            orientation = RubikCubeOrientations.RubikBack;
    }

    /// <summary>
    /// Y turns cycle Back, Left, Front, Right, while Top and Bottom stay put.
    /// </summary>
    public void RotateYCCW() {
        if (orientation == RubikCubeOrientations.RubikBack)
            orientation = RubikCubeOrientations.RubikLeft;
        else if (orientation == RubikCubeOrientations.RubikLeft)
            orientation = RubikCubeOrientations.RubikFront;
        else if (orientation == RubikCubeOrientations.RubikFront)
            orientation = RubikCubeOrientations.RubikRight;
        else if (orientation == RubikCubeOrientations.RubikRight)
            orientation = RubikCubeOrientations.RubikBack;
    }

    /// <summary>
    /// Inverse of RotateYCCW: Right goes to Front, Front to Left, Left to Back and Back to Right.
    /// </summary>
    public void RotateYCW() {
        if (orientation == RubikCubeOrientations.RubikRight)
            orientation = RubikCubeOrientations.RubikFront;
        else if (orientation == RubikCubeOrientations.RubikFront)
            orientation = RubikCubeOrientations.RubikLeft;
        else if (orientation == RubikCubeOrientations.RubikLeft)
            orientation = RubikCubeOrientations.RubikBack;
        else if (orientation == RubikCubeOrientations.RubikBack)
            orientation = RubikCubeOrientations.RubikRight;
    }

    /// <summary>
    /// Z turns cycle Top, Left, Bottom, Right, while Front and Back stay put.
    /// </summary>
    public void RotateZCCW() {
        if (orientation == RubikCubeOrientations.RubikTop)
            orientation = RubikCubeOrientations.RubikLeft;
        else if (orientation == RubikCubeOrientations.RubikLeft)
            orientation = RubikCubeOrientations.RubikBottom;
        else if (orientation == RubikCubeOrientations.RubikBottom)
            orientation = RubikCubeOrientations.RubikRight;
        else if (orientation == RubikCubeOrientations.RubikRight)
            orientation = RubikCubeOrientations.RubikTop;
    }

    /// <summary>
    /// Inverse of RotateZCCW: Left goes to Top, Top to Right.
    /// </summary>
    public void RotateZCW() {
        if (orientation == RubikCubeOrientations.RubikLeft)
            orientation = RubikCubeOrientations.RubikTop;
        else if (orientation == RubikCubeOrientations.RubikBottom)
            orientation = RubikCubeOrientations.RubikLeft;
        else if (orientation == RubikCubeOrientations.RubikRight)
            orientation = RubikCubeOrientations.RubikBottom;
        else if (orientation == RubikCubeOrientations.RubikTop)
            orientation = RubikCubeOrientations.RubikRight;
    }

    /// <summary>
    /// Each Pyraminx axis cycles three of the faces Front, Right, Bottom and Left and keeps the
    /// fourth, the one it is named after, fixed; Top and Back are never changed. Here Front goes to
    /// Right, Right to Bottom and Bottom to Front. Three calls return a sticker to where it
    /// started, which matches three 120 degree turns.
    /// </summary>
    public void PyraminxRotateLeftAxisCW() {
        if (orientation == RubikCubeOrientations.RubikFront)
            orientation = RubikCubeOrientations.RubikRight;
        else if (orientation == RubikCubeOrientations.RubikRight)
            orientation = RubikCubeOrientations.RubikBottom;
        else if (orientation == RubikCubeOrientations.RubikBottom)
            orientation = RubikCubeOrientations.RubikFront;
    }

    /// <summary>
    /// Inverse of PyraminxRotateLeftAxisCW: Front goes to Bottom, Bottom to Right, Right to Front.
    /// </summary>
    public void PyraminxRotateLeftAxisCCW() {
        if (orientation == RubikCubeOrientations.RubikFront)
            orientation = RubikCubeOrientations.RubikBottom;
        else if (orientation == RubikCubeOrientations.RubikBottom)
            orientation = RubikCubeOrientations.RubikRight;
        else if (orientation == RubikCubeOrientations.RubikRight)
            orientation = RubikCubeOrientations.RubikFront;
    }

    /// <summary>
    /// The right axis keeps Right fixed and sends Front to Bottom, Bottom to Left and Left to
    /// Front.
    /// </summary>
    public void PyraminxRotateRightAxisCW() {
        if (orientation == RubikCubeOrientations.RubikFront)
            orientation = RubikCubeOrientations.RubikBottom;
        else if (orientation == RubikCubeOrientations.RubikBottom)
            orientation = RubikCubeOrientations.RubikLeft;
        else if (orientation == RubikCubeOrientations.RubikLeft)
            orientation = RubikCubeOrientations.RubikFront;
    }

    public void PyraminxRotateRightAxisCCW() {
        if (orientation == RubikCubeOrientations.RubikFront)
            orientation = RubikCubeOrientations.RubikLeft;
        else if (orientation == RubikCubeOrientations.RubikBottom)
            orientation = RubikCubeOrientations.RubikFront;
        else if (orientation == RubikCubeOrientations.RubikLeft)
            orientation = RubikCubeOrientations.RubikBottom;
    }

    /// <summary>
    /// The front axis keeps Front fixed and sends Bottom to Right, Right to Left and Left to
    /// Bottom.
    /// </summary>
    public void PyraminxRotateFrontAxisCW() {
        if (orientation == RubikCubeOrientations.RubikBottom)
            orientation = RubikCubeOrientations.RubikRight;
        else if (orientation == RubikCubeOrientations.RubikRight)
            orientation = RubikCubeOrientations.RubikLeft;
        else if (orientation == RubikCubeOrientations.RubikLeft)
            orientation = RubikCubeOrientations.RubikBottom;
    }

    public void PyraminxRotateFrontAxisCCW() {
        if (orientation == RubikCubeOrientations.RubikBottom)
            orientation = RubikCubeOrientations.RubikLeft;
        else if (orientation == RubikCubeOrientations.RubikRight)
            orientation = RubikCubeOrientations.RubikBottom;
        else if (orientation == RubikCubeOrientations.RubikLeft)
            orientation = RubikCubeOrientations.RubikRight;
    }

    /// <summary>
    /// The bottom axis keeps Bottom fixed and sends Right to Front, Front to Left and Left to
    /// Right.
    /// </summary>
    public void PyraminxRotateBottomAxisCW() {
        if (orientation == RubikCubeOrientations.RubikRight)
            orientation = RubikCubeOrientations.RubikFront;
        else if (orientation == RubikCubeOrientations.RubikFront)
            orientation = RubikCubeOrientations.RubikLeft;
        else if (orientation == RubikCubeOrientations.RubikLeft)
            orientation = RubikCubeOrientations.RubikRight;
    }

    public void PyraminxRotateBottomAxisCCW() {
        if (orientation == RubikCubeOrientations.RubikRight)
            orientation = RubikCubeOrientations.RubikLeft;
        else if (orientation == RubikCubeOrientations.RubikFront)
            orientation = RubikCubeOrientations.RubikRight;
        else if (orientation == RubikCubeOrientations.RubikLeft)
            orientation = RubikCubeOrientations.RubikFront;
    }
    
}
