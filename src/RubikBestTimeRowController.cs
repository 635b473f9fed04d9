/*
 * Formats one best-time row as its number and time, with " - " for a zero or negative time, e.g.
 * "3.   - " for an unsolved slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class RubikBestTimeRowController : MonoBehaviour
{
    public Text timeTextField;

    public void SetRowTime(int rowNum, float timeTaken)
    {
        string formattedTime=null;

        if (timeTaken > 0)
        {
            formattedTime=RubikUtility.RubikFormattedTime(timeTaken);
        }
        else
        {
            formattedTime = " - ";
        }

        timeTextField.text = string.Empty+rowNum+".   "+formattedTime;
    }
}
