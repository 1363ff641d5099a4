// Stand-in for TextMesh Pro's input field as the game's TMP package has it: its text (a new text is told to onValueChanged unless
// set without notify; a copy starts with no listeners of its own), and the static onFocusChanged event tells when a field gains
// or loses the keyboard (no field takes focus here, so it is never raised).
using System;
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TMP_InputField : MonoBehaviour
    {
        public enum ContentType { }
        public enum InputType { }
        public enum CharacterValidation { }
        public enum LineType { }

        public class OnChangeEvent : UnityEvent<string> { }

        public static event Action<bool> onFocusChanged;

        string m_Text = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public class SubmitEvent : UnityEvent<string> { }

        // Raised with the text when editing ends (a call to onEndEdit.Invoke here).
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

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

        public void SetTextWithoutNotify(string input) => m_Text = input ?? "";

        internal override UnityEngine.Object CloneObject()
        {
            var copy = (TMP_InputField)base.CloneObject();
            copy.onValueChanged = new OnChangeEvent();
            copy.onEndEdit = new SubmitEvent();
            return copy;
        }
    }
}
