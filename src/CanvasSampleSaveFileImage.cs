/*
 * Builds a solid red 100x100 PNG once in Awake and lets a button save those bytes to a path chosen
 * in a save dialog. The encoded bytes are kept in _textureBytes, so each click writes the same
 * image without rebuilding it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SFB;
using System.IO;

[RequireComponent(typeof(Button))]
public class CanvasSampleSaveFileImage : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
    }

    private byte[] _textureBytes;

    public Text output;

    void Awake()
    {
        // Make red 100x100 RGB24 texture and encode it into PNG formatted byte[] array
        var width = 100;
        var height = 100;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        for (var i = 0; i < width; ++i)
        {
            for (var j = 0; j < height; ++j)
            {
                tex.SetPixel(i, j, Color.red);
            }
        }
        tex.Apply();

        _textureBytes = tex.EncodeToPNG();
        // The Texture2D is only needed for encoding; destroying it frees it while the PNG bytes
        // stay in the field.
        Destroy(tex);
    }

    void Start()
    {
        var button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }
    public void OnClick()
    {
        // Saving
        var path = StandaloneFileBrowser.SaveFilePanel("Title", "", "sample", "png");
        // A null or empty path writes nothing.
        if (!string.IsNullOrEmpty(path))
        {
            File.WriteAllBytes(path, _textureBytes);
        }
    }

}
