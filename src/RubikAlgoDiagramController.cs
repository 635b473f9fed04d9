/*
 * Lights or dims 21 indicator images from the bits of one integer, where bit i drives indicator i.
 */
using UnityEngine;
using UnityEngine.UI;

public class RubikAlgoDiagramController : MonoBehaviour
{
    public Image[] rubikYellowIndicators;
    public Color activeColor;
    public Color inActiveColor;

    int rubikYellowStatus = -1;

    bool isStarted = false;

    void Start()
    {
        isStarted = true;
        UpdateYellowStatus();
    }

    public void SetYellowStatus(int yellowStatus)
    {
        rubikYellowStatus = yellowStatus;
        UpdateYellowStatus();
    }

    void UpdateYellowStatus()
    {
        // Waits until Start has run and a status has been set, so a status given before Start is
        // applied then; -1 means no status yet.
        if (!isStarted || rubikYellowStatus == -1)
        {
            return;
        }


        int bitMask = 0x000001;

        // For example, status 5 (binary 101) activates indicators 0 and 2 and dims the rest.
        for (int i = 0; i < 21; i++)
        {
            if((rubikYellowStatus & (bitMask << i)) == 0)
            {
                rubikYellowIndicators[i].color = inActiveColor;
            }else
            {
                rubikYellowIndicators[i].color = activeColor;
            }

        }
    }

}
