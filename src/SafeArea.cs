/*
 * Keeps a RectTransform's anchors matched to the screen's safe area. It checks every frame and
 * reapplies only when the reported rectangle changes.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))] public class SafeArea : MonoBehaviour
{
    private Rect LastSafeArea = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
    RectTransform Panel;

    void Awake()
    {
        Panel = GetComponent<RectTransform>();

        Refresh();
    }

    // Update is called once per frame
    void Update()
    {
        Refresh();
    }

    void Refresh()
    {
        Rect safeArea = GetSafeArea();

        if (safeArea != LastSafeArea)
            ApplySafeArea(safeArea);
    }

    Rect GetSafeArea()
    {
        return Screen.safeArea;
    }

    void ApplySafeArea(Rect r)
    {
        LastSafeArea = r;

        // Convert safe area rectangle from absolute pixels to normalised anchor coordinates
        Vector2 anchorMin = r.position;
        // Example: on a 1000 by 2000 screen with a safe area at y 100 and height 1800, the anchors
        // become (0, 0.05) and (1, 0.95).
        Vector2 anchorMax = r.position + r.size;
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;
        Panel.anchorMin = anchorMin;
        Panel.anchorMax = anchorMax;
    }
}
