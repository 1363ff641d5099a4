/*
 * Shows captured log messages in a scrolling list, filtered by log type and a search string. Init
 * binds widget names, then CreatePanel builds one toggle per LogType and hooks the search field
 * and close button. Search edits and incoming log messages only set flags. Obf_RL acts on those
 * flags, rebuilding the list for a changed search or appending entries for new logs. Showing
 * through Obf_UbD subscribes to Application.logMessageReceived and refreshes, and Obf_vbD
 * unsubscribes and hides.
 */
using HappyEngine;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Obf_sA : UIWidgetBase
{
    private static Obf_sA instance;
    public static Obf_sA Obf_a => instance == null ? instance = new Obf_sA() : instance;

    bool searchDirty = false;
    bool hasNewLogs = false;
    /// <summary>
    /// Holds the positions in Enum.GetNames(typeof(LogType)) whose toggles are on, and every type
    /// starts enabled.
    /// </summary>
    private List<int> enabledLogTypes = new List<int>();

    public Obf_sA()
    {
        UIWidgetBase._mPrefabName = "consolepanel.prefab";
    }
    public override void Init(Action onLoaded)
    {
        base.Init(() =>
        {
            RegisterWidgets();
            instance = CreatePanel();
            onLoaded?.Invoke();
        });
    }



    Obf_sA CreatePanel(Transform parent = null)
    {
        Obf_sA go = base.Obf_WbD<Obf_sA>(parent, false);
        go.CreateLogTypeToggles();
        go.AddInputListener();
        go.AddCloseListener();
        return go;
    }

    /// <summary>
    /// 添加监听显示
    /// </summary>
    void AddInputListener()
    {
        InputField input = _getComponent<InputField>("m_Input");
        input.onValueChanged.AddListener(OnSearchChanged);
    }

    private void CreateLogTypeToggles()
    {
        Toggle toggle = _getComponent<Toggle>("m_Toggle");
        string[] names = Enum.GetNames(typeof(LogType));
        for (int i = 0; i < names.Length; i++)
        {
            Toggle item = GameObject.Instantiate(toggle, toggle.transform.parent, false);
            // The copy is still hidden here, so the label is looked up among inactive children too.
            item.GetComponentInChildren<TMPro.TextMeshProUGUI>(true).text = names[i];
            var index = i;
            enabledLogTypes.Add(index);
            // The Contains checks keep each index in the list at most once, which the mask sums in
            // RefreshLogs and AppendNewLogs rely on.
            item.onValueChanged.AddListener( (isOn) =>
            {
                if (isOn && !enabledLogTypes.Contains(index))
                {
                    enabledLogTypes.Add(index);
                }
                if (!isOn && enabledLogTypes.Contains(index))
                {
                    enabledLogTypes.Remove(index);
                }
                RefreshLogs();
            });
            item.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 添加监听显示
    /// </summary>
    private void AddCloseListener()
    {
        Button btn = _getComponent<Button>("m_CloseButton");
        btn.onClick.AddListener(OnCloseClicked);
    }

    void RegisterWidgets()
    {
        _bindComponenet<DynamicScrollList>("m_Scroller", "Scroll View");
        _bindComponenet<Toggle>("m_Toggle", "LayoutToggle/Toggle");
        _bindComponenet<InputField>("m_Input", "InputKey");
        _bindComponenet<Button>("m_CloseButton", "ImgBg/CloseButton");
    }



    /// <summary>
    /// Work is deferred to this call, so many keystrokes or log messages between two calls cost one
    /// refresh, and nothing updates until it is called.
    /// </summary>
    public void Obf_RL()
    {
        if (searchDirty)
        {
            RefreshLogs();
            searchDirty = false;
        }
        if (hasNewLogs)
        {
            AppendNewLogs();
            hasNewLogs = false;
        }
    }


    private void RefreshLogs()
    {
        // Summing 1 << index over distinct indices gives a bit mask, so enabled positions 0 and 3
        // yield 1 + 8 = 9.
        int mask = 0;
        foreach (var pair in enabledLogTypes)
        {
            mask = mask + (1 << pair);
        }

        DynamicScrollList dynList = _getComponent<DynamicScrollList>("m_Scroller");
        var key = _getComponent<InputField>("m_Input").text;
        dynList.Obf_qbD(GS_Debug.SearchLogs(mask, key));

    }

    private void AppendNewLogs()
    {
        int mask = 0;
        foreach (var pair in enabledLogTypes)
        {
            mask = mask + (1 << pair);
        }
        var key = _getComponent<InputField>("m_Input").text;
        var list = GS_Debug.SearchLogs(mask, key);

        DynamicScrollList dynList = _getComponent<DynamicScrollList>("m_Scroller");
        // Only the tail is added: if the search returns 12 entries and Obf_a is 10, list[10] and
        // list[11] are passed to Obf_QbD, and a result no longer than Obf_a adds nothing.
        var astepCount = list.Count - dynList.Obf_a;
        if (astepCount > 0)
        {
            for (var i = 0; i < astepCount; i++)
            {
                dynList.Obf_QbD(list[list.Count - astepCount + i]);
            }
        }
    }


    #region 显示隐藏
    public override void Obf_ubD(Transform parent = null)
    {
        if (this.Obf_xi == null)
        {
            return;
        }
        // Toggles the panel: it hides when visible and otherwise shows under the given parent.
        if (Obf_xi.activeSelf)
        {
            Obf_vbD();
        }
        else
        {
            Obf_UbD(parent);
        }
    }

    void OnLogMessageReceived(string msg, string stackTrace, LogType type)
    {
        hasNewLogs = true;
    }


    public override void Obf_UbD(Transform parent = null)
    {
        // Removing before adding keeps exactly one subscription however often the panel is shown.
        Application.logMessageReceived -= OnLogMessageReceived;
        Application.logMessageReceived += OnLogMessageReceived;
        if (this.Obf_xi == null)
        {
            return;
        }
        Obf_xi.SetActive(true);
        Obf_xi.transform.SetParent(parent, false);
        // Logs arriving while the panel is hidden are not tracked, so showing it rebuilds the full
        // list rather than appending.
        RefreshLogs();

    }
    public override void Obf_vbD()
    {
        Application.logMessageReceived -= OnLogMessageReceived;
        if (Obf_xi)
        {
            Obf_xi.SetActive(false);
        }
    }

    /// <summary>
    /// True only when the current instance has an active root object, and false before Init has
    /// loaded.
    /// </summary>
    public static bool Obf_TL()
    {
        if (instance == null)
        {
            return false;
        }
        if (instance.Obf_xi == null)
        {
            return false;
        }
        return instance.Obf_xi.activeSelf;
    }
    #endregion


    #region BTN Click

    void OnSearchChanged(string key)
    {
        searchDirty = true;
    }
    void OnCloseClicked()
    {
        // Performs the same toggle as Obf_ubD, but without a parent.
        if (Obf_xi.activeSelf)
        {
            Obf_vbD();
        }
        else
        {
            Obf_UbD();
        }
    }
    #endregion
}
