/*
 * A palette button that passes its colour to the gameplay controller. Start finds that controller
 * by object name, so a selection only works after Start has run.
 */
using UnityEngine;

public class RubikCubeColorButton : MonoBehaviour
{
    //Color Button Attachted to Color Item Pallet
    RubikGamePlayController gamePlayController;
    public RubikCubeColors rubikColor;

    void Start()
    {
        gamePlayController = GameObject.Find("RubikGamePlayController").GetComponent<RubikGamePlayController>();
    }

    public void ColorButtonSelected()
    {
        gamePlayController.ColorSelected(rubikColor);
    }
}
