// Stand-in for the in-house engine's UI image helpers (HappyEngine.Base): the asset name of the sprite or texture an image shows, or null when it shows none.
using UnityEngine.UI;

namespace HappyEngine.Base
{
    public static class ImageExtensions
    {
        public static string GetImageSpriteFullName(this Image image) => image.sprite != null ? image.sprite.name : null;

        public static string GetRawImageSpriteFullName(this RawImage image) => image.texture != null ? image.texture.name : null;
    }
}
