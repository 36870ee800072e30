using UnityEngine;

using FTRuntime.Internal;

namespace FTRuntime {
/// <summary>
/// Holds imported SWF data and the atlas texture built from it.
/// </summary>
  public class SwfAsset : ScriptableObject {
  /// <summary>
  /// original SWF data in byte array
  /// </summary>
  [HideInInspector]
  public byte[] Data;
  /// <summary>
  /// some kind of string reference to verify the data chunk
  /// </summary>
  [HideInInspector]
  public string Hash;
  /// <summary>
  /// the atlas texture built from the SWF data
  /// </summary>
  [SwfReadOnly]
  public Texture2D Atlas;

  /// <summary>
  /// the settings used on import
  /// </summary>
  [HideInInspector]
  public SwfSettingsData Settings;
  /// <summary>
  /// settings that override the imported ones
  /// </summary>
  [SwfDisplayName("Settings")]
  public SwfSettingsData Overridden;

  /// <summary>
  /// Unity calls Reset when the asset is created or reset, giving empty data and identity settings.
  /// </summary>
  void Reset()
  {
    Data      = new byte[0];
    Hash      = string.Empty;
    Atlas     = null;
    Settings  = SwfSettingsData.identity;
    Overridden = SwfSettingsData.identity;
  }
  }
};
