// Stand-in for Unity UI's InputField: its text; a new text is told to onValueChanged (no keyboard reaches it; nothing is drawn). A copy starts with no listeners of its own, as a copy made in the engine does.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : MonoBehaviour
    {
        public class OnChangeEvent : UnityEvent<string> { }

        string m_Text = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public string text
        {
            get => m_Text;
            set
            {
                value ??= "";
                if (value == m_Text)
                    return;
                m_Text = value;
                onValueChanged.Invoke(m_Text);
            }
        }

        internal override Object CloneObject()
        {
            var copy = (InputField)base.CloneObject();
            copy.onValueChanged = new OnChangeEvent();
            return copy;
        }
    }
}
