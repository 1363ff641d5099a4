using System;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// One plain button of the GM button board: a label and a click action.
/// </summary>
public class Obf_rA : UIWidgetBase
{
	public Obf_rA()
	{
		_mPrefabName = "GMButton.prefab";
	}

	public override void Init(Action callback)
	{
		base.Init(() =>
		{
			_bindComponenet<Button>("m_Button", "Button");
			_bindComponenet<TextMeshProUGUI>("m_Text", "Button/Text");
			callback?.Invoke();
		});
	}

	public void Obf_NL(string label, UnityAction onClick)
	{
		_getComponent<TextMeshProUGUI>("m_Text").text = label;
		_getComponent<Button>("m_Button").onClick.AddListener(onClick);
	}
}
