/*
 * Cube variant with one dummy cube and storage slot 6.
 */
using UnityEngine;

public class RubikCubeMirror3DController : RubikCube3DController {
	protected override int GetNumDummyCubes() { return(1); }
	public override int GetRubikCubeStorageID() { return(6); }
}
