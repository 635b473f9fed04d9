/*
 * Builds two overlapping rings of spheres (puzzle pieces) and turns either ring one step at a
 * time, from UI buttons or mouse drags. StartDrawingSpheres creates the spheres and records,
 * through AddSpheretoList, which sphere sits in each of the 20 slots of each ring and which slots
 * are shared. GetMovement turns a drag into a ring and a direction. _RotateSphere animates an 18°
 * turn through RotateSphereGradual and then rewrites the other ring's shared slots, so both rings
 * keep pointing at the spheres that sit at the two crossing points.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RHGameController : MonoBehaviour
{
	/// <summary>
	/// Holds every ring sphere in creation order; the ring arrays store indices into this array,
	/// one per slot.
	/// </summary>
	GameObject[] listOfAllSpheres;
	int[] topRingSpheres;
	int[] bottomRingSpheres;
	/// <summary>
	/// Both arrays hold slot positions within their own ring, not sphere indices; entry 0 and entry
	/// 1 of each refer to the same two crossing points.
	/// </summary>
	int[] bottomCommon;
	int bottomCommonIndex;
	int[] topCommon;
	int topCommonIndex;
	

	public GameObject redSpherePrefab;
	public GameObject blueSpherePrefab;
	public GameObject yellowSpherePrefab;
	public GameObject whiteSpherePrefab;

	public Transform bottomSphereCenter;
	Vector3 topSphereCenter;

	float screenWidth;
	float screenHeight;

	float radius = 10f;
	/// <summary>
	/// Circles of radius r with centres r·√2 apart cross at two points 45° either side of the line
	/// joining the centres.
	/// </summary>
	float distCenters = 10f*Mathf.Sqrt(2);

	int sphereNum;
	int topSphereNum;
	int bottomSphereNum;

	// Use this for initialization
	void Start ()
	{
		InitializeSpheres ();
		screenWidth = Screen.width;
		// The bottom 120 pixels are left out of the drag area, so drags are measured against the
		// remaining height.
		screenHeight = Screen.height - 120;

	}

	void InitializeSpheres()
	{
		// The 38 entries cover both rings because each of the two shared spheres is created only
		// once.
		listOfAllSpheres = new GameObject[20+18]; // 19 bottom + 19 top
	
		topRingSpheres = new int[20];
		bottomRingSpheres = new int[20];
		bottomCommon = new int[2];
		topCommon = new int[2];

		StartCoroutine (StartDrawingSpheres());
	}

	void AddSpheretoList(GameObject sphere, bool bottom, bool top)
	{
		listOfAllSpheres [sphereNum] = sphere;
		if (bottom) {
			bottomRingSpheres [bottomSphereNum] = sphereNum;
			bottomSphereNum++;
		}
		if (top) {
			topRingSpheres [topSphereNum] = sphereNum;
			topSphereNum++;
		}

		if (bottom && top) {
			// Trace: bottom ind 4 gives bottomCommon[0]=4 and topCommon[0]=0; later top ind 4
			// gives bottomCommon[1]=19 and topCommon[1]=5.
			bottomCommon[bottomCommonIndex] = bottomSphereNum-1;
			topCommon[topCommonIndex] = topSphereNum-1;
			bottomCommonIndex++;
			topCommonIndex++;
		}
		sphereNum++;
	}

	void DumpDebugInfo()
	{
		for (int i = 0; i < 20; i++)
			Debug.Log ("Bottom "+i+":"+bottomRingSpheres [i]);
		for (int i = 0; i < 20; i++)
			Debug.Log ("Top "+i+":"+topRingSpheres [i]);
	}

	IEnumerator StartDrawingSpheres()
	{
		     // Bottom Ring

		Vector3 bottomSphereTopPos = bottomSphereCenter.position + new Vector3(0,radius,0);
		// The centre marker is not added to any list, so it never turns with the ring.
		Instantiate (whiteSpherePrefab, bottomSphereCenter.position, Quaternion.identity);

		// Spheres are 18 degrees apart, so 20 slots make a full circle; each ring draws 19 spheres of
		// its own and shares one of the other ring's.
		float currentAngle = -27f;

		//Type1:0-9
		for(int ind = 0; ind < 10; ind++) 
		{
			// Each sphere starts above the centre and is swung clockwise by currentAngle; ind 4
			// reaches -27+4·18 = 45°, which puts it at (7.07, 7.07) from the bottom centre, one of
			// the crossing points.
			GameObject sphere = Instantiate (redSpherePrefab, bottomSphereTopPos, Quaternion.identity) as GameObject;
			sphere.transform.RotateAround(bottomSphereCenter.position, -Vector3.forward, currentAngle);
			if (ind == 4) {
				AddSpheretoList (sphere, true, true);
			} else {
				AddSpheretoList (sphere, true, false);
			}
			currentAngle += 18f;
			// Waiting one frame per sphere makes the rings appear one sphere per frame.
			yield return null;
		}

		// Type2 10-18
		for(int ind = 0; ind < 9; ind++) 
		{
			GameObject sphere = Instantiate (blueSpherePrefab, bottomSphereTopPos, Quaternion.identity) as GameObject;
			sphere.transform.RotateAround(bottomSphereCenter.position, -Vector3.forward, currentAngle);
			AddSpheretoList (sphere, true, false);
			currentAngle += 18f;
			yield return null;
		}

		// Top Ring
		topSphereCenter = bottomSphereCenter.position + new Vector3 (0, distCenters, 0);
		// The top ring is laid out from the bottom of its circle; a 45° clockwise swing takes ind
		// 4 to (-7.07, -7.07) from the top centre, which is the other crossing point.
		Vector3 topSphereBottomPos = topSphereCenter - new Vector3 (0, radius, 0);

		Instantiate (whiteSpherePrefab, topSphereCenter, Quaternion.identity);
		currentAngle = -27f;
		// 19-28
		for(int ind = 0; ind < 10; ind++) 
		{
			GameObject sphere = Instantiate (yellowSpherePrefab, topSphereBottomPos, Quaternion.identity) as GameObject;
			sphere.transform.RotateAround(topSphereCenter, -Vector3.forward, currentAngle);
			if (ind == 4) {
				AddSpheretoList (sphere, true, true);
			} else {
				AddSpheretoList (sphere, false, true);
			}
			currentAngle += 18f;
			yield return null;
		}

		// Type2
		for(int ind = 0; ind < 9; ind++) 
		{
			GameObject sphere = Instantiate (whiteSpherePrefab, topSphereBottomPos, Quaternion.identity) as GameObject;
			sphere.transform.RotateAround(topSphereCenter, -Vector3.forward, currentAngle);
			AddSpheretoList (sphere, false, true);
			currentAngle += 18f;
			yield return null;
		}
		DumpDebugInfo ();
	}
		
	public void TopCW()
	{
		RotateSpheres(true, true);
	}

	public void TopCCW()
	{
		RotateSpheres(true, false);
	}

	public void BottomCW()
	{
		RotateSpheres(false, true);
	}

	public void BottomCCW()
	{
		RotateSpheres(false, false);
	}

	void Update()
	{
		// Each press starts its own drag tracker, which runs until the button is released.
		if (Input.GetButtonDown ("Fire1")) {
			Debug.Log ("Button Down");
			StartCoroutine (GetMovement ());
		}
	}

	IEnumerator GetMovement()
	{
		bool foundMove = false;
		bool isTop = false;
		Vector3 prevPosition = Input.mousePosition;

		bool isLeftHalf;
		if (prevPosition.x < screenWidth / 2)
			isLeftHalf = true;
		else
			isLeftHalf = false;

		float effectiveY;
		// Presses in the upper half of the drag area turn the top ring; effectiveY is then
		// measured from that half's lower edge.
		if (prevPosition.y < screenHeight / 2) {
			isTop = false;
			effectiveY = prevPosition.y;
		} else {
			effectiveY = prevPosition.y - (screenHeight / 2);
			isTop = true;
		}
		bool isTopHalf;
		// Within the chosen ring's half, the upper quarter counts as the ring's top side, where a
		// sideways drag turns the ring the other way.
		if (effectiveY < screenHeight / 4)
			isTopHalf = false;
		else
			isTopHalf = true;

		while (Input.GetButton ("Fire1") && (!foundMove)) {
			yield return null;
			Vector3 currentPosition = Input.mousePosition;
			Vector3 delta = currentPosition - prevPosition;

			// Small movements are ignored, and prevPosition stays put, so the 80 pixels are
			// counted from the last turn's end point.
			if (delta.magnitude < 80) {
				continue;
			}
			bool iscw;
			// On a circle's lower side a rightward drag is counterclockwise and on its upper side
			// clockwise; on its right side an upward drag is counterclockwise and on its left side
			// clockwise, hence the two flips.
			if (Mathf.Abs (delta.x) > Mathf.Abs (delta.y)) {
				if (delta.x > 0)
					iscw = false;
				else
					iscw = true;
				if (isTopHalf)
					iscw = !iscw;
			} else {
				if (delta.y > 0)
					iscw = false;
				else
					iscw = true;
				if (isLeftHalf)
					iscw = !iscw;
			}
			// Sampling pauses until the turn finishes, and holding the button lets one drag chain
			// several turns.
			yield return StartCoroutine (_RotateSphere (isTop, iscw));
			prevPosition = currentPosition;
		}

	}

	IEnumerator RotateSphereGradual(int[] sphereList, Vector3 position, Vector3 rotationAxis, float angle, bool cw)
	{
		float speed = 60f;

		bool isDone = false;
		float totalAngle = 0f;
		while (!isDone) {
			// At 60°/s and 60 fps each frame turns 1°, so an 18° step takes 18 frames; the last
			// step is cut so the total is exactly angle.
			float  deltaRotation = speed*Time.deltaTime;
			if (totalAngle + deltaRotation > angle)
				deltaRotation = angle - totalAngle;
			// Turns all 20 slots of the ring.
			for(int i = 0; i < 20; i++)
			{
				listOfAllSpheres [sphereList [i]].transform.RotateAround (position, rotationAxis, deltaRotation);
			}
			totalAngle += deltaRotation;
			if (totalAngle >= angle)
				isDone = true;
			yield return null;
		}
	}

	IEnumerator _RotateSphere(bool isTop, bool cw)
	{
		Vector3 rotationAxis;
		if (cw)
			rotationAxis = -Vector3.forward;
		else
			rotationAxis = Vector3.forward;

		int[] sphereList;
		Vector3 position;
		if (isTop) {
			sphereList = topRingSpheres;
			position = topSphereCenter;
		} else {
			sphereList = bottomRingSpheres;
			position = bottomSphereCenter.position;
		}
			yield return StartCoroutine (RotateSphereGradual (sphereList, position, rotationAxis, 18f, cw));				

		int[] rotatingRing;
		int[] rotatingCommon;
		int[] secondRing;
		int[] secondCommon;
		if (isTop) {
			rotatingRing = topRingSpheres;
			rotatingCommon = topCommon;
			secondRing = bottomRingSpheres;
			secondCommon = bottomCommon;
		} else {
			rotatingRing = bottomRingSpheres;
			rotatingCommon = bottomCommon;
			secondRing = topRingSpheres;
			secondCommon = topCommon;
		}

		// Slot numbers stay tied to spheres, so after a turn the crossing points hold the
		// neighbouring slots, e.g. bottomCommon {4,19} becomes {5,0} after a counterclockwise turn
		// and {3,18} after a clockwise one.
		if (!cw) {
			for (int i = 0; i < 2; i++)
			{
				rotatingCommon [i] = (rotatingCommon[i] + 1)%20;
			}
		}
		else {
			for (int i = 0; i < 2; i++)
			{
				rotatingCommon [i] = rotatingCommon[i] - 1;
				if (rotatingCommon [i] < 0)
					rotatingCommon [i] = 19;
			}
		}
		// The other ring's shared slots now point at whichever spheres moved onto the crossing
		// points.
		secondRing [secondCommon [0]] = rotatingRing [rotatingCommon[0]];
		secondRing [secondCommon [1]] = rotatingRing [rotatingCommon[1]];
	}

	void RotateSpheres(bool isTop, bool cw)
	{
		// Button presses start the turn without waiting, so a second press during an animation
		// runs a parallel turn.
		StartCoroutine (_RotateSphere (isTop, cw));
	}

	public void BackPressed()
	{
		// Loads the first scene in the build settings.
		Application.LoadLevel (0);
	}
}
