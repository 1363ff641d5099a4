/*
 * Shows one row as a label, a text input or a dropdown, chosen by Obf_Rm from an Obf_cb spec.
 * Change listeners keep the latest input text and dropdown index, which Obf_Bb reads on click.
 */
using System;
using UnityEngine.UI;

namespace Fenlevo.RegularGM {
  public class Obf_ZA : UIWidgetBase {
    public Obf_Bb.ItemType Obf_hi;
    string m_InputText = string.Empty;
    int m_SelectedIndex;
    public Obf_ZA() {
      _mPrefabName = "GMSBItem.prefab";
    }

    public override void Init(Action a) {
      base.Init(() => {
        BindControls();
        a?.Invoke();
      });
    }
    /// <summary>
    /// Adds listeners on each call, so a reused item gains another pair; both only store the latest
    /// value, so the repeats write the same state, and only the control for this type is activated.
    /// </summary>
    public void Obf_Rm(Obf_Bb.Obf_cb a) {
      Obf_hi = a.Obf_qi;
      _getComponent<Dropdown>("m_choice").onValueChanged.AddListener(OnChoiceChanged);
      _getComponent<InputField>("m_input").onValueChanged.AddListener(OnInputChanged);
      switch (Obf_hi) {
        case Obf_Bb.ItemType.None:
          _getComponent<Text>("m_label").gameObject.SetActive(true);
          // Needs at least one string in Obf_Qi; "HP" becomes the label "HP:".
          _getComponent<Text>("m_label").text = a.Obf_Qi[0] + ":";
          break;
        case Obf_Bb.ItemType.InputField:
          _getComponent<InputField>("m_input").gameObject.SetActive(true);
          break;
        case Obf_Bb.ItemType.DropDown:
          _getComponent<Dropdown>("m_choice").gameObject.SetActive(true);
          var li = new System.Collections.Generic.List<Dropdown.OptionData>();
          foreach (var i in a.Obf_Qi) {
            li.Add(new Dropdown.OptionData(i));
          }
          _getComponent<Dropdown>("m_choice").options = li;
          break;
      }
    }
    void BindControls() {
      _bindComponenet<Text>("m_label", "Label");
      _bindComponenet<InputField>("m_input", "InputField");
      _bindComponenet<Dropdown>("m_choice", "Dropdown");
    }
    /// <summary>
    /// Stays empty until the user types, since m_InputText starts as string.Empty.
    /// </summary>
    public string Obf_Sm() {
      return m_InputText;
    }
    /// <summary>
    /// Starts at 0, so an untouched dropdown reports its first option.
    /// </summary>
    public int Obf_tm() {
      return m_SelectedIndex;
    }
    public string Obf_Tm() {
      return _getComponent<Dropdown>("m_choice").options[m_SelectedIndex].text;
    }
    void OnChoiceChanged(int a) {
      m_SelectedIndex = a;
    }
    void OnInputChanged(string a) {
      m_InputText = a;
    }
  }
}
