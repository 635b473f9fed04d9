/*
 * Lets the player paint the cube's faces by tapping. Each click first raycasts against layer mask
 * 8192 to see whether the cube was hit. It then raycasts again from the same mouse position
 * against mask 4096 to find the touched face collider. The hit point, moved into this object's
 * local space, picks one of six sides by its largest axis. The face controller then gets that
 * side, the selected color and the material at the color's integer value. ColorSelected sets the
 * paint color, and ColorDone stops all further painting.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Manage rubik cube face coloring</summary>
public class RubikColorItController : MonoBehaviour {
    private RubikCubeColors selectedColor;
    private bool isColorDone = false;
    /// <summary>
    /// Indexed by the integer value of RubikCubeColors, so the array order must follow the enum.
    /// </summary>
    public Material [] rubikCubeFaceMaterials;

    // Use this for initialization
    void Start () {
        selectedColor = RubikCubeColors.RubikInvalid;
    }

    // Update is called once per frame
    void Update () {
        if (isColorDone == true) {
            return;
        }
        Vector3 localPos;
        // Both raycasts in a tap use the current mouse position; localPos only decides whether the
        // second one runs.
        if( Input.GetButtonDown( "Fire1" ) && CheckPointOnRubikCube( Input.mousePosition, out localPos ) ) {
            CheckPointOnRubikCubeFace( localPos );
        }
    }

    private bool CheckPointOnRubikCubeFace(Vector3 point)
    {
        bool retVal = false;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // 4096 is the bit for layer 12, so only colliders on that layer are hit. The face
        // controller is read from the hit collider.
        if( Physics.Raycast( ray, out hit, Mathf.Infinity, 4096)) {
            
            RubikCubeFaceController faceCon = hit.collider.gameObject.GetComponent<RubikCubeFaceController>();
            Vector3 localHit = transform.InverseTransformPoint( hit.point );
            UpdateMeshRendererColor (localHit, faceCon);
            retVal = true;
        }
        return retVal;
    }

    private bool CheckPointOnRubikCube(Vector3 point, out Vector3 localPosition)
    {
        bool retVal = false;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // 8192 is the bit for layer 13. On a miss the out value is set to zero, because C#
        // requires it to be assigned.
        if( Physics.Raycast( ray, out hit, Mathf.Infinity, 8192)) {
            localPosition = transform.InverseTransformPoint( hit.point );
            retVal = true;
        }
        else {
            localPosition = Vector3.zero;
        }
        return retVal;
    }

    public Material GetMaterialForColor( RubikCubeColors color )
    {
        return rubikCubeFaceMaterials[(int)color];
    }

    public void ColorSelected(RubikCubeColors color)
    {
        selectedColor = color;
    }

    private void UpdateMeshRendererColor(Vector3 localHit, RubikCubeFaceController faceCon)
    {
        // A tap before any color is chosen paints nothing.
        if (selectedColor == RubikCubeColors.RubikInvalid) {
            return;
        }
        RubikColorItCubeSide cubeSide = GetRubikCubeSide (localHit);
        faceCon.UpdateFaceColor (cubeSide, selectedColor, rubikCubeFaceMaterials [(int)selectedColor]);
    }

    /// <summary>
    /// The axis with the largest absolute value wins. For (0.5, 0.2, -0.1), x leads and is
    /// positive, giving Right. For (0.1, 0.3, -0.6), z leads and is negative, giving Back. On ties,
    /// x loses to y, and z loses to x or y.
    /// </summary>
    private RubikColorItCubeSide GetRubikCubeSide( Vector3 localHit )
    {
        float x = localHit.x;
        float y = localHit.y;
        float z = localHit.z;

        float absX = Mathf.Abs( x );
        float absY = Mathf.Abs( y );
        float absZ = Mathf.Abs( z );

        if( absX > absY ) {
            if( absZ > absX ) {
                if( z > 0 ) {
                    return RubikColorItCubeSide.RubikColorItCubeFront;

                }
                else {
                    return RubikColorItCubeSide.RubikColorItCubeBack;
                }
            }
            else if( x > 0 ) {
                return RubikColorItCubeSide.RubikColorItCubeRight;
            }
            else {
                return RubikColorItCubeSide.RubikColorItCubeLeft;
            }
        }
        else {
            if( absZ > absY ) {
                if( z > 0 ) {
                    return RubikColorItCubeSide.RubikColorItCubeFront;
                }
                else {
                    return RubikColorItCubeSide.RubikColorItCubeBack;
                }
            }
            else if( y >0  ) {
                return RubikColorItCubeSide.RubikColorItCubeTop;


            }
            else {
                return RubikColorItCubeSide.RubikColorItCubeBottom;
            }
        }
    }

    private int GetFaceForHit( Vector3 localHit )
    {
        // Uses the same tests as GetRubikCubeSide but returns 0 for +z, 1 for -z, 2 for +x, 3 for
        // -x, 4 for +y and 5 for -y. The -1 is overwritten on every path.
        int retVal = -1;
        float absX = Mathf.Abs( localHit.x );
        float absY = Mathf.Abs( localHit.y );
        float absZ = Mathf.Abs( localHit.z );
        if( absX > absY ) {
            if( absZ > absX ) {
                if( localHit.z > 0 ) {
                    retVal = 0;
                }
                else {
                    retVal = 1;
                }
            }
            else {
                if( localHit.x > 0 ) {
                    retVal = 2;
                }
                else {
                    retVal = 3;
                }
            }
        }
        else
        {
            if( absZ > absY ) {
                if( localHit.z > 0 ) {
                    retVal = 0;
                }
                else {
                    retVal = 1;
                }
            }
            else
            {
                if( localHit.y > 0 ) {
                    retVal = 4;
                }
                else {
                    retVal = 5;
                }
            }
        }
        return retVal;
    }
    
    public void ColorDone()
    {
        isColorDone = true;
    }

    public bool IsColoringDone()
    {
        return isColorDone;
    }
}
