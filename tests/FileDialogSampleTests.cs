/*
 * Drives three file-dialog samples past their dialogs. Sample builds each sample with its output
 * component already set, Show invokes the private OutputRoutine coroutine on file URLs and pumps
 * frames until the output changes, and Chosen writes a file to hand over as a URL. The text
 * samples are checked for the file contents, the image sample for its orientation and the save
 * sample for the PNG bytes it holds.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The file dialog samples past their dialogs, with the paths a player chose (no test opens a dialog).</summary>
public class FileDialogSampleTests : EngineTest
{
    const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

    static T Sample<T>(Type output) where T : MonoBehaviour
    {
        T sample = null;
        EngineHost.Build(() =>
        {
            sample = new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
            // The public output field is filled inside Build, so the sample already has its target
            // when it wakes.
            typeof(T).GetField("output").SetValue(sample, new GameObject("Output", output).GetComponent(output));
        });
        // One frame lets the sample finish its first-frame setup before any routine is invoked.
        EngineHost.Frame();
        return sample;
    }

    /// <summary>Runs the sample's loading routine on the chosen files' URLs, as its click does after the dialog,
    /// until they are shown (read in the background; five seconds at most).</summary>
    static void Show(MonoBehaviour sample, object urls, Func<bool> shown)
    {
        sample.StartCoroutine((IEnumerator)sample.GetType().GetMethod("OutputRoutine", Private).Invoke(sample, new[] { urls }));
        var clock = System.Diagnostics.Stopwatch.StartNew();
        // Sleeps 1 ms between frames so the background read can finish; if shown() never turns
        // true, the loop stops at 5000 ms and the asserts report the failure.
        while (!shown() && clock.ElapsedMilliseconds < 5000) { System.Threading.Thread.Sleep(1); EngineHost.Frame(); }
    }

    string Chosen(string name, string text)
    {
        // The folder name has a space and the file name has a '#', so the returned absolute URI
        // carries percent-escapes the sample must undo to find the file.
        string path = Path.Combine(dataPath, "chosen files", name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
        return new Uri(path).AbsoluteUri;
    }

    [Fact]
    public void TextSamplesShowTheChosenFiles()
    {
        var one = Sample<CanvasSampleOpenFileText>(typeof(Text));
        var many = Sample<CanvasSampleOpenFileTextMultiple>(typeof(Text));
        Show(one, Chosen("notes #1.txt", "Glögg at eight"), () => one.output.text != "");
        // The multiple sample gets an array of URLs and is expected to join their contents in
        // order with no separator, giving "first second".
        Show(many, new[] { Chosen("a.txt", "first "), Chosen("b.log", "second") }, () => many.output.text != "");

        Assert.Equal("Glögg at eight", one.output.text);
        Assert.Equal("first second", many.output.text);
    }

    [Fact]
    public void ImageSampleShowsTheChosenPngTheRightWayUp()
    {
        string path = Path.Combine(dataPath, "picked.png");
        using (var bmp = new Bitmap(3, 2))
        {
            bmp.SetPixel(0, 0, System.Drawing.Color.Red);
            bmp.SetPixel(2, 1, System.Drawing.Color.Blue);
            bmp.Save(path, System.Drawing.Imaging.ImageFormat.Png);
        }
        var sample = Sample<CanvasSampleOpenFileImage>(typeof(RawImage));
        Show(sample, new Uri(path).AbsoluteUri, () => sample.output.texture != null);

        var tex = (Texture2D)sample.output.texture;
        Assert.Equal(new[] { 3, 2 }, new[] { tex.width, tex.height });
        // System.Drawing counts rows from the top and Unity textures from the bottom, so red at
        // (0,0) and blue at (2,1) in the bitmap must read back at (0,1) and (2,0).
        Assert.Equal(new[] { UnityEngine.Color.red, UnityEngine.Color.blue }, new[] { tex.GetPixel(0, 1), tex.GetPixel(2, 0) });
    }

    [Fact]
    public void SaveImageSampleHasARedPngReadyToWrite()
    {
        var sample = Sample<CanvasSampleSaveFileImage>(typeof(Text));
        // Reads the private byte array by reflection and decodes it with System.Drawing, so the
        // check covers the encoded PNG: 100 by 100 with a red top-right pixel.
        using (var bmp = new Bitmap(new MemoryStream((byte[])typeof(CanvasSampleSaveFileImage).GetField("_textureBytes", Private).GetValue(sample))))
        {
            Assert.Equal(new System.Drawing.Size(100, 100), bmp.Size);
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), bmp.GetPixel(99, 0).ToArgb());
        }
    }
}
