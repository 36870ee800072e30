/*
 * Renders a second BuilderManager's design through a dedicated camera into an image for preview,
 * saving and sharing. Opening rebuilds the design from its file, turns the camera on just long
 * enough for GenerateOutputTexture to render and copy into savedOutputImage, then shows the
 * canvas. Closing clears the design without saving and destroys that texture. The save actions
 * write the stored texture as PNG to a path chosen per platform, and the mobile action then passes
 * the file to NativeShare.
 */
using SFB;
using UnityEngine;
using UnityEngine.UI;

public class BuilderShare : MonoBehaviour
{
    public Camera cam;
    [HideInInspector]
    public RenderTexture rTex;

    public RawImage previewImage;

    public float width = 1080f;
    public float height = 1080f;

    

    Texture2D savedOutputImage;

    public GameObject ShareCanvas;

    public BuilderManager ShareTree;

    public GameObject DesktopSaveButton;
    public GameObject MobileSaveButton;

    private void Start()
    {
        // Empties the share scene without saving, so the stored design file is left unchanged and
        // the first BuildFromFile starts from nothing.
        ShareTree.ClearDesign(false);
    }

    public void OpenShareCanvas()
    {
        // Device types other than Desktop and Handheld leave both buttons as they were.
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            DesktopSaveButton.SetActive(true);
            MobileSaveButton.SetActive(false);
        }
        else if(SystemInfo.deviceType == DeviceType.Handheld)
        {
            MobileSaveButton.SetActive(true);
            DesktopSaveButton.SetActive(false);
        }

        ShareTree.BuildFromFile();
        cam.gameObject.SetActive(true);
        // Must run while the camera is active, before it is switched off again on the next lines.
        PreviewImage();
        ShareCanvas.SetActive(true);
        cam.gameObject.SetActive(false);

    }

    public void DesktopSaveImage()
    {
        string path = GetOutputFilePath("saveimage_treebuilder");

        if (string.IsNullOrEmpty(path))
        {
            Debug.LogWarning("Screenshot cancelled.");
            return;
        }

        SaveImageToDisk(savedOutputImage, path);
    }

    public void MobileSaveImage()
    {
        string path = GetOutputFilePath("saveimage_treebuilder");

        if (string.IsNullOrEmpty(path))
        {
            Debug.LogWarning("Screenshot cancelled.");
            return;
        }

        SaveImageToDisk(savedOutputImage, path);

        ShareImage(path);
    }

    public void PreviewImage()
    {
        // Later saves reuse this texture rather than rendering again.
        savedOutputImage = GenerateOutputTexture();

        float aspect = (float)savedOutputImage.width / (float)savedOutputImage.height;
        Vector2 currentSD = previewImage.rectTransform.sizeDelta;
        // Keeps the preview's height and derives its width from the texture aspect; at the default
        // 1080 by 1080 the preview becomes square.
        previewImage.rectTransform.sizeDelta = new Vector2(currentSD.y * aspect, currentSD.y);

        //Force display of image we saved
        previewImage.texture = savedOutputImage;
    }

    public void CloseShareCanvas()
    {
        ShareTree.ClearDesign(false);
        ShareCanvas.SetActive(false);

        // The texture is destroyed here, so saving only works between opening and closing the
        // canvas.
        Destroy(savedOutputImage);
    }

    #region ImageHandlers

    public void SaveImageToDisk(Texture2D ss, string filePath)
    {
        System.IO.File.WriteAllBytes(filePath, ss.EncodeToPNG());
    }

    public void ShareImage(string filePath)
    {

        new NativeShare()
        .AddFile(filePath)
        .SetSubject("Galvonia Welsatec Nordic Advent Calendar").SetText("I decorated this tree in the Galvonia Welsatec Nordic Advent Calendar")
        .Share();
    }

    /// <summary>
    /// On Android and iOS the file goes to the temporary cache without asking; other platforms open
    /// a save dialog in the pictures folder. Callers treat a null or empty result as cancelled.
    /// </summary>
    public static string GetOutputFilePath(string fileName)
    {
        string path;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            path = System.IO.Path.Combine(Application.temporaryCachePath, fileName + ".png");
        }
        else
        {
            path = StandaloneFileBrowser.SaveFilePanel("Save Image", System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures), fileName, "png");
        }
        return path;
    }

    //Create a texture for the image of a scale we want
    public Texture2D GenerateOutputTexture()
    {
        // Clamps each side to at least 1 pixel before building the render texture.
        int width = (int)Mathf.Max(this.width, 1);
        int height = (int)Mathf.Max(this.height, 1);

        //Generate the texture we are going to render, in place of the last one
        Destroy(rTex);
        rTex = new RenderTexture(width, height, 16);
        // ReadPixels below copies from the active render texture, so rTex must be active before
        // that read.
        RenderTexture.active = rTex;

        //Force a render to the texture
        float oldCamAspect = cam.aspect;
        RenderTexture oldCamTarget = cam.targetTexture;
        // Uses the unclamped floats, so the aspect matches the requested size; 1080/1080 gives 1.
        cam.aspect = this.width / this.height;
        cam.targetTexture = rTex;
        cam.Render();
        
        //Reset camera's rendering mode
        cam.aspect = oldCamAspect;
        // Restores the camera's own settings after this single render.
        cam.targetTexture = oldCamTarget;

        //Get the pixels from the render texture and apply them to a texture so we can save it to a file
        Texture2D output = new Texture2D(rTex.width, rTex.height, TextureFormat.RGB24, false);
        output.ReadPixels(new Rect(0, 0, rTex.width, rTex.height), 0, 0);
        output.Apply();
        // The pixels are copied, so the render texture is no longer the render target.
        RenderTexture.active = null;

        //Return the new texture
        return output;
    }

    #endregion
}
