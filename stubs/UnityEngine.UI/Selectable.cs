// Stand-in for Unity UI's Selectable, the base of interactive controls: whether it takes input.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public enum Transition { }

        public bool interactable { get; set; } = true;

        public virtual bool IsInteractable() => interactable;
    }
}
