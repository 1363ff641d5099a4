// Stand-in for UnityEngine.EventSystems.EventSystem (the UI event dispatcher; no events are sent):
// current is the one set, or else the first in the scene; its input module is the one on its object.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem s_Current;

        public static EventSystem current
        {
            get => s_Current ? s_Current : FindObjectOfType<EventSystem>();
            set => s_Current = value;
        }

        public BaseInputModule currentInputModule => GetComponent<BaseInputModule>();
    }
}
