/*
 * Asset holding one theme's price and the colours that the theme setters read.
 */
using UnityEngine;

[CreateAssetMenu(fileName="ThemePreset", menuName= "Theme Preset")]
public class ThemePreset : ScriptableObject {
    public Price price;
    public Color[] spriteColors;
    public Color[] spriteColorsAlt;
    public Color emptyColor;
    public Color fieldColor;
    public Color text;
    public Color background;
}
