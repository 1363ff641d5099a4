// Stand-in for UnityEngine.Texture and Texture2D: a texture stores its size and pixels; nothing is uploaded.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_Pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y) => m_Pixels[y * width + x];
        public void SetPixel(int x, int y, Color color) => m_Pixels[y * width + x] = color;
        public Color[] GetPixels() => (Color[])m_Pixels.Clone();
        public void Apply() { }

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
            width = image.Width;
            height = image.Height;
            m_Pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = ((height - 1 - y) * width + x) * 4;
                    m_Pixels[y * width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            return true;
        }
    }
}
