using UnityEngine;

/// <summary>
/// Holds panels and an index, with no behaviour yet.
/// </summary>
public class Rubik2DStep2Controller : MonoBehaviour
{
	public GameObject[] step2Panels;
	int index;
}
