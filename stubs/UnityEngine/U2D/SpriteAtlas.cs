// Stand-in for UnityEngine.U2D.SpriteAtlas (a packed set of sprites; nothing is packed here).
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
    }
}
