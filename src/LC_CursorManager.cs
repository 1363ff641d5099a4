/*
 * Drives the mouse cursor on Windows through user32 calls and Unity's Cursor API. Init registers a
 * path and size factor for each cursor type and must run first, because SetCursorType returns
 * early until it has. The mode field picks a system cursor image (Normal), a hidden locked cursor
 * (Hidden) or a hidden unlocked cursor with a UI-drawn replacement (Attach), and ApplyCursorMode
 * turns that mode into Unity cursor state. Update runs each frame: it restores the system cursor
 * when the pointer leaves the game and reloads the chosen image when the pointer returns. Loaded
 * cursor handles live in static fields and are destroyed before they are replaced.
 */
using System.Runtime.InteropServices;
using System.Collections.Generic;
using HappyEngine.Base;
using UnityEngine;

[LuaWhiteList()]
public partial class LC_CursorManager : Singleton<LC_CursorManager>
{
    /// <summary>
    /// 光标状态
    /// </summary>
    enum CursorMode
    {
        Normal = 0,
        Hidden,
        Attach
    }

    #region fields
    /// <summary>
    /// 光标模式
    /// </summary>
    CursorMode m_eCursorMode;

    /// <summary>
    /// 隐藏的时候是为了拿去攻击第一视角还按不动，鼠标移出边界也很233333
    /// </summary>
    const int m_iHiddenCDFrame = 3;
    /// <summary>
    /// Frames left in which Update re-applies a non-Normal mode; CalculateCursor sets it to
    /// m_iHiddenCDFrame when entering Hidden, so with 3 the mode is re-applied on the next three
    /// Update calls.
    /// </summary>
    int m_iHiddenCD;

    /// <summary>
    /// 光标附加
    /// </summary>
    [LuaExportWhiteList()] public bool m_bAttachCursor = false;
    /// <summary>
    /// When false, a non-forced SetCursorType accepts only NormalAble, so every other type needs
    /// either this flag or force.
    /// </summary>
    [LuaExportWhiteList()] public bool m_bSetAttach = false; //job需要这个值>_<

    /// <summary>
    /// Set once by Init and never cleared, so repeated Init calls do not add the dictionary keys
    /// twice, which would throw.
    /// </summary>
    bool m_bInit;
    /// <summary>
    /// True once the system cursor has been restored for an out-of-game state; it makes Update
    /// restore only once and re-apply the chosen type only once on return.
    /// </summary>
    bool m_bInEditor;
    
    public enum_CursorType m_eCursorType = enum_CursorType.NormalAble;
    public class CursorParams
    {
        public string m_sPath;
        public float m_fRatio;

        public CursorParams(string path, float ratio)
        {
            m_sPath = path;
            m_fRatio = ratio;
        }
    }

