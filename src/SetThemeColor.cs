/*
 * Colours the attached UI Graphic from the active theme at Start and again on every theme change,
 * using colorType to pick the theme colour. It unsubscribes when destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Graphic))]
public class SetThemeColor : MonoBehaviour {
    [SerializeField] ColorType colorType;
    [SerializeField] int index;

    void UpdateColor(ThemePreset theme) {
        var graphic = GetComponent<Graphic>();
        switch (colorType) {
            case ColorType.Text:
                graphic.color = theme.text;
                break;
            case ColorType.Background:
                graphic.color = theme.background;
                break;
            case ColorType.Field:
                graphic.color = theme.fieldColor;
                break;
            case ColorType.Sprite:
                // index is clamped into the array: 7 with five colours uses the last one, and -1
                // uses the first.
                graphic.color = theme.spriteColors[Mathf.Clamp(index, 0, theme.spriteColors.Length - 1)];
                break;
            case ColorType.Empty:
                graphic.color = theme.emptyColor;
                break;
            default:
                // Any colorType without a case, including Label, ends up here and throws.
                throw new ArgumentOutOfRangeException();
        }
    }

    void Start() {
        UpdateColor(ThemeController.Instance.CurrentTheme);
        ThemeController.Instance.ThemeChanged += UpdateColor;
    }

    void OnDestroy() {
        ThemeController.Instance.ThemeChanged -= UpdateColor;
    }

    enum ColorType {
        Text,
        Background,
        Field,
        Label,
        Sprite,
        Empty
    }
}
