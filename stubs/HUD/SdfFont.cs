// Stand-in for the HUD text library's SDF font (HUD.Font): a glyph table with metrics and atlas UVs per character, its atlas texture and fallback fonts.
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace HUD.Font
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    // One glyph: its box relative to the pen position, how far the pen moves, and its atlas UVs.
    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;
        public float advance;
        public int minX, minY, maxX, maxY;
        public Vector2 uvBottomLeft, uvTopLeft, uvTopRight, uvBottomRight;
    }

    public class SdfFont : BaseFont
    {
        // Glyphs at size 0, the font's own size; a request at another size is scaled from it.
        public readonly Dictionary<char, CharacterInfo> characters = new Dictionary<char, CharacterInfo>();
        public int baseSize = 32;
        public TMP_FontAsset sourceFont;
        public Vector2 charExtent;

        public void Init(TMP_FontAsset fontAsset, Vector2 kCharExt)
        {
            sourceFont = fontAsset;
            charExtent = kCharExt;
            name = fontAsset != null ? fontAsset.name : "";
        }

        public List<TMP_FontAsset> GetFallbackFont() => sourceFont != null ? sourceFont.fallbackFontAssetTable : null;

        public Texture2D GetFontAtlasTex() => sourceFont != null ? sourceFont.atlasTexture : null;

        public bool HasCharacter(char c) => characters.ContainsKey(c);

        public bool GetCharacterInfo(char c, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal, char preChar = '\0')
        {
            if (!characters.TryGetValue(c, out info))
                return false;
            if (size > 0 && size != baseSize)
            {
                float k = (float)size / baseSize;
                info.advance *= k;
                info.minX = Mathf.RoundToInt(info.minX * k);
                info.minY = Mathf.RoundToInt(info.minY * k);
                info.maxX = Mathf.RoundToInt(info.maxX * k);
                info.maxY = Mathf.RoundToInt(info.maxY * k);
                info.size = size;
            }
            info.style = style;
            return true;
        }
    }
}
