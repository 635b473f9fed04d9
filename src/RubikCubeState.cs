/*
 * Captures a cube into parallel arrays indexed by slot, and deep-copies another saved state. The
 * first constructor reads each transform in the given slot order. For each one it records its
 * cubie number from its name, its local Euler angles, its local position and a fresh copy of its
 * stickers. The second constructor rebuilds every array with new objects, so the copy shares no
 * arrays with the source.
 */
using UnityEngine;

/// <summary>
/// A saved cube: for each slot, which cubie is in it, that cubie's local rotation and position and
/// its stickers, plus the whole cube's rotation. RubikControllerBase.RestoreRubikCubeState puts it
/// back.
/// </summary>
[System.Serializable]
public class RubikCubeState {
    /// <summary>cubeMapping[slot] is the cubie's number from its name "RubikCube&lt;n&gt;", minus 1.</summary>
    public int[] cubeMapping;
    /// <summary>
    /// Local Euler angles per slot; the position array below reuses the same x, y, z type.
    /// </summary>
    public RubikRotations[] cubeRotations;
    public RubikRotations[] cubeLocalPositions;
    public RubikCubeDetails[][] rubikCubeDetails;
    public float rotx;
    public float roty;
    public float rotz;

    public RubikCubeState(Transform[] cubesInSlotOrder, float x, float y, float z) {
        // GetLength(0) of a one-dimensional array is its length, and it sizes every per-slot
        // array.
        int numCubes = cubesInSlotOrder.GetLength(0);
        cubeMapping = new int[numCubes];
        cubeRotations = new RubikRotations[numCubes];
        cubeLocalPositions = new RubikRotations[numCubes];
        rubikCubeDetails = new RubikCubeDetails[numCubes][];
        for (int i = 0; i < numCubes; i++) {
            Transform t = cubesInSlotOrder[i];
            // Makes the mapping zero-based: a cubie named "RubikCube1" is stored as 0.
            cubeMapping[i] = CubeNumberFromName(t.gameObject.name) - 1;
            Vector3 angles = t.localEulerAngles;
            cubeRotations[i] = new RubikRotations(angles.x, angles.y, angles.z);
            Vector3 pos = t.localPosition;
            cubeLocalPositions[i] = new RubikRotations(pos.x, pos.y, pos.z);
            RubikCubeIdentifier identifier = t.gameObject.GetComponent<RubikCubeIdentifier>();
            // A cubie without a RubikCubeIdentifier keeps null here, and CopyDetails turns that
            // into an empty array.
            RubikCubeDetails[] details = null;
            if (identifier != null) {
                details = identifier.GetRubikCubeDetails();
            }
            // The saved array is a new one, filled with new RubikCubeDetails built from the live
            // entries.
            rubikCubeDetails[i] = CopyDetails(details);
        }
        rotx = x;
        roty = y;
        rotz = z;
    }

    public RubikCubeState(RubikCubeState other) {
        int numCubes = other.cubeMapping.GetLength(0);
        cubeMapping = (int[])other.cubeMapping.Clone();
        cubeRotations = new RubikRotations[numCubes];
        // A source state with no positions gives a copy with no positions, and the loop below then
        // skips them.
        cubeLocalPositions = null;
        if (other.cubeLocalPositions != null) {
            cubeLocalPositions = new RubikRotations[numCubes];
        }
        rubikCubeDetails = new RubikCubeDetails[numCubes][];
        for (int i = 0; i < numCubes; i++) {
            RubikRotations r = other.cubeRotations[i];
            cubeRotations[i] = new RubikRotations(r.x, r.y, r.z);
            if (cubeLocalPositions != null) {
                RubikRotations p = other.cubeLocalPositions[i];
                cubeLocalPositions[i] = new RubikRotations(p.x, p.y, p.z);
            }
            // A null sticker array in the source becomes an empty array in the copy.
            rubikCubeDetails[i] = CopyDetails(other.rubikCubeDetails[i]);
        }
        rotx = other.rotx;
        roty = other.roty;
        rotz = other.rotz;
    }

    /// <summary>The number at the end of the name: "RubikCube12" gives 12.</summary>
    private static int CubeNumberFromName(string name) {
        // Walks back over trailing digits: for "RubikCube12" (length 11), '2' and '1' move start
        // to 9, and 'e' stops it.
        int start = name.Length;
        while (start > 0 && char.IsDigit(name[start - 1])) {
            start--;
        }
        // With no trailing digits the substring is empty, and int.Parse throws a FormatException.
        return int.Parse(name.Substring(start));
    }

    private static RubikCubeDetails[] CopyDetails(RubikCubeDetails[] details) {
        if (details == null) {
            return new RubikCubeDetails[0];
        }
        RubikCubeDetails[] copy = new RubikCubeDetails[details.GetLength(0)];
        for (int j = 0; j < copy.GetLength(0); j++) {
            copy[j] = new RubikCubeDetails(details[j]);
        }
        return copy;
    }
}
