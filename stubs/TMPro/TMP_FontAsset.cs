// Stand-in for TextMesh Pro's TMP_FontAsset: a font asset with its atlas texture and fallback list (nothing is rasterised).
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
        public Texture2D atlasTexture { get; set; }
        public List<TMP_FontAsset> fallbackFontAssetTable { get; set; } = new List<TMP_FontAsset>();
    }
}
