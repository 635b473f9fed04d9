/*
 * Shows a cube picture and a list of best times with their average for one cube;
 * SetRubikFastestTimes must be called before the panel is enabled, because the rows are filled
 * only in OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;

public class RubikBestTimesController : MonoBehaviour
{
    public RubikBestTimeRowController[] rowControllers;
    int cubeID;
    public Text averageTimeText;

    public Image rubikCubeImage;
    public Sprite[] rubikImages;

    int numRows;

    RubikFastestTimes fastestTimes;

    // Use this for initialization
    void OnEnable ()
    {
        numRows = rowControllers.GetLength(0);
        PopulateRows();
    }

    public void SetRubikFastestTimes(RubikFastestTimes _fastestTimes, int _cubeID)
    {
        fastestTimes = _fastestTimes;
        cubeID = _cubeID;
    }

    void PopulateRows()
    {
        int rubikImageIndex = cubeID;
        // A cube id without a matching sprite falls back to the first image.
        if (cubeID >= rubikImages.GetLength(0))
        {
            rubikImageIndex = 0;
        }
        rubikCubeImage.sprite = rubikImages[rubikImageIndex];

        int numTimes = fastestTimes.bestTimes.GetLength(0);
        // A mismatch is only logged; the loop still indexes the times by the row count.
        if (numRows != numTimes)
        {
            Debug.Log("Number of rows not equal to number of fastest times: (" + numRows + " , " + numTimes + ")");
        }

        float averageTime = 0;
        bool solvedAll = true;

        for (int i = 0; i < numRows; i++)
        {
            float currTime=fastestTimes.bestTimes[i];
            // A negative entry marks an unsolved slot and hides the average.
            if(currTime<0)
            {
                solvedAll = false;
            }
            averageTime += currTime;
            rowControllers[i].SetRowTime(i + 1, currTime);
        }

        // The sum is divided by five, so times 10, 12, 14, 16 and 18 give 14.
        averageTime /= 5;

        string averageTimeString=null;
        if (solvedAll)
        {
            averageTimeString = RubikUtility.RubikFormattedTime(averageTime);
        }
        else
        {
            averageTimeString = " - ";
        }

        averageTimeText.text = "Average Time: "+averageTimeString;
    }
}
