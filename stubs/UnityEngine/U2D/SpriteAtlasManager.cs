// Stand-in for UnityEngine.U2D.SpriteAtlasManager: the engine asks the listeners of atlasRequested
// for a late-bound atlas (RequestAtlas, the engine's side) and hands what they give to the asker.
using System;

namespace UnityEngine.U2D
{
    public static class SpriteAtlasManager
    {
        public static event Action<string, Action<SpriteAtlas>> atlasRequested;

        // False when nobody listens, as the engine then has no way to get the atlas.
        public static bool RequestAtlas(string tag, Action<SpriteAtlas> action)
        {
            if (atlasRequested == null)
                return false;
            atlasRequested(tag, action);
            return true;
        }
    }
}
