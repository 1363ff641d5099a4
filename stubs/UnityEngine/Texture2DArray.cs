// Stand-in for UnityEngine.Texture2DArray: a stack of same-sized texture layers (nothing is uploaded).
namespace UnityEngine
{
    public sealed class Texture2DArray : Texture
    {
        public int depth { get; }

        public Texture2DArray(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }
    }
}
