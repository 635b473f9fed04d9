/*
 * Lets the player paint a 3x3x3 cube. At start, each cubie's face controller is given the shared
 * RubikColorItController. Rotation stays blocked until painting is done, and completion is never
 * reported. The painted colours can be exported six per cubie, or logged as text with the Space
 * key.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RubikCube3DCustomController : RubikCube3DController
{
    RubikColorItController colorItController;

    // Use this for initialization
    private void Start()
    {
        // base.Start runs first, and the loop then reaches every cubie through
        // rubikCubeDynamicInfo.
        base.Start();
        colorItController = GetComponent<RubikColorItController>();
        int numCubes = rubikCubeDynamicInfo.GetLength(0);
        for (int i = 0; i < numCubes; ++i)
        {
            Transform childTransform = rubikCubeDynamicInfo[i].rubikTransform;
            RubikCubeFaceController faceController = childTransform.gameObject.GetComponent<RubikCubeFaceController>();
            faceController.SetColorItController(colorItController);
        }
    }

    // Update is called once per frame
    private new void Update()
    {
        // This Update is declared new, so it hides the base one; calling base.Update keeps the
        // base per-frame work.
        base.Update();

        if (Input.GetKeyDown(KeyCode.Space))
        {
            PrintRubikColorString();
        }
    }
    
    protected override bool CanRotateCubeFaces()
    {
        return colorItController.IsColoringDone();
    }

    /* Help isn't available for the custom cube. */
    public override bool IsHelpAvailable()
    {
        return false;
    }
    
    public override RubikCubeColors[] GetRubikCubeColors()
    {
        int numCubes = rubikCubeDynamicInfo.GetLength(0);
        // Cubie i's six face colours go to indexes i * 6 through i * 6 + 5, so cubie 2's fourth
        // face lands at 15.
        RubikCubeColors[] colors = new RubikCubeColors[numCubes * 6];
        for (int i = 0; i < numCubes; ++i)
        {
            Transform childTransform = rubikCubeDynamicInfo[i].rubikTransform;
            RubikCubeFaceController faceController = childTransform.gameObject.GetComponent<RubikCubeFaceController>();
            RubikCubeColors[] faceColors = faceController.GetFaceColors();
            for (int j = 0; j < 6; ++j)
            {
                colors[i * 6 + j] = faceColors[j];
            }
        }
        return colors;   
    }

    /// <summary>
    /// Writes one entry per cubie: its index followed by its six colour numbers, separated by
    /// commas. Entries are joined with "|", and a cubie whose six faces are all RubikCubeDefault is
    /// left out.
    /// </summary>
    void PrintRubikColorString()
    {
      RubikCubeColors[] colorRubikCube = GetRubikCubeColors();
      int numCubes = rubikCubeDynamicInfo.GetLength(0);
      string outputStr = string.Empty;
      bool isFirstEntry = true;
      for (int i = 0; i < numCubes; ++i)
      {
        bool addToOutput = false;
        string entry = string.Empty + i; // id
        for (int j = 0; j < 6; ++j)
        {
          int color = (int)colorRubikCube [i * 6 + j];
          entry += "," + color;
          if (color != (int)RubikCubeColors.RubikCubeDefault)
          {
            addToOutput = true;
          }
        }
        if (addToOutput)
        {
          if (!isFirstEntry)
          {
            outputStr += "|";
          }
          outputStr += entry;
          isFirstEntry = false;
        }
      }

      Debug.Log (outputStr);
    }

    /* No completion for the customizable cube */
    protected override bool UpdateCubeStatus()
    {
        return false;
    }
}
