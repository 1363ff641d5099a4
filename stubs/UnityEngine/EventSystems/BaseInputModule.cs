// Stand-in for UnityEngine.EventSystems.BaseInputModule as the game's UI package has it: OnPointerProgress
// reports each pointer button's state (no pointer is attached, so it is never raised).
using System;

namespace UnityEngine.EventSystems
{
    public abstract class BaseInputModule : MonoBehaviour
    {
        public event Action<IButtonState, BaseEventData> OnPointerProgress;
    }
}