    /// <summary>
    /// Only types added in Init have entries; SetCursorType indexes this dictionary directly, so
    /// any other type throws there.
    /// </summary>
    Dictionary<enum_CursorType, CursorParams> m_mParams = new Dictionary<enum_CursorType, CursorParams>();
    #region parameter
    static string m_sPath;
    static float m_fRatio = 1f;
    /// <summary>
    /// Global size factor set by SetCursorRatio; it multiplies every type's own ratio and also
    /// scales the attached UI cursor.
    /// </summary>
    static float m_fWindowRatio = 1f;
    /// <summary>
    /// Holds the most recently loaded cursor handle; each new load, Hidden mode and RestoreCursor
    /// destroy it first and reset it to 0.
    /// </summary>
    public static nint m_handler = 0;
    static nint m_screenHandler = 0;
    const int MAX_WIDTH = 32;
    const int MAX_HEIGHT = 32;
    [DllImport("user32.dll")]
    static extern bool SetSystemCursor(nint hCursor, uint id);
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern nint SendMessage(nint hWnd, uint wMsg, nint wParam, nint lParam);
    [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    public static extern nint LoadImage(nint hinst, string lpszName, uint uType, int cxDesired, int cyDesired, uint fuLoad);
    [DllImport("user32.dll")]
    public static extern bool DestroyCursor([In] nint hCursor);
    [DllImport("user32.dll", SetLastError = true)]
    public static extern bool SystemParametersInfo(uint uiAction, uint uiParam, nint pvParam, uint fWinIni);
    const int IMAGE_CURSOR = 2;
    const int LR_LOADFROMFILE = 0x00000010;
    const int LR_DEFAULTSIZE = 0x00000040;
    const int WM_SETCURSOR = 32;
    const uint OCR_NORMAL = 32512;
    const string CURSOR_HANDLER = "CursorHandler";

    const int SPI_SETCURSORS = 87;
    #endregion

    #endregion

    #region initialize & uninitialize

    public bool m_bAttach => m_eCursorMode == CursorMode.Attach;
    public bool m_bHidden => m_eCursorMode != CursorMode.Hidden;


    void Load()
    {
        
    }




    /// <summary>
    /// Every path starts empty, so SetCursorType does nothing for a type until
    /// ChangeSpecificCursorPath gives it a path. The ratio scales the 32-pixel base size, for
    /// example 1.2 for Expand.
    /// </summary>
    [LuaExportWhiteList()]public void Init()
    {
        if (m_bInit)
            return;
        m_bInit = true;

        m_eCursorMode = CursorMode.Normal;
        m_mParams.Add(enum_CursorType.None, new CursorParams("", 1f));
        m_mParams.Add(enum_CursorType.NormalAble, new CursorParams("", 1f));
        m_mParams.Add(enum_CursorType.Attack, new CursorParams("", 1f));
        m_mParams.Add(enum_CursorType.Chat, new CursorParams("", 1.1f));
        m_mParams.Add(enum_CursorType.ChatFinal, new CursorParams("", 1.1f));
        m_mParams.Add(enum_CursorType.Door, new CursorParams("", 1.1f));
        m_mParams.Add(enum_CursorType.Expand, new CursorParams("", 1.2f));
        m_mParams.Add(enum_CursorType.View, new CursorParams("", 1f));
        m_mParams.Add(enum_CursorType.HandDown, new CursorParams("", 1.1f));
        m_mParams.Add(enum_CursorType.HandUp, new CursorParams("", 1.1f));
        m_mParams.Add(enum_CursorType.Expand_R, new CursorParams("", 1.2f));
    }

    #endregion

    /// <summary>
    /// Normal shows the cursor and force-reloads the current type. Hidden also destroys both
    /// handles before locking the cursor. Attach hides the cursor but leaves it free to move, so
    /// the UI copy can follow it.
    /// </summary>
    void ApplyCursorMode()
    {
        switch (m_eCursorMode)
        {
            case CursorMode.Normal:
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
                SetCursorType((int)m_eCursorType, true);
                break;
            case CursorMode.Hidden:
                if (m_handler != 0)
                {
                    DestroyCursor(m_handler);
                    m_handler = 0;
                }
                if (m_screenHandler != 0)
                {
                    DestroyCursor(m_screenHandler);
                    m_screenHandler = 0;
                }
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
                break;
            case CursorMode.Attach:
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.None;
                break;
        }
    }

    /// <summary>
    /// Only Normal mode watches the pointer. Other modes just spend the frames left in m_iHiddenCD
    /// re-applying the mode.
    /// </summary>
    [LuaExportWhiteList()]
    public void Update()
    {
        if (m_eCursorMode == CursorMode.Normal)
        {
            // The pointer counts as outside the game when input is UI-only, the app lacks focus or
            // is not playing, or the mouse lies outside the screen rectangle.
            if (MyInput.m_iInputMode == (int)MyInput.InputMode.UIOnly || !Application.isFocused || !Application.isPlaying || Input.mousePosition.x < 0 || Input.mousePosition.x > Screen.width || Input.mousePosition.y < 0 || Input.mousePosition.y > Screen.height)
            {
                if (!m_bInEditor)
                {
                    RestoreCursor();
                    m_bInEditor = true;
                }
            }
            else
            {
                // RestoreCursor reset the type to NormalAble, so on return this forced call loads
                // NormalAble, not the type chosen before leaving.
                if (m_bInEditor)
                {
                    m_bInEditor = false;
                    SetCursorType((int)m_eCursorType, true);
                }

                // With no mouse button held and the event system's raycast hitting something, this
                // fires the touch callback with empty arguments and drops back to NormalAble. The
                // drop is non-forced, so it is skipped while the attach cursor is on or the type
                // is already NormalAble.
                if (MyInput.m_iInputMode != (int)MyInput.InputMode.UIOnly && !Input.GetMouseButton(0) && !Input.GetMouseButton(1) && IsPointerOverGameObject())
                {
                    MyInput.m_okOnMouseTouch?.Invoke(Vector3.zero, null, false, Vector3.up); //强制刷新
                    SetCursorType((int)enum_CursorType.NormalAble, false);
                }
            }
        }
        else 
        {
            if (m_iHiddenCD > 0)
            {
                --m_iHiddenCD;
                ApplyCursorMode();
            }
        }
    }

    /// <summary>
    /// True only when an event system and its current input module exist and the module's
    /// raycastResult holds at least one entry.
    /// </summary>
    public static bool IsPointerOverGameObject()
    {
        return UnityEngine.EventSystems.EventSystem.current != null && UnityEngine.EventSystems.EventSystem.current.currentInputModule != null && UnityEngine.EventSystems.EventSystem.current.currentInputModule.raycastResult.Count > 0;
    }


    /// <summary>
    /// Takes an int so Lua can pass the enum value; it is cast back before any check.
    /// </summary>
    [LuaExportWhiteList()]
    public void SetCursorType(int typeInt,bool force = false)
    {
        enum_CursorType type = (enum_CursorType)(typeInt);
        if (!m_bInit || !Application.isFocused || !Application.isPlaying)
        {
            return;
        }

        // An empty path means no image is registered for the type, so the current cursor stays as
        // it is.
        if (m_eCursorMode != CursorMode.Normal || m_mParams[type].m_sPath == "")
        {
            return;
        }
        if (MyInput.m_iInputMode == (int)MyInput.InputMode.UIOnly)
        {
            return;
        }


        // Without force, the call is skipped while the attach cursor is on, for any type other
        // than NormalAble unless m_bSetAttach is set, and when the type is already current.
        if (!force)
        {
            if (m_bAttachCursor||(!m_bSetAttach && type != enum_CursorType.NormalAble) || m_eCursorType == type)
            {
                return;
            }
        }
        m_eCursorType = type;

        // None is recorded as the current type, but no image is loaded for it.
        if(m_eCursorType == enum_CursorType.None)
        {
            return;
        }

        Cursor.visible = true;
        m_sPath = m_mParams[m_eCursorType].m_sPath;
        m_fRatio = m_mParams[m_eCursorType].m_fRatio;

        string fullPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(Application.streamingAssetsPath, CURSOR_HANDLER, m_sPath));

        if (Launcher.m_hUnityWindow != 0)
        {
            if (m_handler != 0)
            {
                DestroyCursor(m_handler);
                m_handler = 0;
            }

            // The requested size is the window ratio times the type ratio times 32, truncated. For
            // example 1.5 × 1.2 × 32 = 57.6 gives 57 pixels per side.
            m_handler = LoadImage(0, fullPath, IMAGE_CURSOR, (int)(m_fWindowRatio * m_fRatio * MAX_WIDTH), (int)(m_fWindowRatio * m_fRatio * MAX_HEIGHT), LR_LOADFROMFILE | LR_DEFAULTSIZE);
            if (m_handler == 0)
            {
                int error = Marshal.GetLastWin32Error();
                // SPI_SETCURSORS makes Windows reload its system cursor set when the file cannot
                // be loaded.
                SystemParametersInfo(SPI_SETCURSORS, 0, 0, 0);//系统没找到鼠标就用默认
                return;
            }

            int windowFlag = 0x02000001;
            // The new handle stays in m_handler, and WM_SETCURSOR is then sent to the Unity window
            // with that window as wParam.
            SendMessage(Launcher.m_hUnityWindow, WM_SETCURSOR, Launcher.m_hUnityWindow, windowFlag);//修改cursor的类型
        }


    }

