// Stand-in for the Unity engine (UnityEngine): assets (TextAsset, Sprite, Texture2D, RenderTexture,
// Material, AudioClip), Resources read from the Resources folder copied beside the build, and JsonUtility
// handing on to Newtonsoft.Json. Not Unity: a plain stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
        /// <summary>
        /// Encodes the text again as UTF-8, where Unity gives the file's raw bytes.
        /// </summary>
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
        public override string ToString() { return content; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public partial class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height; format = textureFormat;
            pixels = new Color[width * height];
        }
        public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
        /// <summary>
        /// Apply does nothing here, unlike Unity, which uploads the pixels to the GPU; the pixel
        /// array written by SetPixel is already what GetPixel reads.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public bool Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; return true; }
        /// <summary>Copies pixels from the active RenderTexture (what the last render drew) into this texture.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            // With no active RenderTexture this stub writes black, where Unity reads from the
            // screen.
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, rt != null ? rt.GetPixel((int)source.x + x, (int)source.y + y) : Color.black);
        }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { ReadPixels(source, destX, destY); }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        Color[] pixels;
        public int depth;
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width; this.height = height; this.depth = depth;
            pixels = new Color[width * height];
        }
        internal Color GetPixel(int x, int y) { return x >= 0 && y >= 0 && x < width && y < height ? pixels[y * width + x] : Color.black; }
        internal void Fill(Color c) { for (int i = 0; i < pixels.Length; i++) pixels[i] = c; }
        /// <summary>
        /// Create and Release both do nothing here, because the pixels exist from the constructor
        /// on; Unity's Create allocates GPU memory.
        /// </summary>
        public bool Create() { return true; }
        public void Release() { }
    }


    public class Material : Object
    {
        public Color color = Color.white;
    }

    /// <summary>A sprite: a rectangle of a texture, measured in world units at its pixels per unit.</summary>
    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public float pixelsPerUnit = 100f;
        /// <summary>
        /// The box is always centred at zero, whatever the pivot, where Unity offsets a sprite's
        /// bounds by its pivot.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }

    /// <summary>A sound; its length is what the scene or the placeholder file gives.</summary>
    public class AudioClip : Object
    {
        public float length;
        public int frequency = 44100;
        public int channels = 2;
        public int samples { get { return (int)(length * frequency); } }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency, channels = channels, frequency = frequency };
        }
    }

    /// <summary>Resources: the files of the Resources folder beside the build.</summary>
    public static partial class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        /// <summary>The Resources folder: UNITY_RESOURCES_PATH, by default Resources beside the assembly (where it was built, not a test runner's shadow copy).</summary>
        public static string Root
        {
            get
            {
                string v = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
                return string.IsNullOrEmpty(v) ? Path.Combine(Path.GetDirectoryName(new Uri(typeof(Resources).Assembly.CodeBase).LocalPath), "Resources") : v;
            }
        }

        /// <summary>The files each asset type is read from; a video clip from a placeholder stating its length.</summary>
        static readonly Dictionary<Type, string> extensions = new Dictionary<Type, string>
        {
            { typeof(TextAsset), ".txt .srt" },
            { typeof(Sprite), ".png" },
            { typeof(Texture2D), ".png" },
            { typeof(Video.VideoClip), ".video" },
        };

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*")
                .Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                .OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => Accepts(type, Path.GetExtension(f).ToLowerInvariant()));
            return file == null ? null : LoadFile(file, type);
        }

        static bool Accepts(Type type, string ext)
        {
            return extensions.Any(pair => type.IsAssignableFrom(pair.Key) && pair.Value.Split(' ').Contains(ext));
        }

        static Object LoadFile(string file, Type type)
        {
            string key = file + "|" + type.FullName;
            if (cache.TryGetValue(key, out Object cached)) return cached;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(file);
            Object result;
            // A PNG loaded as Object or Sprite gives a Sprite here, where a plain Unity Load of an
            // image returns its Texture2D.
            if (ext == ".video") result = Video.VideoClip.Read(file);
            else if (ext != ".png") result = new TextAsset(File.ReadAllText(file));
            else if (type.IsAssignableFrom(typeof(Sprite))) result = LoadSprite(file);
            else result = LoadSprite(file).texture;
            result.name = name;
            cache[key] = result;
            return result;
        }

        /// <summary>A sprite whose size is the image's pixel size (read from the PNG header), at 100 pixels per unit.</summary>
        static Sprite LoadSprite(string file)
        {
            byte[] head = new byte[24];
            using (FileStream s = File.OpenRead(file)) s.Read(head, 0, 24);
            int w = 1, h = 1;
            if (head[1] == 'P' && head[2] == 'N' && head[3] == 'G')
            {
                w = head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19];
                h = head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23];
            }
            // The texture gets the PNG's size but no image, so every pixel stays Color(0, 0, 0,
            // 0), where Unity loads the pixels.
            var tex = new Texture2D(w, h) { name = Path.GetFileNameWithoutExtension(file) };
            return Sprite.Create(tex, new Rect(0f, 0f, w, h), new Vector2(0.5f, 0.5f), 100f);
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        /// <summary>The folder's assets of the type, in name order (or the one file the path names).</summary>
        public static Object[] LoadAll(string path, Type type)
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir))
            {
                // A file path gives at most one asset here, where Unity's LoadAll also gives the
                // file's sub-assets, such as each slice of a sprite sheet.
                Object one = Load(path, type);
                return one == null ? new Object[0] : new[] { one };
            }
            return Directory.GetFiles(dir)
                .Where(f => Accepts(type, Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => NameKey(Path.GetFileNameWithoutExtension(f)), StringComparer.Ordinal)
                .Select(f => LoadFile(f, type)).Where(o => o != null).ToArray();
        }
        /// <summary>Name order with numbers compared by value (cardFace_2 before cardFace_10), as a sprite sheet's order.</summary>
        static string NameKey(string name) { return System.Text.RegularExpressions.Regex.Replace(name, @"\d+", m => m.Value.PadLeft(10, '0')); }
    }


    /// <summary>JsonUtility: public and [SerializeField] fields, as Unity's, through Newtonsoft.Json.</summary>
    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var list = new List<MemberInfo>();
                // Fields of a UnityEngine.Object type are dropped here, where Unity writes them as
                // instance IDs.
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !typeof(Object).IsAssignableFrom(f.FieldType)));
                return list;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true; p.Writable = true;
                return p;
            }
        }
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            return obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            return JsonConvert.DeserializeObject(json, type, settings);
        }
    }
}
