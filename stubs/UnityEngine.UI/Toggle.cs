// Stand-in for Unity UI's Toggle: its on/off state; a change is told to onValueChanged (nothing is drawn). A copy starts with no listeners of its own, as a copy made in the engine does.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour
    {
        public enum ToggleTransition { }

        public class ToggleEvent : UnityEvent<bool> { }

        bool m_IsOn = true;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (value == m_IsOn)
                    return;
                m_IsOn = value;
                onValueChanged.Invoke(m_IsOn);
            }
        }

        internal override Object CloneObject()
        {
            var copy = (Toggle)base.CloneObject();
            copy.onValueChanged = new ToggleEvent();
            return copy;
        }
    }
}
