/*
 * Sets up a 2×2 cube for the shared cuboid controller: six four-index rotation groups, a pane
 * number taken from the sign of the offset, positions snapped to ±0.5, and a help text chosen by
 * index, with index 0 fixed and later indices read one back in the algorithm list.
 */
using UnityEngine;

public class Rubik2DController : RubikCuboidBaseController {
    public RubikHelpAlgorithms rubik2DHelpAlgos;

    protected override void InitializeRotationGroups()
    {
        rotationGroups = new int[][] { new int[]{4,7,6,5}, new int[]{0,1,2,3}, new int[]{1,2,5,6}, new int[]{0,3,4,7}, new int[]{2,3,4,5}, new int[]{1,0,7,6}};
    }

    override public string GetHelpString(int index)
    {
        if (index == 0)
            return "Solve First Layer";
        else
            return rubik2DHelpAlgos.helpAlgorithms [index - 1];
    }

    override protected int PaneNumberFromOffset(float paneOffset)
    {
        int paneNumber = -1;// no-panel
        // A zero offset matches neither branch and keeps -1.
        if (paneOffset < 0)
        {
            paneNumber = 0;//center
        }
        else if (paneOffset > 0)
        {
            paneNumber = 1;//ring
        }
        return paneNumber;
    }

    protected override int[] GetRotationGroup(int grpNum)
    {
        return rotationGroups[grpNum];
    }

    protected override float CorrectedPositionValue(float position)
    {
        float corrPos = 0f;
        // Zero snaps to +0.5.
        if (position < 0)
            corrPos = -0.5f;
        else
            corrPos = 0.5f;
        return corrPos;
    }

    public override bool IsHelpAvailable()
    {
        return true;
    }

    public override int GetDimension()
    {
        return 2;
    }

	protected override float GetBounds()
	{
		return 1.05f;
	}

	public override int GetRubikCubeStorageID()
	{
		return 1;
	}

    public override void HelpPressed()
    {
        gamePlayController.Show2DRubikHelp();
    }
}
