// Stand-in for UnityEngine.EventSystems.BaseInputModule as the game's UI package has it: OnPointerProgress
// reports each pointer button's state (no pointer is attached, so it is never raised); raycastResult is
// the UI under the pointer (Input.mousePosition), cast when asked.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class BaseInputModule : MonoBehaviour
    {
        readonly List<RaycastResult> m_RaycastResult = new List<RaycastResult>();

        public event Action<IButtonState, BaseEventData> OnPointerProgress;

        public IReadOnlyList<RaycastResult> raycastResult
        {
            get
            {
                EventSystem system = GetComponent<EventSystem>();
                if (system != null)
                    system.RaycastAll(new PointerEventData(system) { position = Input.mousePosition }, m_RaycastResult);
                else
                    m_RaycastResult.Clear();
                return m_RaycastResult;
            }
        }
    }
}
