/*
 * Keeps a face's logical Rubik colour together with the material shown on its mesh, so the colour
 * can be read back later.
 */
using UnityEngine;

public class RubikCubeFaceColorController : MonoBehaviour {

	private MeshRenderer meshRenderer = null;
	/// <summary>
	/// Stays RubikInvalid until SetFaceColor is first called.
	/// </summary>
	private RubikCubeColors rubikFaceColor = RubikCubeColors.RubikInvalid;

	// Use this for initialization
	void Awake () {
		meshRenderer = GetComponent<MeshRenderer> ();
	}

	public void SetFaceColor(RubikCubeColors color, Material colorMaterial){
		rubikFaceColor = color;
		UpdateFaceColor(colorMaterial);
	}

	void UpdateFaceColor(Material colorMaterial){
		// Without a MeshRenderer, including before Awake runs, only the colour is recorded.
		if (meshRenderer != null) {
			meshRenderer.material = colorMaterial;
		}
	}

	public RubikCubeColors GetFaceColor(){
		return rubikFaceColor;
	}
}
