// Stand-in for UnityEngine.Texture and Texture2D: a texture stores its size, format and pixels; nothing is uploaded.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        // Row by row from the bottom-left corner; null for a texture kind that keeps no pixels.
        internal Color[] pixels;

        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public virtual Experimental.Rendering.GraphicsFormat graphicsFormat => Experimental.Rendering.GraphicsFormat.None;

        internal void Allocate(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color[w * h];
        }

        internal Color[] Read(int x, int y, int w, int h)
        {
            var result = new Color[w * h];
            for (int j = 0; j < h; j++)
                System.Array.Copy(pixels, (y + j) * width + x, result, j * w, w);
            return result;
        }

        internal void Write(int x, int y, int w, int h, IList<Color> colors)
        {
            for (int j = 0; j < h; j++)
                for (int i = 0; i < w; i++)
                    pixels[(y + j) * width + x + i] = colors[j * w + i];
        }
    }

    public sealed class Texture2D : Texture
    {
        public enum EXRFlags { }

        static Texture2D s_Black;

        public TextureFormat format { get; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height, textureFormat, mipChain) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            Allocate(width, height);
        }

        // A 4x4 black texture with zero alpha, as Unity's.
        public static Texture2D blackTexture => s_Black ??= new Texture2D(4, 4);
        static Texture2D s_White;
        // Unity's 4x4 white texture (its pixels are not read here).
        public static Texture2D whiteTexture => s_White ??= new Texture2D(4, 4) { name = "UnityWhite" };

        public override Experimental.Rendering.GraphicsFormat graphicsFormat => format switch
        {
            TextureFormat.RGBA32 => Experimental.Rendering.GraphicsFormat.R8G8B8A8_SRGB,
            TextureFormat.ARGB32 => Experimental.Rendering.GraphicsFormat.B8G8R8A8_SRGB,
            TextureFormat.RGB24 => Experimental.Rendering.GraphicsFormat.R8G8B8_SRGB,
            TextureFormat.DXT5 => Experimental.Rendering.GraphicsFormat.RGBA_DXT5_SRGB,
            _ => Experimental.Rendering.GraphicsFormat.None,
        };

        public Color GetPixel(int x, int y) => pixels[y * width + x];
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) => Read(x, y, blockWidth, blockHeight);
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) => Write(x, y, blockWidth, blockHeight, colors);
        public Color32[] GetPixels32() => System.Array.ConvertAll(pixels, c => (Color32)c);
        public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors) =>
            Write(x, y, blockWidth, blockHeight, System.Array.ConvertAll(colors, c => (Color)c));
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }

        // Raw bytes in the texture's format (RGB24: 3 a pixel, RGBA32: 4), rows from the bottom.
        public void LoadRawTextureData(byte[] data)
        {
            int size = format == TextureFormat.RGB24 ? 3 : 4;
            if (data.Length < pixels.Length * size)
                throw new System.ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = new Color32(data[i * size], data[i * size + 1], data[i * size + 2], size == 4 ? data[i * size + 3] : (byte)255);
        }

        // Places the rects in rows, in the given order, inside an atlasSize square; false when they
        // do not all fit.
        public static bool GenerateAtlas(Vector2[] sizes, int padding, int atlasSize, List<Rect> results)
        {
            results.Clear();
            int x = 0, y = 0, rowHeight = 0;
            foreach (Vector2 size in sizes)
            {
                int w = (int)size.x, h = (int)size.y;
                if (x > 0 && x + w > atlasSize)
                {
                    x = 0;
                    y += rowHeight + padding;
                    rowHeight = 0;
                }
                if (x + w > atlasSize || y + h > atlasSize)
                    return false;
                results.Add(new Rect(x, y, w, h));
                x += w + padding;
                rowHeight = Mathf.Max(rowHeight, h);
            }
            return true;
        }

        // Resizes this texture to the smallest power-of-two square that holds the textures (up to
        // maximumAtlasSize), copies them in and returns their rects as fractions of the size;
        // null when they do not fit.
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
        {
            var sizes = System.Array.ConvertAll(textures, t => new Vector2(t.width, t.height));
            var rects = new List<Rect>();
            for (int size = 1; size <= maximumAtlasSize; size *= 2)
            {
                if (!GenerateAtlas(sizes, padding, size, rects))
                    continue;
                Allocate(size, size);
                var uvs = new Rect[textures.Length];
                for (int i = 0; i < textures.Length; i++)
                {
                    Rect r = rects[i];
                    Write((int)r.x, (int)r.y, textures[i].width, textures[i].height, textures[i].pixels);
                    uvs[i] = new Rect(r.x / size, r.y / size, r.width / size, r.height / size);
                }
                return uvs;
            }
            return null;
        }

        // PNG or JPG bytes (decoded by StbImageSharp) become the texture's size and pixels, rows
        // bottom-up as the engine keeps them; other bytes leave the texture as it was and give false.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0)
                return false;
            StbImageSharp.ImageResult image;
            try
            {
                image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (System.Exception)
            {
                return false;
            }
            if (image == null)
                return false;
            Allocate(image.Width, image.Height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = ((height - 1 - y) * width + x) * 4;
                    pixels[y * width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            return true;
        }
    }
}
