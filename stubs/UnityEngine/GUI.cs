// Stand-in for UnityEngine.GUI (immediate-mode GUI): nothing is drawn and no pointer or key reaches a control, so a button is never
// pressed and a text field keeps the text it is given; a window runs its contents function and keeps its rectangle.
namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin { get; set; } = new GUISkin();

        public static bool Button(Rect position, string text) => false;

        public static string TextField(Rect position, string text, int maxLength) => text;

        public static void Label(Rect position, string text) { }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            func(id);
            return clientRect;
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) => Window(id, clientRect, func, text);

        public static void DragWindow() { }

        public static void DragWindow(Rect position) { }

        public static void Label(Rect position, string text, GUIStyle style) { }

        public static Color color { get; set; } = Color.white;


        public static void DrawTexture(Rect position, Texture image) { }
    }
}
