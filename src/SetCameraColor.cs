/*
 * Sets the camera background to the current theme's background colour, then follows theme changes
 * until destroyed.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class SetCameraColor : MonoBehaviour {
    void UpdateColor(ThemePreset theme) {
        GetComponent<Camera>().backgroundColor = theme.background;
    }

    void Start() {
        UpdateColor(ThemeController.Instance.CurrentTheme);
        ThemeController.Instance.ThemeChanged += UpdateColor;
    }

    void OnDestroy() {
        ThemeController.Instance.ThemeChanged -= UpdateColor;
    }
}
