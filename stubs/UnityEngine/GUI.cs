// Stand-in for UnityEngine.GUI (immediate-mode GUI): nothing is drawn and no pointer or key reaches a control, so a button is never
// pressed and a text field keeps the text it is given.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text) => false;

        public static string TextField(Rect position, string text, int maxLength) => text;

        public static void Label(Rect position, string text) { }

        public static void Label(Rect position, string text, GUIStyle style) { }

        public static Color color { get; set; } = Color.white;

        public static GUISkin skin { get; } = new GUISkin();

        public static void DrawTexture(Rect position, Texture image) { }
    }
}
