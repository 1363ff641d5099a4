/*
 * Static language service exposed to Lua: it keeps the current language code, persists it, maps
 * codes to short locale tags and looks up translated text by numeric sid. Text lookup calls a Lua
 * function fetched in CleraLanguagrSidCache and caches each string it finds. That method therefore
 * has to run before the first uncached GetText. Every returned string passes through Ro3Loc.Sid. A
 * separate set of flags backed by PlayerPrefs records, per key, whether it was saved locally.
 */
using HappyEngine;
using HappyEngine.Base;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Ro3Emu.Loc;
using Cysharp.Text;
using Script.CSharp.SDK;
using XLua;


[LuaWhiteList, XLua.LuaCallCSharp(XLua.GenFlag.No)]
public class LanguageMain
{
    private const string CacheLanKey = "CacheLanKey";

    /// <summary>
    /// Holds a single subscriber: SetLanguageCB replaces it, and SetLanguage invokes it after
    /// storing the new language.
    /// </summary>
    public static Action m_LanguageCallback;

    private static readonly Dictionary<string, bool>
        s_STBConfigMap = new Dictionary<string, bool>();
    static string m_currentLanguage = "";
    static string m_BaseFontAssetName = "SweiFistSansCJKsc-Bold";
    static string m_BaseFontAssetFullName = "sweifistsanscjksc-bold.asset";
    static string m_BaseFontAssetPlayerName = "SweiFistSansCJKsc-Bold_player";
    static string m_BaseFontAssetPlayerFullName = "sweifistsanscjksc-bold_player.asset";
    /// <summary>
    /// Indexed by the numeric value of UnityEngine.SystemLanguage, so English (10) gives en,
    /// Unknown (42) gives auto and Hindi (43) gives hi.
    /// </summary>
    public static readonly string[] k_LanguageTypes =
    {
        "af", "ar", "eu", "be", "bg", "ca", "zh_CN", "cs", "da", "nl",
        "en", "et", "fo", "fi", "fr", "de", "el", "iw", "hu", "is",
        "id", "it", "ja", "ko", "lv", "lt", "no", "pl", "pt", "ro",
        "ru", "sr", "sk", "sl", "es", "sv", "th", "tr", "uk", "vi",
        "zh_CN", "zh_TW", "auto", "hi"
    };

    [LuaExportWhiteList]
    public static void SetLanguageCB(Action callback)
    {
        m_LanguageCallback = callback;
    }

    [LuaExportWhiteList]
    public static void UnSetLanguageCb()
    {
        m_LanguageCallback = null;
    }

    [LuaExportWhiteList]
    public static string GetCurLanguage()// for lua
    {

        if (!string.IsNullOrEmpty(m_currentLanguage))
        {
            string result = m_currentLanguage;
            Ro3Loc.SelectLocale(result);
            return result;
        }

        // When no language is set yet, AppConst.DefaultLanguage is kept for later calls; both
        // paths also select the locale in Ro3Loc.
        m_currentLanguage = AppConst.DefaultLanguage;
        string result2 = m_currentLanguage;
        Ro3Loc.SelectLocale(result2);
        return result2;
    }

    public static void LoadFont(Action<TMP_FontAsset> callback, string fontAssetName)
    {
        UT_ResourceLoadManager.Instance.BaseLoadUObject(fontAssetName, (int)HappyEngine.HLAsset.LoadType.Font, (obj) =>
        {
            var fontAsse = obj as TMP_FontAsset;
            callback?.Invoke(fontAsse);
        });
    }

    public static void SetTMPFontCurLanguage(TextMeshProUGUI tmpText)
    {
        void SetFontAsset(TMP_FontAsset fontAsset)
        {
            if (tmpText != null)
                tmpText.font = fontAsset;
        }
        var currentFontFullName = m_BaseFontAssetFullName;

        // A text that already uses the player font gets the player variant; every other text,
        // including one with no font, gets the base font.
        if (tmpText != null && tmpText.font != null && tmpText.font.name == m_BaseFontAssetPlayerName)
        {
            currentFontFullName = m_BaseFontAssetPlayerFullName;
        }

        //语言对应字体
        LoadFont(SetFontAsset, currentFontFullName);
    }

    [LuaExportWhiteList]
    public static void SetLanguage(string language)
    {
        // Ro3Loc receives the value as passed, before lowercasing and fallback; a name not in
        // AppConst.SupportLanguage, such as xx, becomes english.
        Ro3Loc.SelectLocale(language);
        language = language?.ToLowerInvariant();
        if (!AppConst.SupportLanguage.Contains(language))
            language = SystemLanguage.English.ToString().ToLower();
        m_currentLanguage = language;
        AppConst.DefaultLanguage = language;
        // Stored under CurrentLanguage and mirrored in AppConst.DefaultLanguage before listeners
        // run, so the callback already sees the new value.
        PlayerPrefs.SetString("CurrentLanguage", language);
        PlayerPrefs.Save();
        m_LanguageCallback?.Invoke();
        MetaSDKUtil.SetLanguage();
    }

