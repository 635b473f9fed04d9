using UnityEngine;

public class RubikCubeHoley3D : RubikCube3DController {
	protected override int GetNumDummyCubes() { return(3); }
	public override int GetRubikCubeStorageID() { return(8); }
	protected override bool IsHoley3DCube() { return(true); }
	public override bool IsHelpAvailable() { return(false); }
	protected override bool UpdateCubeStatus() {
		// RubikSolved fires each time this runs on a complete cube, and the result goes back to
		// the caller.
		bool isComplete = CheckForCompletion();
		if (isComplete)
			RubikSolved();
		return(isComplete);
	}
}
