// Stand-in for the HUD text library's font base (HUD.Font.BaseFont): the material the font draws with; its atlas holds every glyph (static), so nothing is requested.
using UnityEngine;

namespace HUD.Font
{
    public class BaseFont : ScriptableObject
    {
        public Material FontMaterial;

        public bool IsAtlasStatic => true;

        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
    }
}
