// Stand-in for Unity UI's Slider: a value kept between minValue and maxValue (nothing is drawn).
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public enum Direction { }

        float m_Value;

        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;

        public float value
        {
            get => m_Value;
            set => m_Value = Mathf.Clamp(value, minValue, maxValue);
        }
    }
}
