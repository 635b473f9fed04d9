/*
 * Tracks whether a pointer is held down on this UI element; pressing sets the flag, releasing
 * clears it, and other code polls IsTrackBallActive.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WelmeFenVirtualTrackBallPanel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    private bool _isTrackBallActive = false;
    public void OnPointerDown(PointerEventData data)
    {
        _isTrackBallActive = true;
    }

    public void OnPointerUp(PointerEventData data)
    {
        _isTrackBallActive = false;
    }

    public bool IsTrackBallActive()
    {
        return _isTrackBallActive;
    }
}
