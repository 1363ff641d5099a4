/*
 * Drives the login update panel: it loads localized messages from a JSON file in streaming assets
 * into a key lookup, shows confirmation tips with two callbacks, and renders a download or loading
 * progress bar. Progress setters only change a target value, and Update eases the slider toward
 * it. After ResourceManifest raises OnInitLoadProgress, Update also polls the shared progress
 * until it reaches 1. ShowContent() must run before the keyed ShowContent or ShowUploadContent can
 * find anything, and Release drops the lookup so the file is read again. The static event
 * subscription made in Awake is removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using HappyEngine;
using HappyEngine.AppFormat;
using HappyEngine.Base;
using HappyEngine.HLAsset;
using HappyEngine.Runtime.NewRuntimeSystem;
using HappyEngine.VersionUpdateSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[LuaWhiteList]
public class UI_Sys_Login_RenewAnnouncementPanel : MonoBehaviour
{
    const string tag = "";


    [SerializeField]
    private GameObject loadingRoot;
    [SerializeField]
    private GameObject tipRoot;
    [SerializeField]
    private TextMeshProUGUI tipsText;
    [SerializeField]
    private TextMeshProUGUI processText;
    [SerializeField]
    private TextMeshProUGUI downloadingSpeedText;
    [SerializeField]
    private TextMeshProUGUI sliderText;
    [SerializeField]
    private Slider downloadingSlider;
    [SerializeField]
    private TextMeshProUGUI title;
    [SerializeField]
    private TextMeshProUGUI tipsContent;
    [SerializeField]
    private Button cancleBtn;

    [SerializeField]
    private Button sureBtn;

    [SerializeField]
    private HorizontalLayoutGroup layout;

    [SerializeField]
    private TextMeshProUGUI versionText;

    [SerializeField]
    private TextMeshProUGUI leftBtn;
    [SerializeField]
    private TextMeshProUGUI rightBtn;

    /// <summary>
    /// _hideProcessView restores this value; _showProcessView lowers speed to 0.3, so the slider
    /// eases more slowly.
    /// </summary>
    private const float defaultSpeed = 15f;

    public float speed = defaultSpeed;

    private Action cb;
    private Action cancelCb;
    private Dictionary<string, GameContentCell> dic;//游戏内容字典
    private SharedFloat sharedLoadingProgress;

    /// <summary>
    /// Values passed to ProgressBytesString are treated as KB; at or above this threshold they are
    /// divided by it and shown as MB.
    /// </summary>
    private static readonly float sizeChangeValue = 1024f;
    private static readonly string[] sizeName = new [] { "KB", "MB" };

    private bool isFinished;
    /// <summary>
    /// Keys are lowercased SystemLanguage names, so the language string matched against them must
    /// also be lowercase to hit an entry.
    /// </summary>
    private Dictionary<string,string> languageFileTable = new Dictionary<string, string>
    {
        [SystemLanguage.ChineseSimplified.ToString().ToLower()] = "GameUpdateContent.json",
        [SystemLanguage.ChineseTraditional.ToString().ToLower()] = "GameUpdateContent_zh_tw.json",
        [SystemLanguage.English.ToString().ToLower()] = "GameUpdateContent_en.json",
        [SystemLanguage.Indonesian.ToString().ToLower()] = "GameUpdateContent_id.json",
        [SystemLanguage.Thai.ToString().ToLower()] = "GameUpdateContent_th.json",
        [SystemLanguage.Korean.ToString().ToLower()] = "GameUpdateContent_ko.json",
        [SystemLanguage.Vietnamese.ToString().ToLower()] = "GameUpdateContent_vi.json",
    };
    private StringBuilder m_StringBuilder = new StringBuilder(16);
    private void Awake()
    {
        // A panel may have no cancel button; its confirm button is wired all the same.
        if (cancleBtn != null)
        {
            cancleBtn.onClick.AddListener(_OnClickCancelBtn);
        }
        if (sureBtn != null)
        {
            sureBtn.onClick.AddListener(_OnClickSureBtn);
        }
        // Stays off until UpdateProcess first fills the speed and size texts.
        layout.enabled = false;

        _InitVersionText();

        ResourceManifest.OnInitLoadProgress += OnInitLoadProgress;
    }

    private void _InitVersionText()
    {
        if(versionText != null)
        {
            versionText.text = $"release:{Application.version}_{GameVersionProxy.LocalVersion()}";
        }
    }

    private void _DestroyVersionText()
    {
        if (versionText != null)
            versionText.gameObject.SetActive(false);
    }

    private void OnInitLoadProgress(object param)
    {
        // The event parameter must be a SharedFloat; any other type throws InvalidCastException
        // here.
        SharedFloat param_ = (SharedFloat)param;

        // This resets the slider, both progress values and the speed before the target is set, so
        // each event restarts the animation from zero.
        _showProcessView();

        sharedLoadingProgress = param_;
        float value = sharedLoadingProgress.Get();
        // The target is clamped to 1 here, while Update keeps reading the raw shared value and
        // stops once it reaches 1.
        value = Math.Min(value,1);
        SetSliderPValue(value);
    }

    private string _getCurrentLanguageFileName()
    {
        string sysLanguage = AppConst.DefaultLanguage;
        // Any language missing from the table falls back to the English file.
        if (languageFileTable.ContainsKey(sysLanguage))
        {
            return languageFileTable[sysLanguage];
        }
        else
        {
            return languageFileTable[SystemLanguage.English.ToString().ToLower()];
        }
    }

    /// <summary>
    /// 显示内容
    /// </summary>
    public void ShowContent()
    {
        try
        {

            // The lookup is built only once. If the read or parse fails, an empty dictionary is
            // left behind, so keyed lookups fail until Release clears it.
            if (dic == null)
            {
                dic = new Dictionary<string, GameContentCell>();

                string fileName = _getCurrentLanguageFileName();
                string jsonStr = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, fileName));
                GameUpdateContent aControlList = JsonUtility.FromJson<GameUpdateContent>(jsonStr);
                for (int i = 0; i < aControlList.stageinfo.Length; i++)
                {
                    var entry = aControlList.stageinfo[i];
                    // TryAdd keeps the first entry for a repeated key and ignores later ones.
                    dic.TryAdd(entry.key, entry);
                }
            }

        }
        catch (Exception ex)
        {
            Debug.Log($"{ex}");
        }
        // Runs whether or not loading succeeded, so the panel ends with its progress state reset
        // and the loading root shown.
        _hideProcessView();
        loadingRoot.SetActive(true);
    }

    public bool ShowContent(string key, bool cancelBtnActive, Action cb = null, Action cancelCb = null, string[] extraMsg = null)
    {
        // Returns true only when the key exists; the callbacks and the cancel button state are
        // applied even when it does not.
        bool result = false;
        this.cb = cb;
        this.cancelCb = cancelCb;
        if (cancleBtn != null)
            cancleBtn.gameObject.SetActive(cancelBtnActive);
        if (dic != null && dic.ContainsKey(key))
        {
            var val = dic[key];
            tipRoot.SetActive(true);
            title.text = val.title;
            if (extraMsg != null && extraMsg.Length > 0)
            {
                // extraMsg supplies the format arguments, e.g. error "Need {0}MB" with {"12"}
                // gives "Need 12MB".
                tipsContent.text = String.Format(val.error, extraMsg);
            }
            else
            {
                tipsContent.text = val.error;
            }

            // A null label leaves the button text from the previous call in place.
            if(val.leftbtn != null)
            {
                leftBtn.text = val.leftbtn;
            }
            if(val.rightbtn != null)
            {
                rightBtn.text = val.rightbtn;
            }

            result = true;
        }
        // Hidden on every call, found or not, so a tip replaces the loading view.
        loadingRoot.SetActive(false);
        return result;
    }

    public void ShowUploadContent(string key)
    {
        if (dic != null && dic.ContainsKey(key))
        {
            var val = dic[key];
            tipsText.text = val.content;
            loadingRoot.SetActive(true);
        }
        else
        {
            // An unknown key only logs the key; the loading root keeps its current state.
            Debug.Log(key);
        }
    }

    [LuaExportWhiteList]
    public void UpdateProcess(float speed, float progress, float total)
    {
        // The 0.1 floor keeps the shown progress off zero. For example, progress 512 and total
        // 2048 give 25.0% and "512.0KB/2.0MB".
        progress = Mathf.Max(0.1f, progress);
        var value = Mathf.Clamp01(progress / total);
        sliderText.text = string.Format("{0:F1}%", 100 * value);
        var progressBytes = ProgressBytesString(progress);
        var totalBytes = ProgressBytesString(total);
        processText.text = progressBytes + "/" + totalBytes;
        // speed is scaled by 1024 before formatting, so 1.5 is shown as "1.5MB/s" and 0.5 as
        // "512.0KB/s".
        downloadingSpeedText.text = ProgressBytesString(speed * 1024) + "/s";
        SetSliderPValue(value);
        layout.enabled = true;
    }

    private string ProgressBytesString(float value, bool returnDecimal = true)
    {
        m_StringBuilder.Clear();
        if (value >= sizeChangeValue)
        {
            var size = value / sizeChangeValue;
            // With returnDecimal false the value is truncated, e.g. 1536 gives "1MB" rather than
            // "1.5MB".
            m_StringBuilder.Append(returnDecimal ? string.Format("{0:F1}", size) : string.Format("{0}", (int)size));
            m_StringBuilder.Append(sizeName[1]);
        }
        else
        {
            m_StringBuilder.Append(returnDecimal ? String.Format("{0:F1}", value) : string.Format("{0}", (int)value));
            m_StringBuilder.Append(sizeName[0]);
        }

        return m_StringBuilder.ToString();
    }

    public void HideProcessView()
    {
        // Snaps the target to 1 only if the bar has started moving; Update then eases the slider
        // the rest of the way.
        if(realLoadingProgress > 0f)
        {
            SetSliderPValue(1f);
        }
        _ClearSlider();

    }

    float normalLoadingProgress;
    float realLoadingProgress;
    /// <summary>
    /// Only the target changes here; the slider itself moves in Update.
    /// </summary>
    private void SetSliderPValue(float value)
    {
        normalLoadingProgress = value;
    }

    private void Update()
    {
        if (normalLoadingProgress > realLoadingProgress)
        {
            // Eases upward only: each frame closes a fraction speed*deltaTime of the gap. With
            // 0.02s frames, speed 15 covers 30% and speed 0.3 covers 0.6%. A lower target never
            // moves the slider back.
            realLoadingProgress = Mathf.Lerp(realLoadingProgress, normalLoadingProgress, Mathf.Clamp01(speed * Time.deltaTime));
            downloadingSlider.value = realLoadingProgress;
        }
        
        if (sharedLoadingProgress != null && !isFinished)
        {
            // While a shared value is attached, it overrides any target set by UpdateProcess.
            normalLoadingProgress = sharedLoadingProgress.Get();
            // Reaching 1 snaps the slider, stops polling and detaches the shared value.
            if (normalLoadingProgress >= 1f)
            {
                downloadingSlider.value = 1;
                realLoadingProgress = 1;
                isFinished = true;
                sharedLoadingProgress = null;
            }
        }
    }

    private void _OnClickCancelBtn()
    {
        cancelCb?.Invoke();
    }

    private void _OnClickSureBtn()
    {
        // The tip closes before the callback runs, so a callback that opens another tip through
        // ShowContent leaves that tip visible.
        tipRoot.SetActive(false);
        cb?.Invoke();
    }

    private void _showProcessView()
    {
        downloadingSlider.value = 0;
        normalLoadingProgress = 0.0f;
        realLoadingProgress = 0;
        speed = 0.3f;
        // The enum member's name is the lookup key for the message text.
        ShowUploadContent(Enum.GetName(typeof(UpdateState), UpdateState.LoadManifestding));
    }

    public void _hideProcessView()
    {
        loadingRoot.SetActive(false);
        tipRoot.SetActive(false);
        tipsText.text = "";

        _ClearSlider();
        
        downloadingSlider.value = 0;
        normalLoadingProgress = 0.0f;
        realLoadingProgress = 0;
        speed = defaultSpeed;
    }

    private void _ClearSlider()
    {
        processText.text = "";
        downloadingSpeedText.text = "";
        sliderText.text = "";
    }

    public void Release()
    {
        _DestroyVersionText();
        // The callbacks and the lookup are dropped, so the next ShowContent() reads the language
        // file again.
        if(cb != null)
        {
            cb = null;
        }
        if (cancelCb != null)
        {
            cancelCb = null;
        }
        if (dic != null)
        {
            dic.Clear();
            dic = null;
        }
    }

    public void OnDestroy()
    {
        // Without this, the static event would keep calling into a destroyed panel.
        ResourceManifest.OnInitLoadProgress -= OnInitLoadProgress;
    }
}

[Serializable]
public class GameUpdateContent
{
    public GameContentCell[] stageinfo;
}

[Serializable]
public class GameContentCell
{
    public string key;
    public string title;
    public string content;
    public string error;
    public string stage;
    public string leftbtn;
    public string rightbtn;
}
