/*
 * Lets touch input turn the object this component sits on and move the main camera.
 * StartRotationAction launches the StartRotation coroutine, which runs while any finger is down.
 * One finger spins the object about an axis across the drag. Two fingers either twist the object
 * about the camera's view axis or slide the camera along that axis, depending on whether the
 * gameplay controller reports zoom as enabled. The coroutine sets isUserInput for its whole run so
 * that Update's coasting spin stays idle, and it zeroes currentSpeed when it ends. Start scales
 * the speeds by screen density, and the camera offset is shared with the controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class RubikVirtualTrackBall : MonoBehaviour
{
    /// <summary>
    /// Base camera and twist speeds; Start multiplies them by speedFactor once, so running that
    /// scaling again would compound them.
    /// </summary>
    private float cameraSpeed = 2f;
    /// <summary>
    /// Pixel-to-speed scale. When dpi is known, Start replaces it with 195.6 / Screen.dpi; for
    /// example, 195.6 / 326 = 0.6, so the default matches a 326-dpi screen and denser screens get
    /// smaller factors.
    /// </summary>
    private float speedFactor = 0.6f;
    private float rotationSpeed = 200f;

    private Vector3 center;
    private float dpi;
    private Vector2 angleVector = Vector2.zero;
    /// <summary>
    /// Degrees per second, per second, by which Update slows the coasting spin toward zero.
    /// </summary>
    private float decelaration = 1500f;
    /// <summary>
    /// The camera's offset along its forward axis. It is kept in step with the camera's real
    /// position, clamped to -18..2 during pinches, and saved to the controller.
    /// </summary>
    private float cameraDisplacement;
    
    /// <summary>
    /// Signed spin speed in degrees per second. A one-finger drag stores the last frame's rate, and
    /// the coroutine zeroes it on exit.
    /// </summary>
    private float currentSpeed;
    /// <summary>
    /// True while StartRotation runs, so Update does not add its own rotation on top of the touch
    /// handling.
    /// </summary>
    private bool isUserInput;
    private Transform cameraTransform;

    private RubikGamePlayController gamePlayController;

    /// <summary>
    /// Find returns null when no object has that name, so a missing controller throws here once the
    /// speeds are already scaled.
    /// </summary>
    void Start()
    {
        dpi = Screen.dpi;
        if (dpi != 0)
        {
            speedFactor = 195.6f / dpi;
        }

        cameraTransform = Camera.main.gameObject.transform;

        cameraDisplacement = 0f;

        cameraSpeed *= speedFactor;
        rotationSpeed *= speedFactor;

        gamePlayController = GameObject.Find("RubikGamePlayController").GetComponent<RubikGamePlayController>();
        // Starts from the offset held by the controller, which SaveCameraDisplacement updates
        // during pinches.
        cameraDisplacement = gamePlayController.GetCameraDisplacement();
    }

    /// <summary>
    /// Each call starts another coroutine, so calling it while one is running leaves two coroutines
    /// reading the same touches.
    /// </summary>
    public void StartRotationAction()
    {
        StartCoroutine(StartRotation(true));
    }

    /// <summary>
    /// Overwrites the tracked offset. Later pinches clamp and move relative to this value, so it
    /// has to match the camera's real position.
    /// </summary>
    public void SetCameraDisp(float disp)
    {
        cameraDisplacement = disp;
    }

    /// <summary>
    /// Applies leftover spin: rotates by currentSpeed * deltaTime degrees, then reduces the speed's
    /// magnitude by decelaration * deltaTime, stopping at zero rather than crossing it. Example:
    /// with speed -300 and deltaTime 0.1, it rotates -30 degrees and the speed becomes -150, then 0
    /// on the next frame.
    /// </summary>
    void Update()
    {
        // No coasting while touch handling runs or once the spin has stopped.
        if (currentSpeed == 0 || isUserInput)
        {
            return;
        }

        float angle = currentSpeed * Time.deltaTime;
        transform.RotateAround(transform.position, angleVector, angle);

        float speedChange = decelaration * Time.deltaTime;
        if (currentSpeed < 0)
        {
            currentSpeed += speedChange;
            if (currentSpeed > 0)
            {
                currentSpeed = 0;
            }
        }
        else
        {
            currentSpeed -= speedChange;
            if (currentSpeed < 0)
            {
                currentSpeed = 0;
            }
        }       
    }

    /// <summary>
    /// Halts coasting at once; it does not stop a running StartRotation.
    /// </summary>
    public void StopRotatingCube()
    {
        currentSpeed = 0f;
    }

     /// <summary>
     /// Finds the current touch for a finger id, because touch indices shift as fingers lift. On a
     /// miss the out value must still be assigned, so it hands back the first touch or a default
     /// one and returns false. Callers must check the result before using that touch.
     /// </summary>
     bool GetTouchWithFingerId(int fingerId, out Touch touch)
    {
        for (int i = 0, iMax = Input.touchCount; i < iMax; i++)
        {
            if (Input.GetTouch(i).fingerId == fingerId)
            {
                touch = Input.GetTouch(i);
                return true;
            }
        }
        touch = Input.touchCount > 0 ? Input.GetTouch(0) : default(Touch);    // Need to pass something so pass in the first touch
        return false;
    }

    /// <summary>
    /// Same lookup, returning only the position. On a miss the position belongs to the fallback
    /// touch, so it is meaningful only when the method returns true.
    /// </summary>
    bool GetPositionForFingerId(int fingerId, out Vector2 position)
    {
        Touch touch;
        var result = GetTouchWithFingerId(fingerId, out touch);
        position = touch.position;
        return result;
    }

    /// <summary>
    /// Runs until no fingers remain, switching between one-finger and two-finger handling whenever
    /// the finger count changes. With three or more fingers, neither branch runs and the outer loop
    /// waits a frame.
    /// </summary>
    IEnumerator StartRotation(bool _isRotation = true)
    {
        isUserInput = true;
        float angleThreshold = 0.3f;
        bool didChangeZoom = false;

        while (Input.touchCount > 0)
        {
            if (Input.touchCount == 1)
            {
                // Tracks the finger id rather than index 0, so the drag ends if that finger lifts
                // and another finger takes index 0.
                Vector2 previousPosition = Input.GetTouch(0).position;
                int fingerId = Input.GetTouch(0).fingerId;
                while (Input.touchCount == 1)
                {
                    // Waits a frame first so that deltaTime and the position difference cover the
                    // same frame.
                    yield return null;

                    Touch touch;
                    if (!GetTouchWithFingerId(fingerId, out touch))
                    {
                        break;
                    }

                    Vector2 currentPosition = touch.position;
                    Vector2 deltaPosition = currentPosition - previousPosition;
                    // Converts the drag into pixels per second, scaled by density. Example: 10 px
                    // to the right in 0.02 s with factor 0.6 gives x = 300. The axis becomes (0,
                    // 10), currentSpeed becomes -150, and this frame's turn is -3 degrees.
                    Vector2 rateOfSpeed = deltaPosition / Time.deltaTime * speedFactor;

                    // Clamping each axis caps the speed from one jumpy frame at about 1414, when
                    // both axes sit at 1000.
                    rateOfSpeed.x = Mathf.Clamp(rateOfSpeed.x, -1000f, 1000f);
                    rateOfSpeed.y = Mathf.Clamp(rateOfSpeed.y, -1000f, 1000f);

                    // Perpendicular to the drag, so the object turns as if rolled under the
                    // finger; the Vector2 becomes a world axis with z = 0.
                    Vector2 rotationAxis = new Vector2(-deltaPosition.y, deltaPosition.x);
                    // Stored for Update's coasting, though the coroutine clears it on exit.
                    currentSpeed = -rateOfSpeed.magnitude / 2;
                    float angle = -rateOfSpeed.magnitude / 2 * Time.deltaTime;
                    transform.RotateAround(transform.position, rotationAxis, angle);

                    previousPosition = currentPosition;

                    float ang;
                    Vector3 axis;
                    this.transform.rotation.ToAngleAxis(out ang, out axis);
                }
            }

            // Two-finger gestures wait while the controller is restoring zoom.
            if (Input.touchCount == 2 && gamePlayController.isRestoringZoom == false)
            {
                bool isRotation = false;
                bool didDetermineGesture = false;

                // Both finger ids are fixed here; if either finger lifts, the loop breaks out.
                int fingerId1 = Input.GetTouch(0).fingerId;
                int fingerId2 = Input.GetTouch(1).fingerId;

                float initialDistance = 0;
                float currentDistance = 0;
                Vector2 initialVector = Vector2.zero;
                Vector2 currentVector = Vector2.zero;

                while (Input.touchCount == 2 && gamePlayController.isRestoringZoom == false)
                {
                    Vector2 position1;
                    if (!GetPositionForFingerId(fingerId1, out position1))
                    {
                        break;
                    }
                    Vector2 position2;
                    if (!GetPositionForFingerId(fingerId2, out position2))
                    {
                        break;
                    }
                    currentVector = position2 - position1;
                    currentDistance = currentVector.magnitude;

                    // The first sample only sets the baseline. This path does not yield, so the
                    // next pass re-reads the same frame's positions and measures no change.
                    if (initialDistance == 0)
                    {
                        initialDistance = currentDistance;
                        initialVector = currentVector;
                    }
                    else
                    {
                        // Unsigned angle in degrees between last frame's finger vector and this
                        // one, plus the change in finger spacing in pixels. Both become per-frame
                        // amounts through the speeds and deltaTime.
                        float rawAngle = Vector2.Angle(currentVector, initialVector);
                        float angle = rawAngle * rotationSpeed * Time.deltaTime;

                        float rawDistance = (currentDistance - initialDistance);
                        float distanceToMove = rawDistance * cameraSpeed * Time.deltaTime;

                        float absDistance = Mathf.Abs(rawDistance);

                        float sum = rawAngle + absDistance;

                        // The zoom setting alone picks the gesture: a pinch moves the camera when
                        // zoom is enabled; otherwise the two fingers twist the object.
                        if (gamePlayController.IsZoomEnabled())
                        {
                            didDetermineGesture = true;
                            isRotation = false;
                        }
                        else
                        {
                            didDetermineGesture = true;
                            isRotation = true;
                        }

                        if (!didDetermineGesture)
                        {
                            if (sum > 1)
                            {
                                float angleRatio = angle / sum;
                                float disRatio = absDistance / sum;

                                if (angleRatio > 0.07f)
                                {
                                    isRotation = true;
                                    didDetermineGesture = true;
                                    gamePlayController.ShowDebugMessage("R A: " + angleRatio + " D: " + disRatio + " T: " + sum);
                                }
                                else
                                {
                                    isRotation = false;
                                    didDetermineGesture = true;
                                    gamePlayController.ShowDebugMessage("S A: " + angleRatio + " D: " + disRatio + " T: " + sum);
                                }
                            }
                        }

                        // cross to know if its clockwise or ccw
                        var cross = Vector3.Cross(currentVector, initialVector);
                        // With z = 0 inputs, cross.z equals current.x * initial.y - current.y *
                        // initial.x. A positive value negates the angle, so the twist follows the
                        // direction the fingers turn.
                        if (cross.z > 0)
                        {
                            angle = -angle;
                        }

                        // The baseline moves every frame, so angle and distance are per-frame
                        // increments, not totals since the touch began.
                        initialDistance = currentDistance;
                        initialVector = currentVector;


                        if (didDetermineGesture)
                        {
                            if (!isRotation) // zoom detected
                            {
                                // Clamps the offset to -18..2 and moves the camera only by the
                                // part of the step that fits. Example: offset 1.5 with a step of
                                // 1.0 clamps to 2, so the camera moves 0.5 along its forward axis.
                                float clampedDistance = Mathf.Clamp(cameraDisplacement + distanceToMove, -18f, 2f);

                                float changeDistance = clampedDistance - cameraDisplacement;

                                cameraDisplacement = clampedDistance;

                                Vector3 cameraDistance = cameraTransform.forward * changeDistance;
                                cameraTransform.Translate(cameraDistance, Space.World);

                                didChangeZoom = true;

                                // Stores the new offset with the controller after each step.
                                gamePlayController.SaveCameraDisplacement(cameraDisplacement);
                            }
                            else
                            {
                                // Twists the object about the camera's forward axis, that is,
                                // around the line of sight.
                                transform.RotateAround(transform.position, cameraTransform.forward, angle);
                            }

                        }
                        // Yields only after a measured frame, so each step gets its own deltaTime.
                        yield return null;
                    }
                }
            }
            yield return null;
        }
        // Leaving the coroutine drops any drag speed and lets Update run again.
        currentSpeed = 0;
        isUserInput = false;
    }
}
