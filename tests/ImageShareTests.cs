/*
 * Checks the two share components: BuilderShare rendering a saved tree design on a phone, and
 * ImageShare saving its render on a desktop. Share builds the component with a disabled camera, a
 * 300 by 300 preview, a hidden canvas and both save buttons, filling its fields by name through
 * TreeScene.Set. Png reads a written file back as its size and top-right pixel. Dispose puts the
 * platform back to LinuxPlayer because one test switches it to Android.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ImageShareTests : EngineTest
{
    public override void Dispose()
    {
        Application.platform = RuntimePlatform.LinuxPlayer;
        base.Dispose();
    }

    static T Share<T>(float width, float height) where T : MonoBehaviour
    {
        T share = null;
        EngineHost.Build(() =>
        {
            share = new GameObject("Share", typeof(T)).GetComponent<T>();
            var cam = new GameObject("ShareCamera", typeof(Camera)).GetComponent<Camera>();
            // This background colour is the expected image: 0.2, 0.4 and 0.6 of 255 give 51, 102
            // and 153. The PNG is expected with alpha 255 even though this colour's alpha is 0.
            cam.backgroundColor = new Color(0.2f, 0.4f, 0.6f, 0f);
            cam.gameObject.SetActive(false);
            var preview = new GameObject("Preview", typeof(RectTransform), typeof(RawImage)).GetComponent<RawImage>();
            preview.rectTransform.sizeDelta = new Vector2(300f, 300f);
            var canvas = new GameObject("ShareCanvas");
            canvas.SetActive(false);
            object[] fields = { "cam", cam, "previewImage", preview, "ShareCanvas", canvas, "DesktopSaveButton", new GameObject("Desktop"),
                "MobileSaveButton", new GameObject("Mobile"), "width", width, "height", height };
            for (int i = 0; i < fields.Length; i += 2) TreeScene.Set(share, (string)fields[i], fields[i + 1]);
        });
        return share;
    }

    /// <summary>The PNG file's size and the colour of its top right pixel.</summary>
    static string Png(string path)
    {
        var tex = new Texture2D(1, 1);
        Assert.True(tex.LoadImage(File.ReadAllBytes(path)));
        Color32 c = tex.GetPixel(tex.width - 1, tex.height - 1);
        return string.Join(" ", tex.width, tex.height, c.r, c.g, c.b, c.a);
    }

    [Fact]
    public void TreeShareOnAPhoneRendersTheSavedTreeSavesAPngOfTheSetSizeAndSharesIt()
    {
        TreeScene.WriteDesign("TreeBuilderDataX", "ornament1-1", "ornament1-2");
        BuilderShare share = Share<BuilderShare>(64f, 32f);
        BuilderManager tree = TreeScene.Tree();
        share.ShareTree = tree;
        EngineHost.Frame();
        // Before the canvas opens, the saved ornaments are not placed.
        Assert.Equal(0, tree.PlaceablesParent.transform.childCount);
        SystemInfo.deviceType = DeviceType.Handheld;
        Application.platform = RuntimePlatform.Android;

        // The canvas is opened, closed and opened again before saving.
        share.OpenShareCanvas();
        RenderTexture first = share.rTex;
        share.CloseShareCanvas();
        share.OpenShareCanvas();
        share.MobileSaveImage();
        EngineHost.Frame();
        // Opened a second time: the first render texture is freed and none is left the render target.
        Assert.True(first == null && share.rTex != null && RenderTexture.active == null);

        // The two saved ornaments are placed while the canvas is open.
        Assert.Equal(2, tree.PlaceablesParent.transform.childCount);
        Assert.True(share.ShareCanvas.activeSelf && share.MobileSaveButton.activeSelf && !share.DesktopSaveButton.activeSelf);
        Assert.False(share.cam.gameObject.activeSelf);
        // The preview keeps its 300 height and takes the 64 by 32 aspect: 300 × 64 / 32 = 600
        // wide.
        Assert.Equal(new Vector2(600f, 300f), share.previewImage.rectTransform.sizeDelta);
        string png = Path.Combine(Application.temporaryCachePath, "saveimage_treebuilder.png");
        Assert.Equal("64 32 51 102 153 255", Png(png));
        // On Android, the PNG goes to the temporary cache under a fixed name and is handed to
        // NativeShare with a message.
        NativeShare sent = NativeShare.shared.Last();
        Assert.Equal(new[] { png }, sent.files);
        Assert.Contains("decorated this tree", sent.text);

        share.CloseShareCanvas();
        EngineHost.Frame();
        // Closing removes the placed ornaments, but the design file still holds them.
        Assert.Equal(0, tree.PlaceablesParent.transform.childCount);
        Assert.False(share.ShareCanvas.activeSelf);
        Assert.Contains("ornament1-2", File.ReadAllText(Path.Combine(Application.persistentDataPath, "TreeBuilderDataX.json")));
    }

    [Fact]
    public void ImageShareOnADesktopSavesTheRenderAtTheChosenPath()
    {
        ImageShare share = Share<ImageShare>(1080f, 1080f);
        EngineHost.Frame();
        share.OpenShareCanvas();
        Assert.True(share.DesktopSaveButton.activeSelf && !share.MobileSaveButton.activeSelf);

        string chosen = Path.Combine(dataPath, "my pictures", "tree.png");
        Directory.CreateDirectory(Path.GetDirectoryName(chosen));
        // Desktop saving writes straight to the given path, here in a folder with a space, at the
        // set 1080 size.
        share.SaveImageToDisk((Texture2D)share.previewImage.texture, chosen);

        Assert.Equal("1080 1080 51 102 153 255", Png(chosen));
    }
}
