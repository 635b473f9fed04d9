using UnityEngine;

/// <summary>
/// Shows or hides the faces of one memory cube cubie. The faces are the children named as in
/// RubikCubeFaceController, so index i is RubikColorItCubeSide i: Front, Back, Left, Right, Top,
/// Bottom. A cubie without a child of that name has no such face, and the call does nothing.
/// </summary>
public class RubikFaceOnOffController : MonoBehaviour {
    string[] rubikCubeFaceNames = new string[6] { "Front", "Back", "Left", "Right", "Top", "Bottom" };
    GameObject[] faces;

    void FindFaces() {
        faces = new GameObject[6];
        for (int i = 0; i < 6; i++) {
            Transform face = transform.Find(rubikCubeFaceNames[i]);
            if (face != null) {
                faces[i] = face.gameObject;
            }
        }
    }

    public void ShowFace(int index) {
        SetFaceActive(index, true);
    }

    public void HideFace(int index) {
        SetFaceActive(index, false);
    }

    void SetFaceActive(int index, bool active) {
        if (faces == null) {
            FindFaces();
        }
        if (faces[index] != null) {
            faces[index].SetActive(active);
        }
    }
}
