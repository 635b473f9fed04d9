/*
 * Memory cube variant with two dummy cubes and storage slot 7. After the base startup finishes, it
 * collects each cubie's RubikFaceOnOffController and starts an endless coroutine. Every five
 * seconds, that coroutine shows all six faces of every cubie and then hides two of them.
 */
using System.Collections;
using System.Collections.Generic; using System.Linq;
using UnityEngine;

public class RubikCubeMemory3DController : RubikCube3DController {
    public Material hiddenMaterial;
	RubikFaceOnOffController[] faceControllers;
	int numCubes;

	protected override int GetNumDummyCubes() { return(2); }
	public override int GetRubikCubeStorageID() { return(7); }
	protected override void StartCompleted() {
		base.StartCompleted();
		numCubes = rubikCubeDynamicInfo.GetLength(0);
		faceControllers = new RubikFaceOnOffController[numCubes];
		for (int i = 0; i < numCubes; ++i) {
			faceControllers[i] = rubikCubeDynamicInfo[i].rubikTransform.gameObject.
					GetComponent<RubikFaceOnOffController>();
		}
		// Runs after base.StartCompleted, so rubikCubeDynamicInfo is already filled; cubies
		// without the controller stay null and are skipped in the loop.
		StartCoroutine(StartFlashingFaces());
	}

	IEnumerator StartFlashingFaces() {
		yield return new WaitForSeconds(0.5f);
		WaitForSeconds longDelay = new WaitForSeconds(5);
		int hideFace = 0;
		while (true) {
			for (int i = 0; i < numCubes; ++i) {
				if (faceControllers[i] == null)
					continue;
				for (int j = 0; j < 6; ++j)
					faceControllers[i].ShowFace(j);
				faceControllers[i].HideFace(hideFace);
				faceControllers[i].HideFace((hideFace + 1)%6);
			}
			// Steps by two, so the hidden pairs go (0,1), (2,3), (4,5) and then back to (0,1).
			hideFace=(hideFace+2)%6;

			yield return longDelay;
		}
	}

	public override bool IsHelpAvailable() { return(false); }
}
