/*
 * Writes a version label built from a static number into this object's Text at start, and exposes
 * that number to other code.
 */
using UnityEngine;
using UnityEngine.UI;

public class RubikAppVersion : MonoBehaviour
{
    static int version = 148;
    Text versionTextField;
    string versionStr = "Rubik Cube 1." + version;

	// Use this for initialization
	void Start ()
	{
        versionTextField = GetComponent<Text>();
        versionTextField.text = versionStr;
	}

    public static int GetVersion1()
    {
        return version;
    }
}
