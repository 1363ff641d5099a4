// Stand-in for Unity UI's Button: its onClick event (nothing is drawn; a click is a call to onClick.Invoke).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        // The game's UI build: whether a press on the button also reaches what lies under it.
        public bool propagateClickEvent { get; set; }
    }
}
