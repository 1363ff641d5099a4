// Stand-in for UnityEngine.Sprite and UnityEngine.Sprites.DataUtility: a rectangle of a texture with its border; the UVs are worked out from them.
namespace UnityEngine
{
    public enum SpriteMeshType
    {
        FullRect = 0,
        Tight = 1
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        // Left, bottom, right, top, in pixels.
        public Vector4 border { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default)
            => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, border = border };
    }
}

namespace UnityEngine.Sprites
{
    public static class DataUtility
    {
        static Vector4 UV(Sprite sprite, float xMin, float yMin, float xMax, float yMax)
        {
            Texture2D tex = sprite != null ? sprite.texture : null;
            if (tex == null || tex.width == 0 || tex.height == 0)
                return Vector4.zero;
            return new Vector4(xMin / tex.width, yMin / tex.height, xMax / tex.width, yMax / tex.height);
        }

        public static Vector4 GetOuterUV(Sprite sprite)
            => sprite == null ? Vector4.zero : UV(sprite, sprite.rect.xMin, sprite.rect.yMin, sprite.rect.xMax, sprite.rect.yMax);

        // The outer rectangle less the border.
        public static Vector4 GetInnerUV(Sprite sprite)
        {
            if (sprite == null)
                return Vector4.zero;
            Rect r = sprite.rect;
            Vector4 b = sprite.border;
            return UV(sprite, r.xMin + b.x, r.yMin + b.y, r.xMax - b.z, r.yMax - b.w);
        }

        // Sprites are full rectangles here, so no transparent edge is trimmed.
        public static Vector4 GetPadding(Sprite sprite) => Vector4.zero;
    }
}
