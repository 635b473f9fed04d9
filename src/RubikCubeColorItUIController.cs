/*
 * Switches the colour-it screen to the cube view by showing the cube panel and hiding the
 * colouring panel.
 */
using UnityEngine;
using UnityEngine.UI;


public class RubikCubeColorItUIController : MonoBehaviour
{   //Controls RubikColorIt UX related stuff
    public GameObject rubikColorItUIPanel;
	public GameObject rubikCubeUIPanel;
	public GameObject rubikCubeCheckPointPanel;
	public void ShowRubikCubeUIPanel()
	{
		rubikCubeUIPanel.SetActive(true);
		rubikColorItUIPanel.SetActive(false);
	}

}
