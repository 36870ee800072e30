using System.IO;
using System;
using System.Linq;
using SFB;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Renders the scene camera into an offscreen texture, shows it as a preview, then writes it to a
/// PNG and on mobile hands that file to the native share sheet.
/// </summary>
public class ImageShare : MonoBehaviour
{
    public Camera cam;          
    public float width = 1080;
    public float height = 1080;
    [HideInInspector] public RenderTexture rTex;
    public RawImage previewImage;
    private Texture2D savedOutputImage;
    public GameObject ShareCanvas;
    public GameObject DesktopSaveButton;
    public GameObject MobileSaveButton;
    public string ImageFileName;
    public string PersonalMessageText;

    private void Start()
    {
    }

    /// <summary>
    /// Called from the Share button at the end-game
    /// </summary>
    public void OpenShareCanvas()
    {
        // Enable the buttons based on the device we're running on
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            DesktopSaveButton.SetActive(true);
            MobileSaveButton.SetActive(false);
        }
        else if (SystemInfo.deviceType == DeviceType.Handheld)
        {
            MobileSaveButton.SetActive(true);
            DesktopSaveButton.SetActive(false);
        }

        // Generate an output image
        cam.gameObject.SetActive(true);
        // The camera is enabled only around this render, so PreviewImage must run between the two
        // SetActive calls or nothing is drawn.
        PreviewImage();
        ShareCanvas.SetActive(true);
        cam.gameObject.SetActive(false);
    }

    /// <summary>
    /// Saves the texture made by the last preview; if the canvas was closed first, that texture has
    /// been destroyed and cannot be encoded.
    /// </summary>
    public void DesktopSaveImage()
    {
        string filePath = GetOutputFilePath(ImageFileName);

        // Cancelled, early out...
        if (string.IsNullOrEmpty(filePath))
        {
            Debug.LogWarning("Screenshot cancelled.");
            return;
        }
        
        // Save the image to disk at the given file path
        SaveImageToDisk(savedOutputImage, filePath);
    }

    public void MobileSaveImage()
    {
        // On Android and iOS this is a fixed cache path, so each save overwrites the previous file
        // of the same name.
        string filePath = GetOutputFilePath(ImageFileName);
        
        // Cancelled, early out...
        if (string.IsNullOrEmpty(filePath))
        {
            Debug.LogWarning("Screenshot cancelled.");
            return;
        }

        // Save the image to disk at the given file path
        SaveImageToDisk(savedOutputImage, filePath);
        // Show the mobile sharing dialog
        ShareImage(filePath);
    }

    public void PreviewImage()
    {
        // Generate the output image `Texture2D` in-memory
        savedOutputImage = GenerateOutputTexture();

        // Resize the RawImage so we maintain the correct aspect ratio
        float imageAspect = (float)savedOutputImage.width / (float)savedOutputImage.height;
        Vector2 desiredSize = previewImage.rectTransform.sizeDelta;
        // Keeps the height set in the layout and derives the width, e.g. a 300 high box with a
        // 1080x1080 image becomes 300x300.
        previewImage.rectTransform.sizeDelta = new Vector2(desiredSize.y * imageAspect, desiredSize.y);
        previewImage.texture = savedOutputImage;
    }

    public void CloseShareCanvas()
    {
        ShareCanvas.SetActive(false);
        // Frees the texture from the last preview; it is not garbage collected, so skipping this
        // leaks one texture per share.
        Destroy(savedOutputImage);
    }

    public void SaveImageToDisk(Texture2D ss, string filePath)
    {
        // Write the contents of ss to the disk as PNG...
        File.WriteAllBytes(filePath, ss.EncodeToPNG());
    }

    public void ShareImage(string filePath) {
        NativeShare share = new NativeShare().AddFile(filePath);
        share = share.SetSubject("Example Holiday Calendar");
        share = share.SetText(PersonalMessageText);
        share.Share();
    }

    /// <summary>
    /// Returns null or empty when the desktop dialog is cancelled; callers treat that as cancel.
    /// </summary>
    public static string GetOutputFilePath(string fileName)
    {
        string filePath;
        // Android and iOS save to the temporary cache, other platforms show a "Save As..." dialog
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            filePath = System.IO.Path.Combine(Application.temporaryCachePath, fileName + ".png");
        }   
        else
        {
            filePath = StandaloneFileBrowser.SaveFilePanel("Save Image", 
                Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), 
                fileName, 
                "png");
        }

        return filePath;
    }

    public Texture2D GenerateOutputTexture()
    {
        // Clamped to at least 1 so a zero or negative size in the inspector still gives a valid
        // RenderTexture.
        int rtWidth = (int)Mathf.Max(width, 1);
        int rtHeight = (int)Mathf.Max(height, 1);
        
        // The render texture of the last preview is freed before a new one is made.
        Destroy(rTex);
        rTex = new RenderTexture(rtWidth, rtHeight, 16);
        // ReadPixels reads from the active RenderTexture, so this must stay set until after the
        // read below.
        RenderTexture.active = rTex;
        
        // Set correct aspect ratio for the camera

        float initCamAspect = cam.aspect;
        RenderTexture initCamRT = cam.targetTexture;
        // Uses the unclamped floats, so a height of 0 gives an infinite or NaN aspect even though
        // the texture size was clamped.
        cam.aspect = width / height;
        cam.targetTexture = rTex;
        
        // Render what the camera sees to the RenderTexture
        cam.Render();
        
        // Revert the camera to its original settings
        cam.aspect = initCamAspect;
        // The camera is put back before the pixel read; the read depends on RenderTexture.active,
        // not on the camera target.
        cam.targetTexture = initCamRT;

        // Create a new texture that the camera's output will be 
        // written to
        Texture2D outputTex = new Texture2D(rTex.width, rTex.height, TextureFormat.RGB24, false);

        // Write the pixels from the RenderTexture to the Texture2D
        outputTex.ReadPixels(new Rect(0, 0, rTex.width, rTex.height), 0, 0);
        // Apply uploads the read pixels so the texture can be shown in the RawImage.
        outputTex.Apply();
        // The pixels are copied, so the render texture is no longer the render target.
        RenderTexture.active = null;

        return outputTex;
    }
}
