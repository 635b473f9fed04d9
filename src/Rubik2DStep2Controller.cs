/*
 * Holds step panel references and an index, with no behaviour of its own.
 */
using UnityEngine;

public class Rubik2DStep2Controller : MonoBehaviour
{
	public GameObject[] step2Panels;
	int index;
}
