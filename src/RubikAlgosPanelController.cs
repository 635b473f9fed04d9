/*
 * Panel behaviour whose only effect is deactivating its own game object through HideIt.
 */
using UnityEngine;

public class RubikAlgosPanelController : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{

	}

	public void ToogleTutorialList(int index, bool expand)
	{
		
	}

    public void HideIt()
    {
        gameObject.SetActive(false);
    }
}
