using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row in the algorithm list of a custom category; it forwards select, edit and delete to the
/// UI controller.
/// </summary>
public class RubikCustomRowController : MonoBehaviour {

    public Text algorithmText;
    public Text descText;
    public GameObject editDeletePanel;

    RubikCustomAlgorithm algorithm;
    RubikCustomAlgorithmsUIController customUIController;

    public void SetUIController(RubikCustomAlgorithmsUIController _customUIController) {
        customUIController = _customUIController;
    }

    public void SetData(RubikCustomAlgorithm _algorithm) {
        algorithm = _algorithm;
        algorithmText.text = algorithm.algorithm;
        descText.text = algorithm.desc;
    }

    public void ToggleEditMode() {
        editDeletePanel.SetActive(!editDeletePanel.activeSelf);
    }

    public void AlgorithmSelected() {
        customUIController.CustomAlgorithmSelected(algorithm);
    }

    public void EditPressed() {
        customUIController.EditCustomAlgorithm(algorithm);
    }

    public void DeletePressed() {
        customUIController.DeleteCustomAlgorithm(algorithm);
    }
}
