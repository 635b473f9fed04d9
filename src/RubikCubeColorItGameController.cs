/*
 * Handles the colour-it screen's buttons: back loads scene 0, and done switches to the cube panel
 * before telling the colour-it controller that colouring is finished.
 */
using UnityEngine;

public class RubikCubeColorItGameController : MonoBehaviour
{ //controls RubikColorIt
    public RubikCubeColorItUIController uiController;
    public RubikColorItController rubikColorItController;
    public GameObject customCubePrefab;

    void Start()
    {

    }

    void Update()
    {

    }

    public void BackPressed()
    {
        Application.LoadLevel(0);
    }

    public void DonePressed()
    {
        uiController.ShowRubikCubeUIPanel();
        rubikColorItController.ColorDone();
    }

}
