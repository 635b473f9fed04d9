using UnityEngine;

/// <summary>
/// Empty behaviour holding no state; it can serve as a marker on the cube object.
/// </summary>
public class RubikColorItCubeController : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
    }
}
