// Stand-in for the Unity engine (UnityEngine): Texture2D's PNG encoding and decoding through System.Drawing.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace UnityEngine
{
    public partial class Texture2D
    {
        /// <summary>A real PNG of the pixels (Unity's rows run bottom-up).</summary>
        public byte[] EncodeToPNG()
        {
            using (var bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = GetPixel(x, y);
                        bmp.SetPixel(x, height - 1 - y, System.Drawing.Color.FromArgb(format == TextureFormat.RGB24 ? 255 : c.a, c.r, c.g, c.b));
                    }
                using (var ms = new MemoryStream()) { bmp.Save(ms, ImageFormat.Png); return ms.ToArray(); }
            }
        }

        /// <summary>Reads PNG or JPEG bytes into this texture, resizing it; false when they are no image.</summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                using (var ms = new MemoryStream(data))
                using (var bmp = new Bitmap(ms))
                {
                    Resize(bmp.Width, bmp.Height);
                    for (int y = 0; y < height; y++)
                        for (int x = 0; x < width; x++)
                        {
                            System.Drawing.Color c = bmp.GetPixel(x, height - 1 - y);
                            SetPixel(x, y, new Color32(c.R, c.G, c.B, c.A));
                        }
                }
                return true;
            }
            catch (System.ArgumentException) { return false; }
        }
    }
}
