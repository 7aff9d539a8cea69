// Stand-in for Unity's assets: Resources read from the project's Resources folder, TextAsset,
// Sprite, Texture2D and RenderTexture as plain pixel buffers (EncodeToPNG/LoadImage read and write
// real PNG), Camera and Material that hold values and render nothing, AudioClip and VideoClip with
// their lengths.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; }
        public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }
        internal TextAsset(byte[] data) { bytes = data; }
        public override string ToString() => text;
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureFormat { ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        internal Color32[] m_pixels = new Color32[0];
        internal void Resize(int w, int h) { width = w; height = h; m_pixels = new Color32[w * h]; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { Resize(width, height); }
        /// <summary>
        /// The format and mip-chain arguments are ignored in this stub, where every texture is one
        /// plain Color32 buffer; Unity allocates in the format asked for and builds mipmaps when
        /// asked.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear) : this(width, height) { }
        /// <summary>
        /// Does nothing in this stub, since the pixels already live in the buffer; Unity uploads
        /// pixel changes to the GPU here.
        /// </summary>
        public void Apply() { }

        /// <summary>Copies pixels of the active render texture into this texture.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var src = RenderTexture.active;
            // With no active render texture this stub leaves the texture unchanged, unlike Unity,
            // which then reads from the screen.
            if (src == null) return;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (sx < src.width && sy < src.height && dx < width && dy < height)
                        m_pixels[dy * width + dx] = src.m_pixels[sy * src.width + sx];
                }
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        /// <summary>
        /// The depth argument is ignored here; Unity gives the render texture a depth buffer of
        /// that many bits.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { Resize(width, height); }
        public bool Create() { if (m_pixels.Length != width * height) Resize(width, height); return true; }
        /// <summary>
        /// Frees nothing in this stub; in Unity it releases the render texture's hardware
        /// resources.
        /// </summary>
        public void Release() { }
    }

    public static class ImageConversion
    {
        static readonly uint[] s_crc = Enumerable.Range(0, 256).Select(n =>
        {
            uint c = (uint)n;
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
            return c;
        }).ToArray();

        static void Chunk(BinaryWriter w, string type, byte[] data)
        {
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFFu;
            foreach (var b in body) crc = s_crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
            WriteBig(w, (uint)data.Length);
            w.Write(body);
            WriteBig(w, crc ^ 0xFFFFFFFFu);
        }

        static void WriteBig(BinaryWriter w, uint v) => w.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
        internal static uint ReadBig(byte[] d, int i) => (uint)(d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]);

        /// <summary>An RGBA PNG of the texture's pixels (rows bottom-up in the buffer, top-down in the file).</summary>
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            var raw = new MemoryStream();
            for (int y = tex.height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < tex.width; x++)
                {
                    var p = tex.m_pixels[y * tex.width + x];
                    raw.Write(new[] { p.r, p.g, p.b, p.a }, 0, 4);
                }
            }
            var data = raw.ToArray();
            var z = new MemoryStream();
            z.WriteByte(0x78); z.WriteByte(0x01);
            using (var d = new DeflateStream(z, CompressionLevel.Fastest, true)) d.Write(data, 0, data.Length);
            uint a = 1, b = 0;
            foreach (var x in data) { a = (a + x) % 65521; b = (b + a) % 65521; }
            var zw = new BinaryWriter(z);
            WriteBig(zw, b << 16 | a);
            var png = new MemoryStream();
            var w = new BinaryWriter(png);
            w.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var head = new MemoryStream();
            var hw = new BinaryWriter(head);
            WriteBig(hw, (uint)tex.width); WriteBig(hw, (uint)tex.height);
            hw.Write(new byte[] { 8, 6, 0, 0, 0 });
            Chunk(w, "IHDR", head.ToArray());
            Chunk(w, "IDAT", z.ToArray());
            Chunk(w, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>Reads an 8-bit RGBA or RGB PNG without filters other than none, as EncodeToPNG writes; resizes the texture.</summary>
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            if (data == null || data.Length < 33 || data[0] != 137 || data[1] != 80) return false;
            int w = (int)ReadBig(data, 16), h = (int)ReadBig(data, 20), channels = data[25] == 6 ? 4 : 3;
            var idat = new MemoryStream();
            for (int i = 8; i + 8 <= data.Length;)
            {
                int len = (int)ReadBig(data, i);
                if (Encoding.ASCII.GetString(data, i + 4, 4) == "IDAT") idat.Write(data, i + 8, len);
                i += 12 + len;
            }
            var packed = idat.ToArray();
            var raw = new MemoryStream();
            using (var d = new DeflateStream(new MemoryStream(packed, 2, packed.Length - 2), CompressionMode.Decompress)) d.CopyTo(raw);
            var px = raw.ToArray();
            tex.Resize(w, h);
            int stride = w * channels + 1;
            for (int y = 0; y < h && (y + 1) * stride <= px.Length; y++)
                for (int x = 0; x < w; x++)
                {
                    int i = y * stride + 1 + x * channels;
                    tex.m_pixels[(h - 1 - y) * w + x] = new Color32(px[i], px[i + 1], px[i + 2], channels == 4 ? px[i + 3] : (byte)255);
                }
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot is ignored, unlike Unity, which stores it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture.name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            m_floats = new Dictionary<string, float>(source.m_floats);
            m_textures = new Dictionary<string, Texture>(source.m_textures);
        }
        public float GetFloat(string prop) => m_floats.TryGetValue(prop, out var v) ? v : 0f;
        public void SetFloat(string prop, float value) => m_floats[prop] = value;
        public Texture GetTexture(string prop) => m_textures.TryGetValue(prop, out var t) ? t : null;
        public void SetTexture(string prop, Texture value) => m_textures[prop] = value;
        /// <summary>The names of the properties set so far, of the type asked for.</summary>
        public string[] GetPropertyNames(MaterialPropertyType type) =>
            (type == MaterialPropertyType.Float ? m_floats.Keys : type == MaterialPropertyType.Texture ? m_textures.Keys : Enumerable.Empty<string>()).ToArray();
    }

    public enum MaterialPropertyType { Float = 0, Texture = 4 }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Gives whichever Camera is found first, unlike Unity, which gives the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
        public RenderTexture targetTexture;
        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        /// <summary>Renders nothing: the target keeps its pixels.</summary>
        public void Render() { }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>Reads the project's Resources folder; art, sound and video are blank placeholders named after the file.</summary>
    public static class Resources
    {
        /// <summary>The Resources folder; by default the one beside the program.</summary>
        public static string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");

        static readonly string[] s_text = { ".txt", ".csv", ".ks", ".json", ".bytes", ".xml", ".html" };
        static readonly string[] s_image = { ".png", ".jpg", ".jpeg", ".psd", ".tga", ".bmp" };
        static readonly string[] s_audio = { ".wav", ".ogg", ".mp3" };
        static readonly string[] s_video = { ".mp4", ".webm", ".mov" };
        static readonly string[] s_font = { ".ttf", ".otf" };

        static string[] Extensions(Type t) =>
            t == typeof(TextAsset) ? s_text : t == typeof(Sprite) || t == typeof(Texture2D) || t == typeof(Texture) ? s_image
            : t == typeof(AudioClip) ? s_audio : t == typeof(Video.VideoClip) ? s_video : t == typeof(Font) ? s_font : s_text.Concat(s_image).Concat(s_audio).Concat(s_video).ToArray();

        static IEnumerable<string> Files(string folder)
        {
            var dir = Path.Combine(root, folder);
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal) : new string[0];
        }

        static string Find(string path, Type type)
        {
            var dir = Path.GetDirectoryName(Path.Combine(root, path));
            if (!Directory.Exists(dir)) return null;
            var name = Path.GetFileName(path);
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault(f =>
                string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)
                && Extensions(type).Contains(Path.GetExtension(f).ToLowerInvariant()));
        }

        static Object Make(string file, Type type)
        {
            var ext = Path.GetExtension(file).ToLowerInvariant();
            var name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            if (s_text.Contains(ext)) asset = new TextAsset(File.ReadAllBytes(file));
            else if (s_audio.Contains(ext)) asset = new AudioClip { length = WavLength(file) };
            else if (s_video.Contains(ext)) asset = new Video.VideoClip { length = Mp4Length(file) };
            else if (s_font.Contains(ext)) asset = new Font();
            else
            {
                // Any image comes back as a blank 1×1 texture, not with the file's pixels and size
                // as Unity loads them.
                var tex = new Texture2D(1, 1) { name = name };
                asset = type == typeof(Texture2D) || type == typeof(Texture) ? (Object)tex : Sprite.Create(tex, new Rect(0, 0, 1, 1), Vector2.zero);
            }
            asset.name = name;
            return asset;
        }

        /// <summary>A WAV file's length from its header; 0 for any other file.</summary>
        static float WavLength(string file)
        {
            var d = File.ReadAllBytes(file);
            if (d.Length < 44 || Encoding.ASCII.GetString(d, 0, 4) != "RIFF") return 0f;
            int byteRate = BitConverter.ToInt32(d, 28);
            for (int i = 12; i + 8 <= d.Length; i += 8 + BitConverter.ToInt32(d, i + 4))
                if (Encoding.ASCII.GetString(d, i, 4) == "data") return byteRate == 0 ? 0f : BitConverter.ToInt32(d, i + 4) / (float)byteRate;
            return 0f;
        }

        /// <summary>A video's length from the duration and time scale of its MP4 movie header (mvhd, version 0); 0 for any other file.</summary>
        static double Mp4Length(string file)
        {
            var d = File.ReadAllBytes(file);
            for (int i = 0; i + 24 <= d.Length; i++)
                if (d[i] == 'm' && Encoding.ASCII.GetString(d, i, 4) == "mvhd")
                {
                    uint scale = ImageConversion.ReadBig(d, i + 16), duration = ImageConversion.ReadBig(d, i + 20);
                    return scale == 0 ? 0 : duration / (double)scale;
                }
            return 0;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            var file = Find(path, type);
            return file == null ? null : Make(file, type);
        }
        public static T[] LoadAll<T>(string path) where T : Object =>
            Files(path).Where(f => Extensions(typeof(T)).Contains(Path.GetExtension(f).ToLowerInvariant())).Select(f => Make(f, typeof(T))).OfType<T>().ToArray();
        /// <summary>
        /// Loads synchronously before returning, unlike Unity, which loads in the background.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { asset = Load<T>(path) };
        /// <summary>
        /// Unloads nothing here; Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
        /// <summary>
        /// Returns a new operation without unloading anything, while Unity unloads the assets that
        /// are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}
