using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class serves as the UI button prefab to spawn into the track list. It holds various public refrences for manipulation via the MusicPlayerUIElement.cs class.
/// </summary>
public class MusicPlayerUITrackButton : MonoBehaviour
{
    /// <summary>
    /// Filled in on the prefab; the UI element reads these references without null checks.
    /// </summary>
    public Button button;
    public Image selector;
    public TextMeshProUGUI title;
}
