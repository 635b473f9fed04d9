/*
 * Builds the background picker list once, creating a row from a prefab for each background entry
 * and giving it its index and this controller. Creation needs both the object enabled and the
 * background info set, in either order, and later re-enables do not duplicate rows. A selected
 * index is passed on to the interface component found on the assigned object in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class RubikBackgroundListController : MonoBehaviour
{
    RubikBackgroundInfo[] backgroundInfo;


    public GameObject backgroundRowPrefab;

    IRubikBackgroundRowSelectInterface rubikBackgroundInterface;
    public GameObject interfaceObject;
    bool isEnabled=false;
    bool isInfoValid=false;
    bool isPopulated = false;

    // Use this for initialization
    void Start ()
    {
        rubikBackgroundInterface = interfaceObject.GetComponent<IRubikBackgroundRowSelectInterface>();
    }

    void OnEnable()
    {
        isEnabled = true;
        CreateBackgroundList();
    }

    void OnDisable()
    {
        isEnabled = false;
    }

    public void SetBackgroundListInfo(RubikBackgroundInfo[] _backgroundListInfo)
    {
        backgroundInfo = _backgroundListInfo;
        isInfoValid = true;
        CreateBackgroundList();
    }

    void CreateBackgroundList()
    {
        if(!isEnabled || !isInfoValid || isPopulated)
        {
            return;
        }

        Vector3 scale = new Vector3(1, 1, 1);
        int index = 0;
        foreach(RubikBackgroundInfo info in backgroundInfo)
        {
            GameObject go = Instantiate(backgroundRowPrefab);
            go.transform.SetParent(transform);

            RubikImageTextRowController rImgTxt = go.GetComponent<RubikImageTextRowController>();

            rImgTxt.SetBackgroundInfo(info.backgroundName, info.previewSprite, index, this);
            index++;

            // SetParent keeps world scale by changing local scale, so this restores the row's
            // scale to 1 relative to the list.
            go.transform.localScale = scale;
        }
        isPopulated = true;
    }

    public void RowSelected(int index)
    {
        rubikBackgroundInterface.RubikBackgroundRowSelected(index);
    }
}
