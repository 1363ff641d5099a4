using System;
using UnityEngine.UI;

namespace Fenlevo.RegularGM {
  public class Obf_ZA : Obf_eb {
    public Obf_Bb.ItemType Obf_hi;
    string m_InputText = string.Empty;
    int m_SelectedIndex;
    public Obf_ZA() {
      Obf_wi = "GMSBItem.prefab";
    }

    public override void Obf_TbD(Action a) {
      base.Obf_TbD(() => {
        BindControls();
        a?.Invoke();
      });
    }
    public void Obf_Rm(Obf_Bb.Obf_cb a) {
      Obf_hi = a.Obf_qi;
      Obf_oM<Dropdown>("m_choice").onValueChanged.AddListener(OnChoiceChanged);
      Obf_oM<InputField>("m_input").onValueChanged.AddListener(OnInputChanged);
      switch (Obf_hi) {
        case Obf_Bb.ItemType.None:
          Obf_oM<Text>("m_label").gameObject.SetActive(true);
          // Only the first string is shown; a None item with null or empty Obf_Qi throws here.
          Obf_oM<Text>("m_label").text = a.Obf_Qi[0] + ":";
          break;
        case Obf_Bb.ItemType.InputField:
          Obf_oM<InputField>("m_input").gameObject.SetActive(true);
          break;
        case Obf_Bb.ItemType.DropDown:
          Obf_oM<Dropdown>("m_choice").gameObject.SetActive(true);
          var li = new System.Collections.Generic.List<Dropdown.OptionData>();
          foreach (var i in a.Obf_Qi) {
            li.Add(new Dropdown.OptionData(i));
          }
          Obf_oM<Dropdown>("m_choice").options = li;
          break;
      }
    }
    void BindControls() {
      Obf_NM<Text>("m_label", "Label");
      Obf_NM<InputField>("m_input", "InputField");
      Obf_NM<Dropdown>("m_choice", "Dropdown");
    }
    public string Obf_Sm() {
      return m_InputText;
    }
    public int Obf_tm() {
      return m_SelectedIndex;
    }
    /// <summary>
    /// Throws if the dropdown has no options, since m_SelectedIndex starts at 0 and only changes on
    /// a dropdown change.
    /// </summary>
    public string Obf_Tm() {
      return Obf_oM<Dropdown>("m_choice").options[m_SelectedIndex].text;
    }
    void OnChoiceChanged(int a) {
      m_SelectedIndex = a;
    }
    void OnInputChanged(string a) {
      m_InputText = a;
    }
  }
}
