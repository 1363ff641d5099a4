/*
 * Shows one label and value pair in two TextMeshPro texts, reached through a lazily created shared
 * instance; Init binds both texts before running the caller's callback, so the setters work only
 * after that.
 */
using System;
using TMPro;

namespace Fenlevo.RegularGM {
  public class Obf_YA : UIWidgetBase {
    public Obf_YA() {
      _mPrefabName = "gmprofileritem.prefab";
    }

    static Obf_YA s_instance;
    public static Obf_YA Obf_a {
      get {
        if (s_instance == null) {
          s_instance = new Obf_YA();
        }
        return s_instance;
      }
    }

    public override void Init(Action a) {
      base.Init(() => {
        _bindComponenet<TextMeshProUGUI>("m_Label", "TextLabel");
        _bindComponenet<TextMeshProUGUI>("m_Value", "TextValue");
        a?.Invoke();
      });
    }
    public void Obf_qm(string a, string b) {
      _getComponent<TextMeshProUGUI>("m_Label").text = a;
      _getComponent<TextMeshProUGUI>("m_Value").text = b;
    }
    /// <summary>
    /// Changes only the value and leaves the label from Obf_qm.
    /// </summary>
    public void Obf_Qm(string a) {
      _getComponent<TextMeshProUGUI>("m_Value").text = a;
    }
  }
}
