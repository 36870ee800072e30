using DG.Tweening;
using UnityEngine;

/// <summary>
/// The camera of the scrolling scenes: dragging the pointer pans it within its world limits
/// unless LockCamera is set, and ScrollTo moves it smoothly.
/// </summary>
[RequireComponent(typeof(Camera))]
public class ScrollingSceneCamera : MonoBehaviour
{
    public bool LockCamera = false;
    public Vector2 minPosition = new Vector2(-10f, -10f);
    public Vector2 maxPosition = new Vector2(10f, 10f);

    Camera cam;
    Vector3 dragOrigin;
    bool dragging;

    void Awake()
    {
        cam = GetComponent<Camera>();
    }

    void Update()
    {
        if (LockCamera || !Input.GetMouseButton(0))
        {
            dragging = false;
            return;
        }

        // The world point under the pointer stays under it while dragging.
        Vector3 pointer = cam.ScreenToWorldPoint(Input.mousePosition);
        if (!dragging)
        {
            dragging = true;
            dragOrigin = pointer;
            return;
        }
        transform.position = Clamp(transform.position + dragOrigin - pointer);
    }

    Vector3 Clamp(Vector3 position)
    {
        return new Vector3(Mathf.Clamp(position.x, minPosition.x, maxPosition.x),
            Mathf.Clamp(position.y, minPosition.y, maxPosition.y), position.z);
    }

    public void ScrollTo(Vector3 position, float seconds)
    {
        transform.DOMove(position, seconds).SetEase(Ease.InOutQuad);
    }
}
