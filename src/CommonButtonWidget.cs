/*
 * Wraps the common button prefab: once the base Init has loaded it, _bind caches its Button and
 * text component, and Setup fills the label and hooks up the click handler.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CommonButtonWidget : UIWidgetBase
{
    public CommonButtonWidget()
    {
            _mPrefabName = "UI_Sys_CommonButton.prefab";
    }

    public override void Init(Action callback)
    {
        base.Init(() =>
        {
            _bind();
            callback?.Invoke();
        });
    }

    public void _bind()
    {
        _bindComponenet<Button>("m_Button", "Button");
        _bindComponenet<TextMeshProUGUI>("m_Text", "Button/TmpText");
    }

    public void Setup(string content, UnityAction onClick)
    {
        _getComponent<TextMeshProUGUI>("m_Text").text = content;
        // AddListener adds to the existing handlers, so each Setup call stacks one more handler.
        _getComponent<Button>("m_Button").onClick.AddListener(onClick);
    }
}
