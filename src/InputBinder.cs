/*
 * Connects one named input key from InputSystemManager to the base class's key-down, key-up and
 * click handlers while this component is enabled, and keeps the key's display text current.
 * OnEnable binds and OnDisable unbinds. Obf_xM unbinds before switching keys, so listeners are
 * never left registered under an old key. Each forwarded key event must first pass
 * InputSystemManager.KeyPressedChecker when that delegate is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using HappyEngine;
using HappyEngine.Base;

/// <summary>
/// UI和Input输入的绑定，简化Input输入监听。方便Lua使用
/// 按Input按钮或者UGUI都都可以，同时支持Input长按和点击的监听（忽略其他具体情况的点击如双击等）
/// (更方便的使用PC端测试后的功能，但PC端也可通过长按测试输入)
/// 安卓平台上按住UGUI和按住Input的区别，后者可以外部监听，可以被灵敏度影响
/// </summary>
[LuaWhiteListAttribute]
public class InputBinder : InputBinderBase, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
{
	protected void OnEnable()
	{
		BindInput();
	}

	/// <summary>
	/// 重新绑定Input按键
	/// </summary>
	/// <param name="_inputKey">按键名称，为空时清除绑定</param>
	[LuaExportWhiteListAttribute]
	public void Obf_xM(string _inputKey)
	{
		// Removal looks listeners up by the current m_inputKey, so it must run before the key is
		// replaced.
		UnbindInput();
		m_inputKey = (_inputKey ?? string.Empty);
		if (!string.IsNullOrEmpty(m_inputKey))
		{
			BindInput();
		}
		else
		{
			// BindInput returns early for an empty key, so the shown key text is cleared here by
			// passing null.
			OnKeyCodeChange(null);
		}
	}

	protected void OnDisable()
	{
		UnbindInput();
	}

	/// <summary>
	/// 回调方法
	/// </summary>
	private void OnKeyDown(bool value)
	{
		// A null checker lets every event through; a set checker can veto the event for this key.
		if (!(InputSystemManager.KeyPressedChecker != null) || InputSystemManager.KeyPressedChecker(m_inputKey))
		{
			OnInputKeyDown(value);
		}
	}

	private void OnKeyUp(bool value)
	{
		if (!(InputSystemManager.KeyPressedChecker != null) || InputSystemManager.KeyPressedChecker(m_inputKey))
		{
			OnInputKeyUp(value);
		}
	}

	private void OnKeyClick(bool value)
	{
		if (!(InputSystemManager.KeyPressedChecker != null) || InputSystemManager.KeyPressedChecker(m_inputKey))
		{
			OnInputKeyClick(value);
		}
	}

	protected void BindInput()
	{
		if (string.IsNullOrEmpty(m_inputKey))
		{
			return;
		}
		InputSystemManager instance = HappyEngine.Base.SingletonMonoBehaviour<InputSystemManager>.Instance;
		if (m_bAutoBindInput)
		{
			instance.AddInputListener(m_inputKey, InputEventType.Start, OnKeyDown);
			// OnKeyUp and OnKeyClick both listen on Canceled, so with m_bBindClick one release
			// reaches both handlers.
			instance.AddInputListener(m_inputKey, InputEventType.Canceled, OnKeyUp);
			if (m_bBindClick)
			{
				instance.AddInputListener(m_inputKey, InputEventType.Canceled, OnKeyClick);
			}
		}
		instance.AddDisplayListener(m_inputKey, OnKeyCodeChange);
		// Shows the current text at once instead of waiting for a change; null when shortcuts are
		// disabled.
		OnKeyCodeChange(HappyEngine.Base.SingletonMonoBehaviour<InputSystemManager>.Instance.ShortcutEnabled ? instance.GetDisplayText(m_inputKey) : null);
	}

	protected void UnbindInput()
	{
		// If the pointer is still inside, the base exit handling runs with null event data so
		// whatever entering opened is closed.
		if (m_bEnterShowView && m_bIsPointerEnter)
		{
			OnPointerExit(null);
		}
		if (!string.IsNullOrEmpty(m_inputKey))
		{
			InputSystemManager instance = HappyEngine.Base.SingletonMonoBehaviour<InputSystemManager>.Instance;
			instance.RemoveDisplayListener(m_inputKey, OnKeyCodeChange);
			// Removal reads the flags as they are now, so m_bAutoBindInput and m_bBindClick must
			// match the values used when binding.
			if (m_bAutoBindInput)
			{
				instance.RemoveInputListener(m_inputKey, InputEventType.Start, OnKeyDown);
				instance.RemoveInputListener(m_inputKey, InputEventType.Canceled, OnKeyUp);
				if (m_bBindClick)
				{
					instance.RemoveInputListener(m_inputKey, InputEventType.Canceled, OnKeyClick);
				}
			}
		}
	}

	/// <summary>
	/// Explicit interface implementations that only forward to the base class.
	/// </summary>
	void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
	{
		base.OnPointerEnter(eventData);
	}

	void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);
	}
}
