/*
 * Collects text values for a set of keys and returns them when confirmed. Init binds widget names
 * with Obf_yL before Obf_WL spawns the panel and wires its buttons, and the spawned panel replaces
 * the instance behind Obf_a. Obf_xL shows the panel, stores the confirm callback and adds an input
 * row for each new key. Edits flow into values, which OnOkClicked passes to the callback before
 * calling Obf_vbD.
 */
using HappyEngine;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Obf_TA : UIWidgetBase
{
    private static Obf_TA instance;
    public static Obf_TA Obf_a => instance == null ? instance = new Obf_TA() : instance;

    /// <summary>
    /// Each key starts as an empty string, and keys and rows are never removed, so those from
    /// earlier Obf_xL calls stay.
    /// </summary>
    private Dictionary<string, string> values = new Dictionary<string, string>();
    public Action<Dictionary<string, string>> Obf_NH;


    public Obf_TA()
    {
        UIWidgetBase._mPrefabName = "GMKeyAndValuePanel.prefab";
    }

    public override void Init(Action onLoaded)
    {
        base.Init(() =>
        {
            Obf_yL();
            instance = Obf_WL();
            onLoaded?.Invoke();
        });
    }


    public Obf_TA Obf_WL(Transform parent = null)
    {
        Obf_TA go = base.Obf_WbD<Obf_TA>(parent, false);

        go.Obf_xi.GetComponent<Canvas>().sortingOrder = 30011;

        go.Obf_XL();
        return go;
    }

    public void Obf_xL(Transform parent = null, Action<Dictionary<string, string>> onConfirm = null, params string[] keys)
    {
        // Before Init has loaded, the lazily created instance has no root object, so the call does
        // nothing.
        if (Obf_xi == null)
        {
            return;
        }
        base.Obf_UbD(parent);
        Obf_NH = onConfirm;

        foreach (var item in keys)
        {
            Obf_YL(item);
        }

    }

    public void Obf_XL()
    {
        var btnClose = _getComponent<Button>("m_BtnClose");
        btnClose.onClick.AddListener(OnCloseClicked);
        var btnOk = _getComponent<Button>("m_BtnOk");
        btnOk.onClick.AddListener(OnOkClicked);
    }

    public void Obf_yL()
    {
        _bindComponenet<Button>("m_BtnClose", "Bg/BtnClose");
        _bindComponenet<Button>("m_BtnOk", "Bg/BtnOk");
        _bindComponenet<RectTransform>("m_Content", "Bg/Scroll View/Viewport/Content");
        _bindComponenet<RectTransform>("m_Item", "Bg/Scroll View/Viewport/Content/Item");
    }



    public void Obf_YL(string info)
    {
        // A repeated key gets no second row and keeps its current text.
        if (!values.ContainsKey(info))
        {
            values.Add(info, "");
            var rectTransform = _getComponent<RectTransform>("m_Item");
            var contentRectTransform = _getComponent<RectTransform>("m_Content");
            // The template item is cloned under the content container and activated only after its
            // label and listener are set.
            var go = GameObject.Instantiate(rectTransform.gameObject, contentRectTransform);
            go.GetComponentInChildren<UnityEngine.UI.Text>().text = info;
            go.GetComponentInChildren<TMPro.TMP_InputField>().onValueChanged.AddListener((value) =>
            {
                Obf_zL(info, value);
            });
            go.SetActive(true);
        }
    }

    public void Obf_zL(string info, string value)
    {
        if (values.ContainsKey(info))
        {
            values[info] = value;
        }
    }
    /// <summary>
    /// Returns the field itself, so later edits in the panel show up in the returned dictionary.
    /// </summary>
    public Dictionary<string, string> Obf_ZL()
    {
        return values;
    }

    #region BTN Click
    void OnCloseClicked()
    {
        Obf_vbD();
    }

    void OnOkClicked()
    {
        Obf_NH?.Invoke(values);
        Obf_vbD();
    }
    #endregion
}
