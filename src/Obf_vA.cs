/*
 * Hosts GM entries on a background that wraps them into fixed-width rows and filters them by a
 * search field. Obf_Em adds a button-style entry (Obf_rA) and Obf_fm adds an entry taking typed
 * values (Obf_Bb). Each entry loads its prefab asynchronously, is then placed by AddToRow and is
 * recorded in entries under its label. The close button toggles the background and hides menus
 * registered with Obf_gm, and it can be dragged, after which the next click is swallowed. Init
 * binds names before Obf_Dm spawns the panel and wires its listeners.
 */
using Fenlevo.RegularGM;
using HappyEngine;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Obf_vA : UIWidgetBase
{
    static Obf_vA instance;
    public static Obf_vA Obf_a => instance == null ? instance = new Obf_vA() : instance;

    /// <summary>
    /// Keyed by label, and the filter in Obf_Fm matches against these keys.
    /// </summary>
    Dictionary<string, UIWidgetBase> entries = new Dictionary<string, UIWidgetBase>();
    List<GameObject> menus = new List<GameObject>();
    /// <summary>
    /// Row layout state: rowWidth is the wrap limit, and currentRowWidth is the width used so far
    /// in currentRow, counting Spacing after each entry.
    /// </summary>
    float rowWidth = 1920f;
    const float Spacing = 30f;
    float currentRowWidth = 0f;
    bool isDragging = false;
    GameObject currentRow;
    public Obf_vA()
    {
        UIWidgetBase._mPrefabName = "GMPanel.prefab";
    }

    public override void Init(Action onLoaded)
    {
        base.Init(() =>
        {
            Obf_Cm();
            instance = Obf_Dm();
            onLoaded?.Invoke();
        });
    }


    public void Obf_Cm()
    {
        _bindComponenet<RectTransform>("m_ImgBg", "ImgBg");
        _bindComponenet<Button>("m_BtnClose", "BtnClose");
        _bindComponenet<InputField>("m_InputSearch", "ImgBg/InputSearch");
    }

    public void Obf_dm()
    {
        var gameObject = _getComponent<RectTransform>("m_ImgBg").gameObject;
        // Flips the visibility of the background, which is the parent of every row of entries.
        UT_Utils.SetActive(gameObject, !gameObject.activeSelf);
    }

    public Obf_vA Obf_Dm(Transform parent = null)
    {
        Obf_vA go = base.Obf_WbD<Obf_vA>(parent, false);
        go.Obf_em();
        return go;
    }

    public void Obf_em()
    {
        Obf_xi.GetComponent<Canvas>().sortingOrder = 30010;
        
        var btn = _getComponent<Button>("m_BtnClose");
        btn.onClick.AddListener(Obf_Gm);

        EventTrigger trigger = _getComponent<Button>("m_BtnClose").GetComponent<EventTrigger>();
        EventTrigger.Entry beginDragEntry = new EventTrigger.Entry();
        beginDragEntry.eventID = EventTriggerType.Drag;
        beginDragEntry.callback = new EventTrigger.TriggerEvent();
        beginDragEntry.callback.AddListener(OnCloseButtonDrag);
        trigger.triggers.Add(beginDragEntry);

        var input = _getComponent<InputField>("m_InputSearch");
        input.onValueChanged.AddListener(Obf_Fm);
    }
    public void Obf_Em(string innerRootSy, UnityAction callBack)
    {
        // Labels are unique keys; a repeat registration is ignored. The check runs before the
        // asynchronous load, so two quick calls with the same label can both pass it; it is
        // repeated when the load completes.
        if (entries.ContainsKey(innerRootSy)) return;
        Obf_rA go = new Obf_rA();
        go.Init(() =>
        {
            if (entries.ContainsKey(innerRootSy)) return;
            Obf_rA item = go.Obf_WbD<Obf_rA>(null, false);
            AddToRow(item.Obf_xi, item.Obf_VbD());
            item.Obf_NL(innerRootSy, callBack);
            item.Obf_UbD();
            entries.Add(innerRootSy, item);
        });
    }
    public void Obf_fm(string innerRootSy, UnityAction<object[]> callBack, params Obf_Bb.Obf_cb[] valueTypes)
    {
        // Uses the same two-stage label check as Obf_Em.
        if (entries.ContainsKey(innerRootSy)) return;
        Obf_Bb go = new Obf_Bb();
        go.Init(() =>
        {
            if (entries.ContainsKey(innerRootSy)) return;
            Obf_Bb item = go.Obf_WbD<Obf_Bb>(null, false);
            item.Obf_kM(callBack, innerRootSy, valueTypes);
            AddToRow(item.Obf_xi, item.Obf_VbD());
            item.Obf_UbD();
            entries.Add(innerRootSy, item);
        });
    }
    public void Obf_Fm(string innerRootSy)
    {
        // Blank or whitespace-only text shows every entry, and otherwise the match is a
        // case-insensitive substring, so "gold" shows "Add Gold".
        if (string.IsNullOrWhiteSpace(innerRootSy))
        {
            foreach (var item in entries)
            {
                item.Value.Obf_xi.SetActive(true);
            }
        }
        else
        {
            foreach (var item in entries)
            {
                var key = item.Key.ToLower();
                var innerRootSy2 = innerRootSy.ToLower();
                var active = key.IndexOf(innerRootSy2) >= 0;
                item.Value.Obf_xi.SetActive(active);
            }
        }
    }

    public void Obf_gm(GameObject menu)
    {
        if (!menus.Contains(menu))
            menus.Add(menu);
    }


    #region BTN Click

    public void Obf_Gm()
    {
        // If a drag has happened since the last click, this click only clears the flag and leaves
        // the panel as it is.
        if (isDragging)
        {
            isDragging = false;
            return;
        }

        HideMenus();
        Obf_dm();
    }

    void HideMenus()
    {
        foreach (var item in menus)
        {
            item.SetActive(false);
        }
    }
    #endregion


    void CreateRow()
    {
        GameObject go = new GameObject();
        go.SetParent(_getComponent<RectTransform>("m_ImgBg").gameObject);
        RectTransform trans = go.AddComponent<RectTransform>();
        // Rows are 60 tall, and the HorizontalLayoutGroup lines children up left to right with 30
        // spacing while leaving their sizes as set.
        trans.sizeDelta = new Vector2(rowWidth, 60);
        HorizontalLayoutGroup group = go.AddComponent<HorizontalLayoutGroup>();
        group.spacing = Spacing;
        group.childAlignment = TextAnchor.MiddleLeft;
        group.childForceExpandHeight = true;
        group.childForceExpandWidth = false;
        group.childControlHeight = false;
        group.childControlWidth = false;
        group.padding.left = 10;
        currentRow = go;
    }

    bool CanFitInRow(float addwidth)
    {
        // No row exists before the first entry, so the first AddToRow always creates one.
        if (currentRow == null)
        {
            return false;
        }

        // For example, with 1700 already used, a 200-wide entry needs 200 + 1700 + 30 = 1930,
        // which exceeds 1920, so it starts a new row.
        if (addwidth + currentRowWidth + Spacing > rowWidth)
        {
            return false;
        }

        return true;
    }
    void AddToRow(GameObject wi, float width)
    {
        if (!CanFitInRow(width))
        {
            CreateRow();
            currentRowWidth = 0;
        }
        // Each entry adds its width plus Spacing, so a first entry of width 300 leaves
        // currentRowWidth at 330.
        currentRowWidth = currentRowWidth + width + Spacing;
        wi.SetParent(currentRow);
    }


    void OnCloseButtonDrag(BaseEventData data)
    {
        isDragging = true;
        // Converts the pointer position to a world point on the plane of the panel canvas, with no
        // camera, and moves the close button there.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(Obf_xi.GetComponent<Canvas>().transform as RectTransform, Input.mousePosition, null, out var worldPoint);
        _getComponent<Button>("m_BtnClose").GetComponent<RectTransform>().position = worldPoint;
    }
}
