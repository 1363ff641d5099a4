// Stand-in for Unity UI's Scrollbar: a position from 0 to 1 along its direction; a new value is told to onValueChanged (nothing is drawn). A copy starts with no listeners of its own, as a copy made in the engine does.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Scrollbar : MonoBehaviour
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

        public class ScrollEvent : UnityEvent<float> { }

        float m_Value;

        public Direction direction { get; set; }
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();

        public float value
        {
            get => m_Value;
            set
            {
                float clamped = Mathf.Clamp01(value);
                if (clamped == m_Value)
                    return;
                m_Value = clamped;
                onValueChanged.Invoke(m_Value);
            }
        }

        internal override Object CloneObject()
        {
            var copy = (Scrollbar)base.CloneObject();
            copy.onValueChanged = new ScrollEvent();
            return copy;
        }
    }
}
