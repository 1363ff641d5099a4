// Stand-in for UnityEngine.TextGenerator: lays text out with every character half the font size wide and lines the font size times the spacing high.
namespace UnityEngine
{
    public class TextGenerator
    {
        // The lines after wrapping at the width (when wrapping is on and a width is given), times the line height.
        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            if (string.IsNullOrEmpty(str))
                return 0f;
            float advance = settings.fontSize * 0.5f;
            float width = settings.generationExtents.x;
            bool wrap = settings.horizontalOverflow == HorizontalWrapMode.Wrap && width > 0f && advance > 0f;
            int perLine = wrap ? Mathf.Max(1, (int)(width / advance)) : int.MaxValue;
            int lines = 0;
            foreach (string line in str.Split('\n'))
                lines += wrap ? Mathf.Max(1, (line.Length + perLine - 1) / perLine) : 1;
            return lines * settings.fontSize * settings.lineSpacing;
        }
    }
}