    [LuaExportWhiteList]
    public static string GetDefaultLanguage() // for lua
    {
        return AppConst.DefaultLanguage;
    }

    [LuaExportWhiteList]
    public static string GetSysLanguage()
    {
        return GetTransLanguage(GetCurLanguage());
    }

    [LuaExportWhiteList]
    public static string GetTransLanguage(string curLanguage)
    {
        curLanguage = Ro3Loc.AssetLocale(curLanguage);
        SystemLanguage currentLanguage = SystemLanguage.Hindi;
        // Enum.TryParse ignores case and also accepts numeric strings; a number outside the array,
        // such as 99, fails the range check and yields auto.
        Enum.TryParse(curLanguage, true, out currentLanguage);
        int index = (int)currentLanguage;
        if (index < 0 || index >= k_LanguageTypes.Length)
            index = (int)SystemLanguage.Unknown;
        return k_LanguageTypes[index];
    }


    [LuaExportWhiteList]
    public static void CleraLanguagrSidCache()
    {
        m_Sid2TextCache.Clear();
        // The C# cache is cleared and Language.CSharpTrans is fetched again together, so no string
        // from the previous language is served.
        curLanguageStaticEnv = SingletonMonoBehaviour<LA_LuaManager>.Instance.GetLuaEnv().Global.Get<LuaTable>("Language").Get<LuaFunction>("CSharpTrans");
        curLanguageStaticEnv.Action<Action>(SingletonMonoBehaviour<LA_LuaManager>.Instance.LanguageFunCacheClear);
    }
    static LuaFunction curLanguageStaticEnv;
    static Dictionary<long, string> m_Sid2TextCache = new Dictionary<long, string>();
    [LuaExportWhiteList]
    public static string GetText(long sid)
    {
        if (m_Sid2TextCache.ContainsKey(sid))
        {
            return Ro3Loc.Sid(m_Sid2TextCache[sid], sid);
        }

        // The call's return value is not used; the text is read back from
        // LA_LuaManager.LanguageFunctionRes.
        curLanguageStaticEnv.Call(sid);
        var mystring = SingletonMonoBehaviour<LA_LuaManager>.Instance.LanguageFunctionRes();
        if (mystring != null)
        {
            m_Sid2TextCache.Add(sid, mystring);
            return Ro3Loc.Sid(mystring, sid);
        }
        else
        {
            // Missing keys are not cached, so each later lookup of the same sid calls into Lua
            // again.
            return Ro3Loc.Sid(ZString.Format("Not Find Key>>>>>>>>{0}", sid), sid);
        }

    }

    /// <summary>
    /// 舍弃
    /// </summary>
    public static bool HasStb(string sid)
    {
        // Memoizes the PlayerPrefs check per key; SaveStb later overwrites the entry with true.
        bool hasKeyInStb = false;
        if (s_STBConfigMap.TryGetValue(sid, out hasKeyInStb)) return hasKeyInStb;
        hasKeyInStb = DoHasStb(sid);
        s_STBConfigMap.Add(sid, hasKeyInStb);
        return hasKeyInStb;
    }

    [LuaExportWhiteList]
    public static void StartOrToDoAgain(string sid, Action<int> onDone)
    {
        onDone?.Invoke(0);
    }

    static bool DoHasStb(string key)
    {
        // The PlayerPrefs key is the prefix plus the sid, so sid 1001 reads CacheLanKey1001.
        return PlayerPrefs.GetInt(CacheLanKey + key, 0) == 1;
    }

    public static void SaveSidToLocal(string sid)
    {
        SaveStb(sid);
    }

    public static void SaveStb(string key)
    {
        var KEY = CacheLanKey + key;
        // No PlayerPrefs.Save follows, so the flag reaches disk only when PlayerPrefs are next
        // saved.
        PlayerPrefs.SetInt(KEY, 1);
        s_STBConfigMap[key] = true;
    }

    public static void SetLanguageForTMP(GameObject go)
    {
        // Adds LangTransUtils_TMP only when it is missing; its RequireComponent attribute needs a
        // TextMeshProUGUI on the object.
        if (go != null)
        {
            var transUIText_TMP = go.GetComponent<LangTransUtils_TMP>();
            if (transUIText_TMP == null)
            {
                go.AddComponent<LangTransUtils_TMP>();
            }
        }
    }

}
