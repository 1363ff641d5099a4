/*
 * Lays out a row of Obf_ZA items followed by one button and returns the values of the rows when
 * the button is clicked. Obf_kM builds the items on its first call and sizes the row; Setup then
 * configures each item and replaces the button listener. The listener collects input text and
 * dropdown indexes into an object array.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Fenlevo.RegularGM {
  public class Obf_Bb : UIWidgetBase {
    public enum ItemType {
      None,                       // no inputField or DropDown
      Label = None,               // default value
      InputField,
      DropDown,
    }
    /// <summary>
    /// One item: Obf_qi chooses the control, and Obf_Qi carries its text, the label in element 0
    /// for None or the option list for DropDown.
    /// </summary>
    public class Obf_cb {
      public ItemType Obf_qi;
      public string[] Obf_Qi;

      public Obf_cb() {
      }
      public Obf_cb(ItemType InType) {
        Obf_qi = InType;
        Obf_Qi = null;
      }
      public Obf_cb(ItemType InType, params string[] strs) {
        Obf_qi = InType;
        Obf_Qi = strs;
      }
    }

    int m_ValueCount;
    int m_ItemCount;
    const float ItemWidth = 180f;
    const float ItemHeight = 60f;
    const float ItemSpacing = 5f;
    System.Collections.Generic.List<Obf_ZA> m_Items = new System.Collections.Generic.List<Obf_ZA>();
    
    public Obf_Bb() {
      _mPrefabName = "GMSeniorButton.prefab";
    }
    
    public override void Init(Action a) {
      base.Init(() => {
        BindControls();
        a?.Invoke();
      });
    }
    /// <summary>
    /// Items are created only on the first call, one per entry of c; later calls reuse them through
    /// m_Items[i], so c must not have more entries than on that first call.
    /// </summary>
    public void Obf_kM(UnityAction<object[]> a, string b = "OK", params Obf_cb[] c) {
      if (m_Items.Count == 0) {
        var count = c.Length;
        m_ItemCount = count + 1;
        var item = new Obf_ZA();
        item.Init(() => { 
          var parent = Obf_xi ? Obf_xi : Obf_Wi;
          for (int i = 0; i < count; ++i) {
            m_Items.Add(item.Obf_WbD<Obf_ZA>(parent.transform, true));
          }
          // Width from Obf_VbD covers every item plus the button, and moving the button to the
          // last sibling keeps it after the new items.
          parent.GetComponent<RectTransform>().sizeDelta = new Vector2(Obf_VbD(), ItemHeight);
          _getComponent<Button>("m_Button").transform.SetAsLastSibling();
          Setup(a, b, c);
        });
      } else {
        Setup(a, b, c);
      }
    }
    public override float Obf_VbD() {
      // m_ItemCount is the items plus the button; two items give 3 * 180 + 2 * 5 = 550.
      return ItemWidth * m_ItemCount + ItemSpacing * (m_ItemCount - 1);
    }
    void BindControls() {
      _bindComponenet<Button>("m_Button", "Button");
      _bindComponenet<Text>("m_BtnText", "Button/Text");
    }
    /// <summary>
    /// Each call counts the values again and replaces the click listener, so a panel opened again
    /// still invokes the callback once per click.
    /// </summary>
    void Setup(UnityAction<object[]> a, string b = "OK", params Obf_cb[] c) {
      m_ValueCount = 0;
      for (int i = 0; i < c.Length; ++i) {
        m_Items[i].Obf_Rm(c[i]);
        if (c[i].Obf_qi == ItemType.InputField || c[i].Obf_qi == ItemType.DropDown) {
          ++m_ValueCount;
        }
      }
      _getComponent<Text>("m_BtnText").text = b;
      _getComponent<Button>("m_Button").onClick.RemoveAllListeners();
      _getComponent<Button>("m_Button").onClick.AddListener(() => {
        // One slot per InputField or DropDown item, in item order: a string for input text and an
        // int option index for a dropdown, so callers read results by that position.
        var ret = new object[m_ValueCount];
        int j = 0;
        for (int i = 0; i < m_Items.Count; ++i) {
          if (m_Items[i].Obf_hi == ItemType.InputField) {
            ret[j++] = m_Items[i].Obf_Sm();
          }
          if (m_Items[i].Obf_hi == ItemType.DropDown) {
            ret[j++] = m_Items[i].Obf_tm();
          }
        }
        a?.Invoke(ret);
      });
    }
  }
}
