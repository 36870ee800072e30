using System;
using UnityEngine;

/// <summary>
/// The scene's theme holder: its themes come from a ThemesCollection, and a change of theme is
/// told to SetThemeColor and SetCameraColor.
/// </summary>
public class ThemeController : MonoBehaviour {
    static ThemeController instance;

    public static ThemeController Instance {
        get {
            if (!instance) {
                instance = FindObjectOfType<ThemeController>();
            }
            return instance;
        }
    }

    public ThemesCollection themes;
    public event Action<ThemePreset> ThemeChanged;

    ThemePreset currentTheme;

    /// <summary>
    /// The collection's first theme until another is set.
    /// </summary>
    public ThemePreset CurrentTheme {
        get { return currentTheme ? currentTheme : themes.themes[0]; }
        set {
            currentTheme = value;
            ThemeChanged?.Invoke(value);
        }
    }
}
