/*
 * Receives the position of a detected click.
 */
using UnityEngine;

public interface IVirtualTrackBall {
    void ClickDetected(Vector3 position);
}
