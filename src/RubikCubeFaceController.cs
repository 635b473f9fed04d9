/*
 * Holds the six face colour controllers of the object, found by child name at Start and kept in
 * the order Front, Back, Left, Right, Top, Bottom. UpdateFaceColor indexes that array with
 * (int)side, and GetFaceColors and SetFaceColors use the same order. SetFaceColors needs Start to
 * have run, which IsStarted reports, and needs SetColorItController to have been called first so
 * materials can be looked up.
 */
using UnityEngine;

public class RubikCubeFaceController : MonoBehaviour
{

    //Holds color of cube face and interacts w/ RubikCubeFaceColorController

    RubikCubeFaceColorController[] rubikCubeFaces;
    string[] rubikCubeFaceNames = new string[6] { "Front", "Back", "Left", "Right", "Top", "Bottom" };

    RubikColorItController colorItController;

    private bool isStarted = false;

    void Start()
    {
        int size = rubikCubeFaceNames.GetLength(0);
        rubikCubeFaces = new RubikCubeFaceColorController[size];
        for (int i = 0; i < size; i++)
        {
            rubikCubeFaces[i] = transform.Find(rubikCubeFaceNames[i]).GetComponent<RubikCubeFaceColorController>();
        }

        isStarted = true;
    }

    public void UpdateFaceColor(RubikColorItCubeSide side, RubikCubeColors colorCode, Material colorMaterial)
    {
        rubikCubeFaces[(int)side].SetFaceColor(colorCode, colorMaterial);
    }

    public RubikCubeColors[] GetFaceColors()
    {
        int size = rubikCubeFaceNames.GetLength(0);
        RubikCubeColors[] ret = new RubikCubeColors[size];
        for (int i = 0; i < size; i++)
        {
            ret[i] = rubikCubeFaces[i].GetFaceColor();
        }
        return ret;
    }

    public bool IsStarted()
    {
        return isStarted;
    }

    public void SetFaceColors(params RubikCubeColors[] rubikCubeColors)
    {
        if (rubikCubeFaces == null)
        {
            Debug.Log("RubikCubeFaces is NULL");
            return;
        }
        // Reads six colours, so callers must pass at least six; a missing face is logged and
        // skipped.
        for (int i = 0; i < 6; i++)
        {
            if (rubikCubeFaces[i] == null)
            {
                Debug.Log("RubikCubeFaces null");
                continue;
            }
            rubikCubeFaces[i].SetFaceColor(rubikCubeColors[i], colorItController.GetMaterialForColor(rubikCubeColors[i]));
        }
    }

    public void SetColorItController(RubikColorItController _con)
    {
        colorItController = _con;
    }

}
