// Stand-in for UnityEngine.EventSystems.EventSystem (the UI event dispatcher; no events are sent):
// current is the one set, or else the first in the scene; its input module is the one on its object.
// A UI ray cast finds the active raycast-target graphics whose rectangle holds the point (seen
// straight on, as an overlay canvas), the last made first.
using System.Collections.Generic;
using UnityEngine.UI;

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

        public GameObject currentSelectedGameObject { get; private set; }

        // Whether UI is under the pointer (Input.mousePosition).
        public bool IsPointerOverGameObject()
        {
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, results);
            return results.Count > 0;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            Graphic[] graphics = FindObjectsOfType<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                if (g.isActiveAndEnabled && g.raycastTarget && g.rectTransform != null && RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, null))
                    raycastResults.Add(new RaycastResult { gameObject = g.gameObject, screenPosition = eventData.position });
            }
        }
    }
}
