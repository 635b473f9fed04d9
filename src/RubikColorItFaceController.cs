/*
 * Caches the face's mesh renderer in Start, so ChangeFaceColor must run after Start; it tints that
 * renderer's own material instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class RubikColorItFaceController : MonoBehaviour
{
    MeshRenderer meshRenderer;
    GameObject parentCube;
    // Use this for initialization
    void Start ()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        parentCube = transform.parent.gameObject;
    }

    public void ChangeFaceColor(Color faceColor)
    {
        meshRenderer.material.color = faceColor;
    }
}
