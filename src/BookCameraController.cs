/*
 * Pans and zooms a camera over a bounded 2D area and can send it back to a recorded starting view.
 * Start finds the camera and records its orthographic size and position. Each frame, LateUpdate
 * drags the view with the mouse or a single touch, applies the scroll wheel to the size, and
 * clamps the view inside the world limits. It also shows the reset buttons whenever the size
 * differs from the start. ReturnCamera and animateReturnCamera restore the recorded view, and the
 * setters change what they restore to.
 */
using UnityEngine;
using DG.Tweening;

[AddComponentMenu("Scripts/Book View/BookCameraController")]
public class BookCameraController : MonoBehaviour
{
    //Camera to Control
    private Camera controlledCamera;
    
    [Header("Zoom")]
    public float zoomSpeed = 100f;
    /// <summary>
    /// Offsets added to the starting size: y is the lower bound and x the upper, so the default (0,
    /// -200) with a start size of 540 allows 340 to 540, which only zooms in.
    /// </summary>
    public Vector2 zoomLimits = new Vector2(0, -200f);
    public bool doubleClickZooming = true;
    public bool disableZooming = false;
    private readonly float doubleClickMaxDelay = 0.3f;

    public bool disablePanning = false;
    /// <summary>
    /// worldLimits are half extents around the world origin, and the view's edges, not its center,
    /// are kept inside them.
    /// </summary>
    [Header("Movement")]
    public Vector2 worldLimits = new Vector2(1280f, 540f);

    [Header("Animation")]
    public float returnAnimationLength = 0.5f;

    // Reset buttons
    public GameObject DesktopResetCameraButton;
    public GameObject MobileResetCameraButton;

    //Local Variables
    private Transform cameraTransform;
    private float initialZoom;
    private Vector3 initialPosition;
    private Vector3 deltaPosition;
    private Vector3 oldPointerPosition;
    private float doubleClickDelay;
    /// <summary>
    /// True on any frame the pointer is held while panning runs, even when the camera did not move.
    /// </summary>
    private bool inMovement = false;

    void Start()
    {
        //Check and Initialize Camera
        if (controlledCamera == null)
        {
            // Skipped when ReInit runs again, since the camera found the first time is kept.
            controlledCamera = this.gameObject.GetComponent<Camera>();
        }
        if (controlledCamera == null)
        {
            controlledCamera = Camera.main;
        }

        cameraTransform = controlledCamera.transform;
        // This size and position feed the zoom clamp, the reset-button check and both return
        // methods.
        initialZoom = controlledCamera.orthographicSize;
        initialPosition = cameraTransform.position;
    }

    public void ReInit()
    {
        // Takes the current size and position as the new starting view.
        Start();
    }

    void LateUpdate()
    {
        if (!disablePanning && Input.touchCount <= 1)
        {
            inMovement = false;
            //Grab Position on Pointer Down
            if (Input.GetMouseButtonDown(0) || oldPointerPosition == Vector3.forward)
            {
                // Vector3.forward marks a lost anchor, so the anchor is taken afresh from the
                // pointer instead of a stale point that would make the view jump.
                oldPointerPosition = controlledCamera.ScreenToWorldPoint(Input.mousePosition);
            }

            if (Input.GetMouseButton(0))
            {
                inMovement = true;
                //Calculate the Displacement on the Pointer while Pressing
                deltaPosition = oldPointerPosition - controlledCamera.ScreenToWorldPoint(Input.mousePosition);

                // The delta is the grabbed world point minus the point now under the pointer, so
                // moving by it keeps the grabbed point under the pointer.
                if (Mathf.Abs(deltaPosition.x) > 0.001f || Mathf.Abs(deltaPosition.y) > 0.001f)
                {
                    // Example: size 270 and aspect 16:9 give a 540 by 960 view, so with limits
                    // (1280, 540) the center x stays in -800 to 800 and y in -270 to 270.
                    float cameraHeight = controlledCamera.orthographicSize * 2;
                    float cameraWidth = controlledCamera.aspect * cameraHeight;

                    //Limit Camera in the World Limits
                    cameraTransform.position = new Vector3(Mathf.Clamp(cameraTransform.position.x + deltaPosition.x, (-worldLimits.x) + (cameraWidth / 2), worldLimits.x - (cameraWidth / 2)),
                                                           Mathf.Clamp(cameraTransform.position.y + deltaPosition.y, (-worldLimits.y) + controlledCamera.orthographicSize, worldLimits.y - controlledCamera.orthographicSize),
                                                           cameraTransform.position.z);

                    // Read again after moving, because the world point under a still pointer
                    // shifts with the camera.
                    oldPointerPosition = controlledCamera.ScreenToWorldPoint(Input.mousePosition);
                }
            }
        }
        else if (Input.touchCount > 1)
        {
            // The anchor is grabbed again once one finger is left.
            oldPointerPosition = Vector3.forward;
        }

        // A positive scroll lowers the size and zooms in; the position is clamped again because a
        // larger view needs more room from the limits.
        if (!disableZooming)
        {
            //Change Zoom with Mouse Wheel
            controlledCamera.orthographicSize -= zoomSpeed * Input.GetAxis("Mouse ScrollWheel");

            //Limit Camera's Zoom
            controlledCamera.orthographicSize = Mathf.Clamp(controlledCamera.orthographicSize, initialZoom + zoomLimits.y, initialZoom + zoomLimits.x);

            float cameraHeight = controlledCamera.orthographicSize * 2;
            float cameraWidth = controlledCamera.aspect * cameraHeight;

            cameraTransform.position = new Vector3(Mathf.Clamp(cameraTransform.position.x, (-worldLimits.x) + (cameraWidth / 2), worldLimits.x - (cameraWidth / 2)),
                                                     Mathf.Clamp(cameraTransform.position.y, (-worldLimits.y) + controlledCamera.orthographicSize, worldLimits.y - controlledCamera.orthographicSize),
                                                     cameraTransform.position.z);
        }

        // Exact comparison, so any size off the start keeps the buttons shown; both buttons must
        // be assigned, as they are set every frame.
        if (controlledCamera.orthographicSize == initialZoom)
        {
            DesktopResetCameraButton.SetActive(false);
            MobileResetCameraButton.SetActive(false);
        } else {
            DesktopResetCameraButton.SetActive(true);
            MobileResetCameraButton.SetActive(true);
        }
    }

    public bool IsCameraMoved()
    {
        return inMovement;
    }

    public void ReturnCamera(bool resetZoom = false)
    {
        // Not clamped here; LateUpdate clamps it next frame when zooming is enabled.
        cameraTransform.position = initialPosition;

        if (resetZoom)
        {
            controlledCamera.orthographicSize = initialZoom;
        }
    }
    
    public void animateReturnCamera() 
    {
        // Tweens the controlled camera, as ReturnCamera moves it, which may be Camera.main.
        cameraTransform.DOMove (initialPosition, this.returnAnimationLength, false);
        
        // Uses the same length as the move so both end together.
        controlledCamera.DOOrthoSize (this.initialZoom, this.returnAnimationLength);
    }

    public void SetInitialZoom(float _initialZoom)
    {
        // The zoom bounds move with this value, since they are offsets from it.
        initialZoom = _initialZoom;
    }
    public void SetInitialPosition(Vector3 _initialPosition)
    {
        initialPosition = _initialPosition;
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        // During play the box is centered on the recorded start position; in the editor it follows
        // this object.
        Gizmos.DrawWireCube(Application.isPlaying ? initialPosition : transform.position, new Vector3(worldLimits.x * 2, worldLimits.y * 2, 0));
    }
}
