using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The widget side of an input binding: the bound action's name, whether key events and clicks are
/// bound, the key label and the key view shown while the pointer is over the widget. A key press
/// holds the widget down, a key click clicks its button.
/// </summary>
public class InputBinderBase : MonoBehaviour
{
	public string m_inputKey = string.Empty;
	public bool m_bAutoBindInput = true;
	public bool m_bBindClick = true;
	public bool m_bEnterShowView = false;
	public GameObject m_kKeyView;
	public TMP_Text m_kKeyText;

	protected bool m_bIsPointerEnter = false;
	protected bool m_bIsKeyDown = false;

	public bool IsKeyDown()
	{
		return m_bIsKeyDown;
	}

	protected void OnInputKeyDown(bool value)
	{
		m_bIsKeyDown = true;
	}

	protected void OnInputKeyUp(bool value)
	{
		m_bIsKeyDown = false;
	}

	protected void OnInputKeyClick(bool value)
	{
		var button = GetComponent<Button>();
		if (button != null)
		{
			button.onClick.Invoke();
		}
	}

	/// <summary>
	/// null clears the label.
	/// </summary>
	protected void OnKeyCodeChange(string keyText)
	{
		if (m_kKeyText != null)
		{
			m_kKeyText.text = keyText ?? string.Empty;
		}
	}

	public virtual void OnPointerEnter(PointerEventData eventData)
	{
		m_bIsPointerEnter = true;
		if (m_bEnterShowView && m_kKeyView != null)
		{
			m_kKeyView.SetActive(true);
		}
	}

	public virtual void OnPointerExit(PointerEventData eventData)
	{
		m_bIsPointerEnter = false;
		if (m_bEnterShowView && m_kKeyView != null)
		{
			m_kKeyView.SetActive(false);
		}
	}
}
