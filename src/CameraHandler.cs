/*
 * Lets the player pan and zoom an orthographic camera by touch or mouse, ignoring input that sits
 * over UI elements. Update uses touch handling when touch is supported and the build is not WebGL,
 * and mouse handling otherwise. Both paths feed PanCamera, which turns the screen drag since the
 * last stored position into a world XZ move clamped to fixed bounds. They also feed ZoomCamera,
 * which changes the orthographic size within fixed limits. lastPanPosition, panFingerId,
 * wasZoomingLastFrame and StartedunderUI carry state between frames, so a drag or pinch continues
 * from its previous sample.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

public class CameraHandler : MonoBehaviour, IPointerClickHandler
{

    Camera cam;

    /// <summary>
    /// A drag across the whole screen in one axis moves the camera 20 world units, because the pan
    /// offset is measured in viewport fractions.
    /// </summary>
    static readonly float PanSpeed = 20.0f;
    static readonly float ZoomSpeedTouch = 0.2f;
    static readonly float ZoomSpeedMouse = 5.0f;

    static readonly float[] BoundsX = new float[] { -200f, 200f };
    static readonly float[] BoundsZ = new float[] { -200f, 200f };
    /// <summary>
    /// Lower and upper limits for the orthographic size.
    /// </summary>
    static readonly float[] ZoomBounds = new float[] { 1f, 10f };

    Vector3 lastPanPosition;
    int panFingerId; // Touch mode only

    bool wasZoomingLastFrame; // Touch mode only
    Vector2[] lastZoomPositions; // Touch mode only
    /// <summary>
    /// Set when a drag begins over UI, so that whole drag never pans; it is cleared again on
    /// release.
    /// </summary>
    bool StartedunderUI = false;

    void Awake()
    {
        cam = GetComponent<Camera>();
    }

    void Update()
    {
        if (Input.touchSupported && Application.platform != RuntimePlatform.WebGLPlayer)
        {
            HandleTouch();
        }
        else
        {
            HandleMouse();
        }
    }

    void HandleTouch()
    {

        // While the pointer is over UI nothing is handled this frame, so the stored pan and pinch
        // state stays as it was.
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            switch (Input.touchCount)
            {

                case 1:
                    // Panning
                    // A finger left from a pinch is captured like a new touch, so the pan goes on
                    // from where it is now and not from before the pinch.
                    Touch touch = Input.GetTouch(0);
                    if (touch.phase == TouchPhase.Began || wasZoomingLastFrame)
                    {
                        if (EventSystem.current.IsPointerOverGameObject())
                        {
                            StartedunderUI = true;
                        }
                        else
                        {
                            StartedunderUI = false;
                        }
                        // Storing the position here means the first Moved sample pans only by the
                        // movement made since this point.
                        lastPanPosition = touch.position;
                        panFingerId = touch.fingerId;
                        wasZoomingLastFrame = false;

                    }
                    else if (touch.fingerId == panFingerId && touch.phase == TouchPhase.Moved)
                    {
                        if (!StartedunderUI)
                        {
                            PanCamera(touch.position);
                        }
                    }

                    if (touch.phase == TouchPhase.Ended)
                    {
                        StartedunderUI = false;
                    }

                    break;

                case 2:
                    // Zooming
                    if (!EventSystem.current.IsPointerOverGameObject())
                    {
                        Vector2[] newPositions = new Vector2[] { Input.GetTouch(0).position, Input.GetTouch(1).position };
                        // The first two-finger frame only records positions; zooming starts on the
                        // next frame, once a previous distance exists.
                        if (!wasZoomingLastFrame)
                        {
                            lastZoomPositions = newPositions;
                            wasZoomingLastFrame = true;
                        }
                        else
                        {
                            // Zoom based on the distance between the new positions compared to the 
                            // distance between the previous positions.
                            float newDistance = Vector2.Distance(newPositions[0], newPositions[1]);
                            float oldDistance = Vector2.Distance(lastZoomPositions[0], lastZoomPositions[1]);
                            // Positive when the fingers spread apart; ZoomCamera subtracts offset
                            // times speed, so spreading lowers the size and zooms in. Example:
                            // fingers going from 100 to 150 pixels apart give an offset of 50, and
                            // the size falls by 10 before the 1 to 10 clamp.
                            float offset = newDistance - oldDistance;

                            ZoomCamera(offset, ZoomSpeedTouch);

                            lastZoomPositions = newPositions;
                        }
                    }
                    break;

                default:
                    // Zero touches, or three or more, end any pinch, so the next single touch is
                    // captured as a fresh pan start.
                    wasZoomingLastFrame = false;
                    break;
            }
        }

    }

    void HandleMouse()
    {
        // On mouse down, capture it's position.
        // Otherwise, if the mouse is still down, pan the camera.
        if (Input.GetMouseButtonDown(2))
        {
            if (EventSystem.current.IsPointerOverGameObject())
            {
                StartedunderUI = true;
            }
            else
            {
                StartedunderUI = false;
            }
            lastPanPosition = Input.mousePosition;
        }
        else if (Input.GetMouseButton(2))
        {
            if (!StartedunderUI)
            {
                PanCamera(Input.mousePosition);
            }
        }

        if (Input.GetMouseButtonUp(2))
        {
            StartedunderUI = false;
        }

        // Check for scrolling to zoom the camera
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            float scrollvalue = Input.GetAxis("Mouse ScrollWheel");
            // The scroll axis is scaled by 5; for example, a scroll value of 0.1 lowers the size
            // by 0.5, which zooms in.
            ZoomCamera(scrollvalue, ZoomSpeedMouse);
        }

    }

    void PanCamera(Vector3 newPanPosition)
    {
        // Determine how much to move the camera
        Vector3 offset = cam.ScreenToViewportPoint(lastPanPosition - newPanPosition);
        Vector3 move = new Vector3(offset.x * PanSpeed, 0, offset.y * PanSpeed);

        // Perform the movement
        transform.Translate(move, Space.World);

        // Ensure the camera remains within bounds.
        Vector3 pos = transform.position;
        // Keeps the camera within plus or minus 200 on x and z after the move.
        pos.x = Mathf.Clamp(transform.position.x, BoundsX[0], BoundsX[1]);
        pos.z = Mathf.Clamp(transform.position.z, BoundsZ[0], BoundsZ[1]);
        transform.position = pos;

        // Cache the position
        lastPanPosition = newPanPosition;
    }

    void ZoomCamera(float offset, float speed)
    {
        // Zero input returns before the clamp, so a size set outside 1 to 10 elsewhere is left
        // unchanged until real input arrives.
        if (offset == 0)
        {
            return;
        }

        cam.orthographicSize = Mathf.Clamp(cam.orthographicSize - (offset * speed), ZoomBounds[0], ZoomBounds[1]);
    }

    /// <summary>
    /// Clicks arrive through IPointerClickHandler but trigger no action.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
    }
}
