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
    }
}
