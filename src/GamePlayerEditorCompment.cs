/*
 * Debug UI that sends a skill-use request to Lua. A button click parses the skill id from the
 * input field and passes it, followed by four zeros, in an array table to the Lua
 * GameMain.SendMessage as USE_SKILL_REQ.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using XLua;
using HappyEngine.Base;


public class GamePlayerEditorCompment : MonoBehaviour
{
    public Button m_kCSP_UseSkillBtn;
    public TMP_InputField m_kCSP_SkillIDValue;

    // Use this for initialization
    void Start()
    {
        m_kCSP_UseSkillBtn.onClick.AddListener(OnUseSkillClick);
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    private void OnDestroy()
    {
        m_kCSP_UseSkillBtn.onClick.RemoveAllListeners();
    }

    void OnUseSkillClick()
    {
        // int.Parse throws on empty or non-numeric text, and then no request is sent. The using
        // block disposes the table after the call.
        using (LuaTable obj = SingletonMonoBehaviour<LA_LuaManager>.Instance.CreateArrayTable(int.Parse(m_kCSP_SkillIDValue.text),0,0,0,0))
        {
            SingletonMonoBehaviour<LA_LuaManager>.Instance.DoLuaFunc("GameMain", "SendMessage", true, true, "USE_SKILL_REQ", obj);
        }
    }
}
