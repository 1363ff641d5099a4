/*
 * Three components that refresh a UI element when the global LanguageChanged event fires. The
 * Image and RawImage variants take the full name of the asset already assigned when Awake runs. On
 * each language change they reload that same name through UT_ResourceLoadManager, and they listen
 * only while enabled. The TMP variant holds a numeric sid and fills its TextMeshProUGUI from
 * LanguageMain.GetText only when ctrlByProgram is false. It listens from Awake until OnDestroy,
 * and in GM key display mode it can show the sid itself in place of the text.
 */
using HappyEngine.Base;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public sealed class LangTransUtils_Image : MonoBehaviour
{
    //只是代表这张图片不使用language表而直接查表m_image.sprite
    string m_imgSpFullName;
    UnityEngine.UI.Image m_image;
    private void Awake()
    {
        if (m_image == null)
        {
            m_image = GetComponent<UnityEngine.UI.Image>();
        }
        if (m_image != null)
        {
            // The name is captured only here, so a sprite assigned later from code is not what
            // gets reloaded.
            m_imgSpFullName = m_image.GetImageSpriteFullName();
        }

        OnLanguageChanged(null);
    }
    private void OnEnable()
    {
        // Registered only while enabled, so a language change that happens while disabled is
        // picked up when the object is enabled again.
        m_OnLanguageChangedCb = GlobalEventManager.RegisterEvent(GlobalEvents.LanguageChanged, OnLanguageChanged);
        // Runs on every enable so changes made while disabled are picked up; on first activation
        // this follows the load already started in Awake.
        OnLanguageChanged(null);
    }
    private void OnDisable()
    {
        if (m_OnLanguageChangedCb != null)
        {
            GlobalEventManager.UnregisterEvent(GlobalEvents.LanguageChanged, ref m_OnLanguageChangedCb);
        }
    }
    public void OnLanguageChanged(GlobalEventArgBase eventArg)
    {
        // With no captured name there is nothing to reload, for example when the object has no
        // Image.
        if (string.IsNullOrEmpty(m_imgSpFullName))
        {
            return;
        }

        // Loading is asynchronous, so the callback checks that the Image still exists before
        // assigning; the as-cast gives null for a non-sprite result.
        UT_ResourceLoadManager.Instance.LoadUObjectAsync(m_imgSpFullName, (sp) =>
        {
            if (m_image != null)
            {
                m_image.sprite = sp as Sprite;
            }
        });
    }

    IEventHandler m_OnLanguageChangedCb;
}




public sealed class LangTransUtils_RawImage : MonoBehaviour
{
    //只是代表这张图片不使用language表而直接查表m_image.sprite
    string m_imgSpFullName;
    UnityEngine.UI.RawImage m_image;
    private void Awake()
    {
        if (m_image == null)
        {
            m_image = GetComponent<UnityEngine.UI.RawImage>();
        }
        if (m_image != null)
        {
            // Same scheme as the Image variant, with the name read through
            // GetRawImageSpriteFullName.
            m_imgSpFullName = m_image.GetRawImageSpriteFullName();
        }

        OnLanguageChanged(null);
    }
    private void OnEnable()
    {
        m_OnLanguageChangedCb = GlobalEventManager.RegisterEvent(GlobalEvents.LanguageChanged, OnLanguageChanged);
        OnLanguageChanged(null);
    }
    private void OnDisable()
    {
        if (m_OnLanguageChangedCb != null)
        {
            GlobalEventManager.UnregisterEvent(GlobalEvents.LanguageChanged, ref m_OnLanguageChangedCb);
        }
    }
    public void OnLanguageChanged(GlobalEventArgBase eventArg)
    {
        if (string.IsNullOrEmpty(m_imgSpFullName))
        {
            return;
        }

        UT_ResourceLoadManager.Instance.LoadUObjectAsync(m_imgSpFullName, (sp) =>
        {
            if (m_image != null)
            {
                // A direct cast, so a loaded object of another type raises InvalidCastException
                // inside the callback, while a null result clears the texture.
                m_image.texture = (Texture2D)sp;
            }
        });
    }

    IEventHandler m_OnLanguageChangedCb;
}

// //LangTransUtils_Image.cs/LangTransUtils_Image.cs/LangTransUtils_TMP.cs是CSharp单条翻译的
[RequireComponent(typeof(TextMeshProUGUI))]
public sealed class LangTransUtils_TMP : MonoBehaviour
{
    [SerializeField][HideInInspector]
    private string sid;

    //在C#使用这条翻译时 VS看不到一个bool参数有什么引用意义，使用注解使用清晰
    [HideInInspector]
    [SerializeField]
    private bool ctrlByProgram = true;
    [HideInInspector]
    [SerializeField]
    private bool isUseSid = false;

    public string Sid { get { return sid; } set { sid = value; } }

