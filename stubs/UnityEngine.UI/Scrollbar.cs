// Stand-in for Unity UI's Scrollbar: a value from 0 to 1 whose changes are sent to onValueChanged (nothing is drawn).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Scrollbar : MonoBehaviour
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

        public class ScrollEvent : UnityEvent<float> { }

        float m_Value;

        public Direction direction { get; set; } = Direction.LeftToRight;
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();

        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == m_Value)
                    return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
