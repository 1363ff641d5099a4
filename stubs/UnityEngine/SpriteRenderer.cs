// Stand-in for UnityEngine.SpriteRenderer: the sprite it shows (nothing is drawn).
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