    public bool CtrlByProgram { get { return ctrlByProgram; } set { ctrlByProgram = value; } }
    public bool IsUseSid { get { return isUseSid; } set { isUseSid = value; } }

    IEventHandler m_OnLanguageChangedCb;
    TMPro.TextMeshProUGUI m_TMPText;

    IEventHandler m_OnAddDefaultKeyInGM;
    IEventHandler m_OnSetKeySwitchInGM;
    private void Awake()
    {
        // Sets the text once before listening; the handler stays registered while disabled, so
        // hidden texts are updated too.
        OnLanguageChanged(null);
        m_OnLanguageChangedCb = GlobalEventManager.RegisterEvent(GlobalEvents.LanguageChanged, OnLanguageChanged);

        // The GM flag is read here when registering, so GM handlers exist only when it was on at
        // Awake.
        if (LA_Utils.GM_KeyDisplayEnable)
        {
            m_OnAddDefaultKeyInGM = GlobalEventManager.RegisterEvent(GlobalEvents.AddDefaultKeyInGM, AddDefaultKeyInGM);
            m_OnSetKeySwitchInGM = GlobalEventManager.RegisterEvent(GlobalEvents.SetKeySwitchInGM, SetKeySwitchInGM);
        }
    }
    private void OnEnable()
    {
    }

    private void OnDestroy()
    {
        if (m_OnLanguageChangedCb != null)
        {
            GlobalEventManager.UnregisterEvent(GlobalEvents.LanguageChanged, ref m_OnLanguageChangedCb);
        }

        if (LA_Utils.GM_KeyDisplayEnable)
        {
            if (m_OnAddDefaultKeyInGM != null)
            {
                GlobalEventManager.UnregisterEvent(GlobalEvents.AddDefaultKeyInGM, ref m_OnAddDefaultKeyInGM);
            }

            if (m_OnSetKeySwitchInGM != null)
            {
                GlobalEventManager.UnregisterEvent(GlobalEvents.SetKeySwitchInGM, ref m_OnSetKeySwitchInGM);
            }
        }

    }

    void OnLanguageChanged(GlobalEventArgBase e)
    {
        if (m_TMPText == null)
        {
            m_TMPText = GetComponent<TMPro.TextMeshProUGUI>();
        }

        TryUpdateTxt();
    }

    /// <summary>
    /// A null or empty key is ignored and the old sid is kept; otherwise the sid is stored and the
    /// text refreshed at once, still subject to ctrlByProgram.
    /// </summary>
    public void SetKey(string sid)
    {
        if (string.IsNullOrEmpty(sid))
        {
            return;
        }
        if (this.sid != sid)
        {
            this.sid = sid;
        }

        TryUpdateTxt();
    }
    void TryUpdateTxt()
    {
        if (ctrlByProgram)
        {
            return;
        }

        if (!string.IsNullOrEmpty(sid))
        {
            if (m_TMPText == null)
            {
                m_TMPText = GetComponent<TMPro.TextMeshProUGUI>();
            }

            if (m_TMPText != null)
            {
                // The sid must parse as a long; a value such as abc makes long.Parse throw
                // FormatException.
                m_TMPText.text = LanguageMain.GetText(long.Parse(sid));

                // In GM mode the Lua global GMLanguageKeyShowFlag replaces the translated text
                // with the raw sid, so 1001 shows as 1001 and not as its text.
                if (LA_Utils.GM_KeyDisplayEnable && Application.isPlaying)
                {
                    var curRuntimeLuaEnv = SingletonMonoBehaviour<LA_LuaManager>.Instance.GetLuaEnv();
                    if (curRuntimeLuaEnv != null)
                    {
                        var keyShowTipsFlag = curRuntimeLuaEnv.Global.Get<bool>("GMLanguageKeyShowFlag");
                        if (keyShowTipsFlag)
                        {
                            m_TMPText.text = sid;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the raw sid, or the literal no key when none is set, and ignores ctrlByProgram.
    /// </summary>
    void AddDefaultKeyInGM(GlobalEventArgBase e)
    {
        if (this.IsUseSid)
        {
            if (m_TMPText == null)
            {
                m_TMPText = GetComponent<TMPro.TextMeshProUGUI>();
            }

            if (string.IsNullOrEmpty(this.sid))
            {
                if (m_TMPText != null)
                {
                    m_TMPText.text = "no key";
                }
                return;
            }

            if (m_TMPText != null)
            {
                m_TMPText.text = this.sid;
            }

        }
    }

    /// <summary>
    /// Re-runs the normal update, which either restores the translated text or shows the sid,
    /// depending on the Lua flag.
    /// </summary>
    void SetKeySwitchInGM(GlobalEventArgBase e)
    {
        if (this.IsUseSid)
        {
            TryUpdateTxt();
        }
    }
}
