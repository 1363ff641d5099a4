/*
 * Shows the m_view object while the pointer is over this element and hides it on exit or disable,
 * but only when m_view is set and mIsShowTips is on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MouseSuspensionTip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] protected GameObject m_view;
        [SerializeField] protected bool mIsShowTips;
    
        private void OnDisable()
        {
            // Hides the tip on disable so it cannot stay visible; null is passed because the
            // handler never reads its event argument.
            OnPointerExit(null);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (m_view != null && mIsShowTips)
            {
                m_view.SetActive(true);
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (m_view != null && mIsShowTips)
            {
                m_view.SetActive(false);
            }
        }
    }