    /// <summary>
    /// The ratio is static and shared, and the forced reload applies it to the current type at
    /// once.
    /// </summary>
    [LuaExportWhiteList()]
    public void SetCursorRatio(float ratio)
    {
        m_fWindowRatio = ratio;
        SetCursorType((int)m_eCursorType,true);
    }

    /// <summary>
    /// The UI node's scale follows m_fWindowRatio. Its texture is set up before the mode switches
    /// to Attach, and the stored flag then blocks non-forced SetCursorType calls.
    /// </summary>
    [LuaExportWhiteList()]
    public void AttachCursor(bool show)
    {
        HappyEngine.Base.SingletonMonoBehaviour<UI_CursorAttach>.Instance.m_kAttachCursorNodeTrans.gameObject.SetActive(show);
        HappyEngine.Base.SingletonMonoBehaviour<UI_CursorAttach>.Instance.m_kAttachCursorNodeTrans.localScale = Vector3.one * m_fWindowRatio;
        if (show)
        {
            HappyEngine.Base.SingletonMonoBehaviour<UI_CursorAttach>.Instance.SetupCursorTexture();
            m_eCursorMode = CursorMode.Attach;
        }
        else
        {
            m_eCursorMode = CursorMode.Normal;
        }
        m_bAttachCursor = show;

        ApplyCursorMode();
    }

