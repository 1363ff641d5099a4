/*
 * Changes the cursor type in LC_CursorManager as the pointer enters, leaves, presses and releases
 * on a UI element, and flags when the pointer is over UI. Enter records the cursor type it
 * replaced so that exit can restore it. Enter, exit and the cursor changes on press and release do
 * nothing while SkillInputManager reports a skill being released (id not 0). Only the left button
 * counts for press and release, and a held left button blocks the enter and exit changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.CodeDom;
using HappyEngine.Base;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

public class UI_CursorTag : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
	public enum_CursorType HoverCursorType;
	public enum_CursorType ChangedCursorType;
	private bool m_bIsLBtnDown = false;
	/// <summary>
	/// Holds the type active before hover; it is reset to NormalAble once exit has restored it.
	/// </summary>
	private enum_CursorType m_HoverSource = enum_CursorType.NormalAble;
	public void OnPointerEnter(PointerEventData eventData)
	{
		if (Singleton<SkillInputManager>.Instance.GetReleasingSkillId() == 0 && !Input.GetMouseButton(0))
		{
			if (Singleton<LC_CursorManager>.Instance.m_eCursorType != HoverCursorType)
			{
				// Recorded only when the type actually changes, so re-entering while the hover
				// type is already set keeps the earlier source.
				m_HoverSource = Singleton<LC_CursorManager>.Instance.m_eCursorType;
				Singleton<LC_CursorManager>.Instance.SetCursorType((int) HoverCursorType, true);
			}
			else
			{
				Singleton<LC_CursorManager>.Instance.SetCursorType((int) HoverCursorType,false);
			}

			Singleton<LC_CursorManager>.Instance.m_bIsInUIZone = true;
			MyInput.m_okOnMouseTouch?.Invoke(Vector3.zero, null, false, Vector3.up);
			
		}
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if (Singleton<SkillInputManager>.Instance.GetReleasingSkillId() == 0 && !Input.GetMouseButton(0) && !m_bIsLBtnDown)
		{
			if (m_HoverSource != HoverCursorType)
			{
				Singleton<LC_CursorManager>.Instance.SetCursorType((int) m_HoverSource, true);
				m_HoverSource = enum_CursorType.NormalAble;
			}

			// While the right button is held, the pointer still counts as inside UI after it
			// leaves.
			if (!Input.GetMouseButton(1))
			{
				Singleton<LC_CursorManager>.Instance.m_bIsInUIZone      = false;
			}

		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (eventData.button != PointerEventData.InputButton.Left)
		{
			return;
		}
		m_bIsLBtnDown = true;
		if (Singleton<SkillInputManager>.Instance.GetReleasingSkillId() == 0)
		{
			Singleton<LC_CursorManager>.Instance.SetCursorType((int) ChangedCursorType, false);
			Singleton<LC_CursorManager>.Instance.m_bIsInUIZone = true;
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (eventData.button != PointerEventData.InputButton.Left)
		{
			return;
		}
		// Cleared even while a skill is being released, so a later exit is not blocked by a stale
		// press.
		m_bIsLBtnDown = false;
		if (Singleton<SkillInputManager>.Instance.GetReleasingSkillId() == 0)
		{
			Singleton<LC_CursorManager>.Instance.m_bIsInUIZone = false;
			Singleton<LC_CursorManager>.Instance.SetCursorType((int) HoverCursorType,false);
		}
	}

	public void OnDisable()
	{
		if (Singleton<LC_CursorManager>.Instance.m_bIsInRoadPart
		    && MyInput.Mo_iMapInstanceType != 3)
		{
			Singleton<LC_CursorManager>.Instance.SetCursorType(1, true);
		}
	}
}
