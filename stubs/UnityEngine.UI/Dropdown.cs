// Stand-in for Unity UI's Dropdown: its options and the chosen index; a new choice is told to onValueChanged (nothing is drawn). A copy starts with no listeners of its own, as a copy made in the engine does.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        int m_Value;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public int value
        {
            get => m_Value;
            set
            {
                int clamped = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
                if (clamped == m_Value)
                    return;
                m_Value = clamped;
                onValueChanged.Invoke(m_Value);
            }
        }

        internal override Object CloneObject()
        {
            var copy = (Dropdown)base.CloneObject();
            copy.onValueChanged = new DropdownEvent();
            copy.options = new List<OptionData>(options);
            return copy;
        }
    }
}
