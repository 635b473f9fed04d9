/*
 * Reuses one add/edit form for both custom categories and custom algorithms: SetAddType picks the
 * mode and prefills the fields, and the Cancel and Done buttons hand the result back to the custom
 * algorithms UI controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class RubikAddCustomController : MonoBehaviour {

    private int addType;
    private int editType;
    private string firstFieldVal;
    private string secondFieldVal;

    public GameObject firstFieldObj;
    public GameObject secondFieldObj;

    public InputField firstFieldText;
    public InputField secondFieldText;


    public RubikCustomAlgorithmsUIController customUIController;

    public void CancelTapped()
    {
        customUIController.AddingCancelled();
    }

    public void DoneTapped()
    {
        // Both field texts are sent even in type 0, where the second field is hidden.
        customUIController.AddingDone(firstFieldText.text, secondFieldText.text);
    }

    /// <summary>
    /// Type 0 shows only the name field and type 1 shows both fields; the default empty values
    /// leave the form blank when adding rather than editing.
    /// </summary>
    public void SetAddType(int _type, int _editType=0, string _firstFieldVal = "", string _secondFieldVal = "")
    {
        addType = _type;
        editType = _editType;

        firstFieldVal = _firstFieldVal;
        secondFieldVal = _secondFieldVal;

        UpdateUI();
    }

    void UpdateUI()
    {
        if(addType==0) // Add or edit category
        {
            firstFieldObj.SetActive(true);
            secondFieldObj.SetActive(false);
            firstFieldText.text = firstFieldVal;
            firstFieldText.placeholder.GetComponent<Text>().text = "Enter name...";

        }else if(addType==1) // Add or edit algorithm
        {
            firstFieldObj.SetActive(true);
            secondFieldObj.SetActive(true);

            firstFieldText.text = firstFieldVal;
            secondFieldText.text = secondFieldVal;

            firstFieldText.placeholder.GetComponent<Text>().text = "Enter algorithm...";
        }
    }
}
