// Stand-in for the engine's textures: a Texture2D keeps its pixels in memory (set, read, resized, raw RGBA32 bytes);
// a RenderTexture is a target nothing draws into, so reading it back gives clear pixels.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20, R8 = 63, RG16 = 62 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, ARGB2101010 = 8, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16 }
    public enum RenderTextureReadWrite { Default = 0, Linear = 1, sRGB = 2 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
        public virtual bool isReadable => false;
        public Vector2 texelSize => new Vector2(width > 0 ? 1f / width : 0f, height > 0 ? 1f / height : 0f);
    }

    public partial class Texture2D : Texture
    {
        private Color[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            base.width = width;
            base.height = height;
            format = textureFormat;
            mipmapCount = mipChain ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(width, height)), 2)) : 1;
            m_Pixels = new Color[width * height];
        }

        private static Texture2D s_White, s_Black;
        public static Texture2D whiteTexture => s_White ??= Filled(Color.white);
        public static Texture2D blackTexture => s_Black ??= Filled(Color.black);
        private static Texture2D Filled(Color c)
        {
            var t = new Texture2D(4, 4);
            for (int i = 0; i < t.m_Pixels.Length; i++) t.m_Pixels[i] = c;
            return t;
        }

        public TextureFormat format { get; private set; }
        public int mipmapCount { get; private set; }
        public override bool isReadable => true;

        public Color GetPixel(int x, int y)
        {
            // Coordinates are clamped whatever wrapMode is set; Unity's GetPixel follows the wrap
            // mode.
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return m_Pixels.Length == 0 ? Color.clear : m_Pixels[y * width + x];
        }
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            m_Pixels[y * width + x] = color;
        }
        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * width - 0.5f, fy = v * height - 0.5f;
            int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
            float tx = fx - x0, ty = fy - y0;
            Color a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
            Color b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
            return Color.Lerp(a, b, ty);
        }
        public Color[] GetPixels() => (Color[])m_Pixels.Clone();
        /// <summary>
        /// The mip level is ignored, so the full-size pixels come back.
        /// </summary>
        public Color[] GetPixels(int miplevel) => GetPixels();
        public Color32[] GetPixels32() => Array.ConvertAll(m_Pixels, c => (Color32)c);
        public void SetPixels(Color[] colors) => Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length));
        public void SetPixels32(Color32[] colors) => SetPixels(Array.ConvertAll(colors, c => (Color)c));
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }

        public bool Resize(int width, int height) => Resize(width, height, format, mipmapCount > 1);
        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            base.width = width;
            base.height = height;
            this.format = format;
            m_Pixels = new Color[width * height];
            return true;
        }

        public void ReadPixels(Rect source, int destX, int destY) => ReadPixels(source, destX, destY, true);
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            // Writes clear pixels instead of copying from the active render target as Unity does;
            // recalculateMipMaps is ignored.
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, Color.clear);
        }

        /// <summary>
        /// Always four bytes per pixel in RGBA order for the base level, whatever format says;
        /// Unity returns the data in the texture's own format, including mip levels.
        /// </summary>
        public byte[] GetRawTextureData()
        {
            var bytes = new byte[m_Pixels.Length * 4];
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                Color32 c = m_Pixels[i];
                bytes[i * 4] = c.r; bytes[i * 4 + 1] = c.g; bytes[i * 4 + 2] = c.b; bytes[i * 4 + 3] = c.a;
            }
            return bytes;
        }
        public void LoadRawTextureData(byte[] data)
        {
            if (data.Length < m_Pixels.Length * 4) throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]);
        }
        public void LoadRawTextureData(IntPtr data, int size)
        {
            var bytes = new byte[size];
            Marshal.Copy(data, bytes, 0, size);
            LoadRawTextureData(bytes);
        }
    }

    public partial class RenderTexture : Texture
    {
        private static readonly List<RenderTexture> s_Pool = new List<RenderTexture>();
        private bool m_Created;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            base.width = width;
            base.height = height;
            this.depth = depth;
            this.format = format;
        }

        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool useMipMap { get; set; }
        public bool IsCreated() => m_Created;
        public bool Create() => m_Created = true;
        public void Release() => m_Created = false;
        public void DiscardContents() { }

        public static RenderTexture GetTemporary(int width, int height) => GetTemporary(width, height, 0);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            RenderTexture rt = s_Pool.Find(t => t.width == width && t.height == height && t.depth == depthBuffer && t.format == format);
            if (rt != null) { s_Pool.Remove(rt); return rt; }
            return new RenderTexture(width, height, depthBuffer, format);
        }
        /// <summary>
        /// Pooled textures are kept until reused; Unity frees temporaries left unused for a few
        /// frames.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp) { if (temp != null && !s_Pool.Contains(temp)) s_Pool.Add(temp); }
    }
}
