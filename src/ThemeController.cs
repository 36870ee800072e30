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

    int currentIndex;

    public ThemePreset CurrentTheme {
        get { return themes.themes[currentIndex]; }
        set {
            currentIndex = Array.IndexOf(themes.themes, value);
            ThemeChanged?.Invoke(value);
        }
    }
}
