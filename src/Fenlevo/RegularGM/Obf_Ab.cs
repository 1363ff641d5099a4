/*
 * Builds a panel of seven numbered message slots, each with a label, a key field, a value field
 * and a send button, and hands a typed key/value pair to a caller-supplied callback. Init binds
 * every control by path, then replaces the shared instance with the widget built by Obf_wm, which
 * raises its canvas order and wires the listeners. Wiring ends by loading earlier pairs from
 * PlayerPrefs back into the fields. Pressing a send button saves that slot's pair under the same
 * PlayerPrefs keys and then invokes Obf_Ki, which Obf_Wm sets.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Fenlevo.RegularGM {
  public class Obf_Ab : UIWidgetBase {
    public Obf_Ab() {
      _mPrefabName = "GMSendMessagePanel.prefab";
    }

    /// <summary>
    /// Number of slots: it sizes both arrays and bounds the loops in Obf_xm and Obf_ym, but Obf_Xm
    /// and the On handlers are written out once per slot, so changing it needs matching handlers.
    /// </summary>
    public const int Obf_Ji = 7;
    static Obf_Ab s_instance;
    /// <summary>
    /// Creates a bare instance on first access; Init later overwrites s_instance with the widget
    /// from Obf_wm, so reads of Obf_a before and after Init can return different objects.
    /// </summary>
    public static Obf_Ab Obf_a {
      get {
        if (s_instance == null) {
          s_instance = new Obf_Ab();
        }
        return s_instance;
      }
    }

    /// <summary>
    /// Receives (key, value) from a send button; while null, sends are still saved to PlayerPrefs
    /// but reach no one.
    /// </summary>
    public Action<string, string> Obf_Ki;
    /// <summary>
    /// Slot n uses index n-1; the change listeners fill these, and a send overwrites them from the
    /// field text.
    /// </summary>
    string[] m_Keys = new string[Obf_Ji];
    string[] m_Values = new string[Obf_Ji];

    public override void Init(Action a) {
      // Obf_xm must register the control names before Obf_wm looks them up by those names, and the
      // caller's callback runs last, after s_instance already points at the new widget.
      base.Init(() => {
        Obf_xm();
        s_instance = Obf_wm();
        a?.Invoke();
      });
    }
    public Obf_Ab Obf_wm(Transform a = null) {
      var ret = Obf_WbD<Obf_Ab>(a, false);
      // Fixed sorting order so this panel draws above canvases that use lower orders.
      ret.Obf_xi.GetComponent<Canvas>().sortingOrder = 30011;
      ret.Obf_Xm();
      return ret;
    }
    /// <summary>
    /// Returns before touching Obf_Ki when Obf_xi is unset, so a call made before Init has finished
    /// keeps the old callback.
    /// </summary>
    public void Obf_Wm(Transform a=null, Action<string,string> b=null) {
      if (!Obf_xi) {
        return;
      }
      Obf_UbD(a);
      Obf_Ki = b;
    }
    public void Obf_xm() {
      _bindComponenet<Button>("m_BtnClose", "Bg/BtnClose");
      // Counts from 1 to Obf_Ji inclusive because the prefab's item paths are numbered from Item1.
      for (int i = 1; i <= Obf_Ji; i++) {
        _bindComponenet<Text>("m_Text" + i, "Bg/Scroll View/Viewport/Content/Item" + i + "/TextAttr");
        _bindComponenet<TMP_InputField>("m_Key" + i, "Bg/Scroll View/Viewport/Content/Item" + i + "/KeyAttr");
        _bindComponenet<TMP_InputField>("m_Value" + i, "Bg/Scroll View/Viewport/Content/Item" + i + "/ValueAttr");
        _bindComponenet<Button>("m_Send" + i, "Bg/Scroll View/Viewport/Content/Item" + i + "/BtnSend");
      }
    }
    public void Obf_Xm() {
      _getComponent<Button>("m_BtnClose").onClick.AddListener(OnCloseClicked);
      _getComponent<Text>("m_Text" + 1).text = "Message " + 1;
      _getComponent<TMP_InputField>("m_Key" + 1).onValueChanged.AddListener(OnKey1Changed);
      _getComponent<TMP_InputField>("m_Value" + 1).onValueChanged.AddListener(OnValue1Changed);
      _getComponent<Button>("m_Send" + 1).onClick.AddListener(OnSend1Clicked);
      _getComponent<Text>("m_Text" + 2).text = "Message " + 2;
      _getComponent<TMP_InputField>("m_Key" + 2).onValueChanged.AddListener(OnKey2Changed);
      _getComponent<TMP_InputField>("m_Value" + 2).onValueChanged.AddListener(OnValue2Changed);
      _getComponent<Button>("m_Send" + 2).onClick.AddListener(OnSend2Clicked);
      _getComponent<Text>("m_Text" + 3).text = "Message " + 3;
      _getComponent<TMP_InputField>("m_Key" + 3).onValueChanged.AddListener(OnKey3Changed);
      _getComponent<TMP_InputField>("m_Value" + 3).onValueChanged.AddListener(OnValue3Changed);
      _getComponent<Button>("m_Send" + 3).onClick.AddListener(OnSend3Clicked);
      _getComponent<Text>("m_Text" + 4).text = "Message " + 4;
      _getComponent<TMP_InputField>("m_Key" + 4).onValueChanged.AddListener(OnKey4Changed);
      _getComponent<TMP_InputField>("m_Value" + 4).onValueChanged.AddListener(OnValue4Changed);
      _getComponent<Button>("m_Send" + 4).onClick.AddListener(OnSend4Clicked);
      _getComponent<Text>("m_Text" + 5).text = "Message " + 5;
      _getComponent<TMP_InputField>("m_Key" + 5).onValueChanged.AddListener(OnKey5Changed);
      _getComponent<TMP_InputField>("m_Value" + 5).onValueChanged.AddListener(OnValue5Changed);
      _getComponent<Button>("m_Send" + 5).onClick.AddListener(OnSend5Clicked);
      _getComponent<Text>("m_Text" + 6).text = "Message " + 6;
      _getComponent<TMP_InputField>("m_Key" + 6).onValueChanged.AddListener(OnKey6Changed);
      _getComponent<TMP_InputField>("m_Value" + 6).onValueChanged.AddListener(OnValue6Changed);
      _getComponent<Button>("m_Send" + 6).onClick.AddListener(OnSend6Clicked);
      _getComponent<Text>("m_Text" + 7).text = "Message " + 7;
      _getComponent<TMP_InputField>("m_Key" + 7).onValueChanged.AddListener(OnKey7Changed);
      _getComponent<TMP_InputField>("m_Value" + 7).onValueChanged.AddListener(OnValue7Changed);
      _getComponent<Button>("m_Send" + 7).onClick.AddListener(OnSend7Clicked);
      // Runs after the listeners are attached, so the restored text shows in the fields that the
      // send buttons read.
      Obf_ym();
    }
    public void Obf_ym() {
      for (int i = 1; i <= Obf_Ji; i++) {
        // Keys are the prefix plus the slot number; slot 3 reads GMSendMessage_Key3, the same key
        // OnSend3Clicked writes.
        if (PlayerPrefs.HasKey("GMSendMessage_Key" + i)) {
          string temp = PlayerPrefs.GetString("GMSendMessage_Key" + i);
          // SetTextWithoutNotify keeps restored text from reaching the change listeners, so the
          // arrays stay unset until an edit; sending reads the field text directly, so the
          // restored text is still what gets sent.
          Obf_xi.transform.Find("Bg/Scroll View/Viewport/Content/Item" + i + "/KeyAttr")
            .GetComponent<TMP_InputField>().SetTextWithoutNotify(temp);
        }
        if (PlayerPrefs.HasKey("GMSendMessage_Value" + i)) {
          string temp = PlayerPrefs.GetString("GMSendMessage_Value" + i);
          Obf_xi.transform.Find("Bg/Scroll View/Viewport/Content/Item" + i + "/ValueAttr")
            .GetComponent<TMP_InputField>().SetTextWithoutNotify(temp);
        }
      }
    }
    void OnCloseClicked() {
      Obf_vbD();
    }
    void OnKey1Changed(string a) {
      m_Keys[0] = a;
    }
    void OnValue1Changed(string a) {
      m_Values[0] = a;
    }
    void OnSend1Clicked() {
      // Reads the field text instead of trusting the cached array, saves it so Obf_ym restores it
      // next time the panel is built, then passes the pair to Obf_Ki; slots 2 to 7 repeat this
      // with their own index.
      m_Keys[0] = _getComponent<TMP_InputField>("m_Key" + 1).text;
      m_Values[0] = _getComponent<TMP_InputField>("m_Value" + 1).text;
      PlayerPrefs.SetString("GMSendMessage_Key" + 1, m_Keys[0]);
      PlayerPrefs.SetString("GMSendMessage_Value" + 1, m_Values[0]);
      Obf_Ki?.Invoke(m_Keys[0], m_Values[0]);
    }
    void OnKey2Changed(string a) {
      m_Keys[1] = a;
    }
    void OnValue2Changed(string a) {
      m_Values[1] = a;
    }
    void OnSend2Clicked() {
      m_Keys[1] = _getComponent<TMP_InputField>("m_Key" + 2).text;
      m_Values[1] = _getComponent<TMP_InputField>("m_Value" + 2).text;
      PlayerPrefs.SetString("GMSendMessage_Key" + 2, m_Keys[1]);
      PlayerPrefs.SetString("GMSendMessage_Value" + 2, m_Values[1]);
      Obf_Ki?.Invoke(m_Keys[1], m_Values[1]);
    }
    void OnKey3Changed(string a) {
      m_Keys[2] = a;
    }
    void OnValue3Changed(string a) {
      m_Values[2] = a;
    }
    void OnSend3Clicked() {
      m_Keys[2] = _getComponent<TMP_InputField>("m_Key" + 3).text;
      m_Values[2] = _getComponent<TMP_InputField>("m_Value" + 3).text;
      PlayerPrefs.SetString("GMSendMessage_Key" + 3, m_Keys[2]);
      PlayerPrefs.SetString("GMSendMessage_Value" + 3, m_Values[2]);
      Obf_Ki?.Invoke(m_Keys[2], m_Values[2]);
    }
    void OnKey4Changed(string a) {
      m_Keys[3] = a;
    }
    void OnValue4Changed(string a) {
      m_Values[3] = a;
    }
    void OnSend4Clicked() {
      m_Keys[3] = _getComponent<TMP_InputField>("m_Key" + 4).text;
      m_Values[3] = _getComponent<TMP_InputField>("m_Value" + 4).text;
      PlayerPrefs.SetString("GMSendMessage_Key" + 4, m_Keys[3]);
      PlayerPrefs.SetString("GMSendMessage_Value" + 4, m_Values[3]);
      Obf_Ki?.Invoke(m_Keys[3], m_Values[3]);
    }
    void OnKey5Changed(string a) {
      m_Keys[4] = a;
    }
    void OnValue5Changed(string a) {
      m_Values[4] = a;
    }
    void OnSend5Clicked() {
      m_Keys[4] = _getComponent<TMP_InputField>("m_Key" + 5).text;
      m_Values[4] = _getComponent<TMP_InputField>("m_Value" + 5).text;
      PlayerPrefs.SetString("GMSendMessage_Key" + 5, m_Keys[4]);
      PlayerPrefs.SetString("GMSendMessage_Value" + 5, m_Values[4]);
      Obf_Ki?.Invoke(m_Keys[4], m_Values[4]);
    }
    void OnKey6Changed(string a) {
      m_Keys[5] = a;
    }
    void OnValue6Changed(string a) {
      m_Values[5] = a;
    }
    void OnSend6Clicked() {
      m_Keys[5] = _getComponent<TMP_InputField>("m_Key" + 6).text;
      m_Values[5] = _getComponent<TMP_InputField>("m_Value" + 6).text;
      PlayerPrefs.SetString("GMSendMessage_Key" + 6, m_Keys[5]);
      PlayerPrefs.SetString("GMSendMessage_Value" + 6, m_Values[5]);
      Obf_Ki?.Invoke(m_Keys[5], m_Values[5]);
    }
    void OnKey7Changed(string a) {
      m_Keys[6] = a;
    }
    void OnValue7Changed(string a) {
      m_Values[6] = a;
    }
    void OnSend7Clicked() {
      m_Keys[6] = _getComponent<TMP_InputField>("m_Key" + 7).text;
      m_Values[6] = _getComponent<TMP_InputField>("m_Value" + 7).text;
      PlayerPrefs.SetString("GMSendMessage_Key" + 7, m_Keys[6]);
      PlayerPrefs.SetString("GMSendMessage_Value" + 7, m_Values[6]);
      Obf_Ki?.Invoke(m_Keys[6], m_Values[6]);
    }
  }
}
