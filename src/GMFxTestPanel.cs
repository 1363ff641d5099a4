/*
 * Shows an IMGUI window for GM use in which a tester types an effect name, picks a quality and
 * plays the effect at the local player. ShowPanel creates one persistent host object on first use;
 * after that, show and hide calls only flip a visibility flag. While the panel is visible, every
 * OnGUI pass forces the battle UI on. HidePanel turns the battle UI off again and deactivates the
 * effect that is playing. Only one effect, held in mCurPlayFxRes, is tracked at a time.
 */
using HappyEngine.Base;
using UnityEngine;
using UnityEngine.UI;

[LuaWhiteList]
public class GMFxTestPanel : MonoBehaviour
{
    // ===== 单例 =====
    private static GMFxTestPanel sInstance;

    private bool _mIsVisible;

    // ===== 公共状态 =====
    public static RD_Gfx mCurPlayFxRes;

    /// <summary>
    /// The order matters: the toolbar index is cast straight to this enum, and PlayFx passes the
    /// value plus one.
    /// </summary>
    public enum FxQuality
    {
        Low,
        Medium,
        High
    }

    private string _mFxName = "";
    private FxQuality _mFxQuality = FxQuality.High;

    private Rect mWindowRect = new Rect(10, 100, 450, 380);

    // ====== Style ======
    public GUIStyle m_TitleStyle;
    public GUIStyle m_LabelStyle;
    public GUIStyle m_ButtonStyle;
    public GUIStyle m_TextFieldStyle;

    // ===== 显示 / 隐藏入口 =====
    [LuaExportWhiteList]
    public static void ShowPanel()
    {
        if (sInstance == null)
        {
            var go = new GameObject("GMFxTestPanel");
            DontDestroyOnLoad(go);
            sInstance = go.AddComponent<GMFxTestPanel>();
        }

        sInstance._mIsVisible = true;
    }
    [LuaExportWhiteList]
    public static void HidePanel()
    {
        if (sInstance != null)
        {
            sInstance._mIsVisible = false;
            if (mCurPlayFxRes != null)
            {
                mCurPlayFxRes.Deactive();
                mCurPlayFxRes = null;
            }
        }
        
        //取消强制开启战斗UI
        HappyEngine.Base.SingletonMonoBehaviour<LC_WorldManager>.Instance.ForceShowBattleUI(false);
    }

    // ===== GUI =====
    private void OnGUI()
    {
        if (!_mIsVisible)
            return;

        // GUI.skin can only be read inside OnGUI, so the styles are built lazily here on the first
        // visible pass.
        InitGUIStyleIfNeeded();
        
        //强制开启战斗UI，比如施法距离范围显示
        HappyEngine.Base.SingletonMonoBehaviour<LC_WorldManager>.Instance.ForceShowBattleUI(true);

        // Using the instance ID as the window ID keeps it apart from other windows. The returned
        // rect carries drag moves over to the next pass.
        mWindowRect = GUI.Window(
            GetInstanceID(),
            mWindowRect,
            DrawWindow,
            "\nFX Quick Test",
            m_TitleStyle
        );
        
        
    }

    private void InitGUIStyleIfNeeded()
    {
        // m_TitleStyle stands for all four styles, because they are built together.
        if (m_TitleStyle != null)
            return;

        // 标题
        m_TitleStyle = new GUIStyle(GUI.skin.window)
        {
            fontSize = 20,
            alignment = TextAnchor.UpperCenter,
            fontStyle = FontStyle.Bold
        };

        // Label & Slider 文本
        m_LabelStyle = new GUIStyle(GUI.skin.label)
        {
            fontSize = 22,
            fontStyle = FontStyle.Bold
        };

        // 按钮
        m_ButtonStyle = new GUIStyle(GUI.skin.button)
        {
            fontSize = 22,
            fontStyle = FontStyle.Bold
        };

        // 输入框
        m_TextFieldStyle = new GUIStyle(GUI.skin.textField)
        {
            fontSize = 18,
            fontStyle = FontStyle.Bold
        };
    }


    private void DrawWindow(int id)
    {
        GUILayout.BeginVertical();
        
        GUILayout.Space(30);
        // —— 特效名 ——
        GUILayout.Label("特效名称", m_LabelStyle, GUILayout.Height(30));
        _mFxName = GUILayout.TextField(_mFxName, m_TextFieldStyle);

        GUILayout.Space(10);

        // —— 特效质量 ——
        GUILayout.Label("特效质量", m_LabelStyle, GUILayout.Height(30));
        
        // The labels are in enum order, so button 0 is Low and button 2 is High.
        _mFxQuality = (FxQuality)GUILayout.Toolbar(
            (int)_mFxQuality,
            new[] { "Low", "Mid", "High" },
            m_ButtonStyle,
            GUILayout.Height(40)
        );

        GUILayout.Space(30);

        // —— 播放按钮 ——
        if (GUILayout.Button("▶ 播放特效", m_ButtonStyle, GUILayout.Height(50)))
        {
            PlayFx(_mFxName, _mFxQuality);
        }
        GUILayout.Space(20);
        // —— 关闭按钮 ——
        if (GUILayout.Button("关闭", m_ButtonStyle, GUILayout.Height(50)))
        {
            // Hiding keeps this object alive, so ShowPanel reuses it.
            HidePanel();
        }
        GUILayout.EndVertical();
        // Called last, so the controls above handle their clicks before the window takes the drag.
        GUI.DragWindow();
    }

    // ===== 特效播放 =====
    private static void PlayFx(string fxName, FxQuality quality)
    {
        if (string.IsNullOrEmpty(fxName))
        {
            Debug.LogWarning("[FxQuickTest] 特效名为空");
            return;
        }

        Debug.Log($"[FxQuickTest] Play FX: {fxName}, Quality: {quality}");

        if (mCurPlayFxRes != null)
        {
            mCurPlayFxRes.Deactive();
            mCurPlayFxRes = null;
        }
        
        //特效相关
        fxName = fxName.ToLower();
        // The name is lowercased and gets .prefab only if that text is missing, so "Fx_Hit"
        // becomes "fx_hit.prefab".
        if (fxName.Contains(".prefab") == false)
        {
            fxName = fxName + ".prefab";
        }
        // Quality is sent as 1 to 3 (Low 1, Medium 2, High 3). A null result leaves nothing
        // tracked. Otherwise the effect is placed at the local player's position and rotation
        // before it is activated and stored.
        RD_Utils.AllocGfx(fxName.ToLower(), (fx, dw) =>
        {
            if (fx == null)
            {
                return;
            }
            
            var localCharTrans = RD_Utils.GetLocalPlayerTrans();
            fx.gameObject.transform.SetPositionAndRotation(localCharTrans.position,localCharTrans.rotation);
            fx.Active(false);
            mCurPlayFxRes = fx;
        }, (int)quality + 1);
    }
}
