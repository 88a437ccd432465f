// Stand-in of Unity's image assets and renderers (Texture, Texture2D with real pixels, Sprite, Material, Shader, Renderer, ParticleSystem, AssetBundle): nothing is drawn.
using System;
using System.IO;
using StbImageSharp;

namespace UnityEngine
{
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        internal int w, h;
        public virtual int width { get { return w; } }
        public virtual int height { get { return h; } }
        public FilterMode filterMode = FilterMode.Bilinear;
        public int anisoLevel = 1;
    }

    /// <summary>A texture holding its pixels, rows from the bottom up as in Unity.</summary>
    public class Texture2D : Texture
    {
        Color32[] pixels;
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture dimensions must not be negative");
            this.format = format;
            Init(width, height, new Color32[width * height]);
        }

        void Init(int width, int height, Color32[] data) { w = width; h = height; pixels = data; }

        /// <summary>Decodes a PNG or JPG and takes its size and pixels; unreadable data leaves an 8x8 error image (plain magenta) and answers false, as in Unity.</summary>
        public bool LoadImage(byte[] data)
        {
            ImageResult img = null;
            if (data != null && data.Length > 0)
                try { img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha); } catch (Exception) { img = null; }
            if (img == null)
            {
                format = TextureFormat.RGBA32;
                Init(8, 8, new Color32[64]);
                for (int i = 0; i < 64; i++) pixels[i] = new Color32(255, 0, 255, 255);
                return false;
            }
            format = data[0] == 0x89 ? TextureFormat.RGBA32 : TextureFormat.RGB24;
            var px = new Color32[img.Width * img.Height];
            for (int y = 0; y < img.Height; y++)
            {
                int src = (img.Height - 1 - y) * img.Width * 4;
                for (int x = 0; x < img.Width; x++, src += 4)
                    px[y * img.Width + x] = new Color32(img.Data[src], img.Data[src + 1], img.Data[src + 2], img.Data[src + 3]);
            }
            Init(img.Width, img.Height, px);
            return true;
        }

        internal static Texture2D LoadFile(string path)
        {
            var tex = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(path) };
            tex.LoadImage(File.ReadAllBytes(path));
            return tex;
        }

        /// <summary>Outside coordinates repeat, as Unity's default wrap mode does.</summary>
        int Wrap(int v, int size)
        {
            return ((v % size) + size) % size;
        }

        public Color GetPixel(int x, int y)
        {
            if (w == 0 || h == 0) return Color.clear;
            return pixels[Wrap(y, h) * w + Wrap(x, w)];
        }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > w || y + blockHeight > h)
                throw new ArgumentException("Texture rectangle is out of bounds (" + x + "," + y + " " + blockWidth + "x" + blockHeight + " in " + w + "x" + h + ")");
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) result[j * blockWidth + i] = pixels[(y + j) * w + x + i];
            return result;
        }
        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != pixels.Length) throw new ArgumentException("SetPixels called with invalid number of pixels in the array");
            for (int i = 0; i < colors.Length; i++) pixels[i] = Stored(colors[i]);
        }
        Color32 Stored(Color c)
        {
            Color32 v = c;
            if (format == TextureFormat.RGB24) v.a = 255;
            return v;
        }
        /// <summary>Pixels are kept in memory only, so there is nothing to upload.</summary>
        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null) throw new ArgumentNullException("texture");
            if (rect.x < 0 || rect.y < 0 || rect.xMax > texture.width || rect.yMax > texture.height)
                throw new ArgumentException("Could not create sprite: the rectangle lies outside the texture");
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public sealed class Shader : Object
    {
        /// <summary>Any shader name is found: shaders draw nothing here.</summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Material(Shader shader) { name = shader == null ? "" : shader.name; }
    }

    /// <summary>A component that knows the world bounds of what it shows (tk2d sprites, text meshes); Renderer.bounds asks it.</summary>
    internal interface IRendererBounds { Bounds rendererBounds { get; } }

    public class Renderer : Component
    {
        bool isEnabled = true;
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
        public int sortingOrder;
        /// <summary>From a sibling that knows its drawn size, else a unit quad under the transform.</summary>
        public Bounds bounds
        {
            get
            {
                foreach (var c in gameObject.components) if (c is IRendererBounds rb) return rb.rendererBounds;
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>Keeps whether it plays; no particles are made.</summary>
    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    /// <summary>A bundle file opened from disk; its contents are not read.</summary>
    public sealed class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            return new AssetBundle { name = Path.GetFileName(path) };
        }
    }
}
