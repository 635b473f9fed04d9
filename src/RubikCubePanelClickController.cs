/*
 * On tap, has the shared gameplay controller show the 2D algorithm for panelId.
 */
using UnityEngine;

public class RubikCubePanelClickController : MonoBehaviour {
	public int panelId;

	RubikGamePlayController gamePlayController;

	public void PanelTapped() {
		gamePlayController = RubikGamePlayController.GetInstance();
		gamePlayController.RubikShow2DAlgorithm(panelId);
	}
}
