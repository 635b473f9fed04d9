/*
 * Notified with the index of the background row the user picked.
 */
using UnityEngine;

public interface IRubikBackgroundRowSelectInterface {
    void RubikBackgroundRowSelected(int index);
}
