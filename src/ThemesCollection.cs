/*
 * Asset listing the theme presets that are available.
 */
using UnityEngine;

[CreateAssetMenu(fileName="ThemesCollection", menuName= "Themes Collection")]
public class ThemesCollection : ScriptableObject {
    public ThemePreset[] themes;
}
