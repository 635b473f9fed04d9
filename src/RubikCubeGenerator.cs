using System.Collections.Generic; using System.Linq;
using UnityEngine;

/// <summary>
/// Holds prefab, parent and dimension settings; Start and Update do nothing.
/// </summary>
public class RubikCubeGenerator : MonoBehaviour {
	public GameObject rubikCubbiePrefab;
	public Transform parentObj;
	public int rubikCubeDimension;
	float rubikDimMax;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {}
}