    /// <summary>
    /// Reloads the system cursor set, forgets the chosen type and destroys both handles, so the
    /// next SetCursorType has to load a fresh image.
    /// </summary>
    public void RestoreCursor()
    {
        SystemParametersInfo(SPI_SETCURSORS, 0, 0, 0);//系统没找到鼠标就用默认

        m_eCursorType = enum_CursorType.NormalAble;
        Cursor.visible = true;

        if (m_handler != 0)
        {
            DestroyCursor(m_handler);
            m_handler = 0;
        }
        if (m_screenHandler != 0)
        {
            DestroyCursor(m_screenHandler);
            m_screenHandler = 0;
        }
    }


    /// <summary>
    /// Unlike SetCursorMode, this also starts the Hidden countdown, so Update re-applies the lock
    /// for m_iHiddenCDFrame more frames.
    /// </summary>
    public void CalculateCursor()
    {
        ApplyCursorMode();
        if (m_eCursorMode == CursorMode.Hidden)
        {
            m_iHiddenCD = m_iHiddenCDFrame;
        }
    }

    /// <summary>
    /// true selects Normal and false selects Hidden. The countdown is not started here.
    /// </summary>
    [LuaExportWhiteList()]
    public void SetCursorMode(bool mode)
    {
        m_eCursorMode = mode ? CursorMode.Normal : CursorMode.Hidden;
        ApplyCursorMode();
    }
    /// <summary>
    /// Paths change only for registered types. If the changed type is the current one, it is
    /// reloaded at once with force.
    /// </summary>
    [LuaExportWhiteList()]
    public void ChangeSpecificCursorPath(int iind,string sPath)
    {
        enum_CursorType eType = (enum_CursorType)iind;
        if (m_mParams.ContainsKey(eType))
        {
            m_mParams[eType].m_sPath = sPath;
        }
        if (eType == m_eCursorType)
        {
            SetCursorType((int)m_eCursorType, true);
        }
    }
}
