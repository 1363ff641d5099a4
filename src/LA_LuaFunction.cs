/*
 * Static helpers that Lua calls to place things in screen space, set transforms and texts, and
 * start the game, each taking separate floats instead of Vector3 values. Screen points come from
 * the main camera held by LC_WorldManager.
 */
using HappyEngine.Base;
using UnityEngine;
using XLua;

//添加工具类来处理XLua不支持默认参数
[LuaCallCSharp]
public class LA_LuaFunction
{
    /// <summary>
    /// Computed once, when the class is first used, from the screen size at that moment. Unary
    /// minus applies before the integer division, so a 1921-pixel width gives -1921 / 2 = -960; the
    /// 60 shifts the point up, while tempOffset2 shifts it 36 down.
    /// </summary>
    private static Vector3 tempOffset = new Vector3(-Screen.width / 2, -Screen.height / 2 + 60f, 0f);
    private static Vector3 tempOffset2 = new Vector3(-Screen.width / 2, -Screen.height / 2 - 36f, 0f);

    /// <summary>
    /// Moves a UI element to the screen point of a world position plus tempOffset; z is the camera
    /// depth from WorldToScreenPoint.
    /// </summary>
    public static void ChangUIPosFormWorld(RectTransform selfTransform, float x, float y, float z)
    {
        if (selfTransform == null)
        {
            return;
        }

        var tPosition = SingletonMonoBehaviour<LC_WorldManager>.Instance.m_kMainCamera.WorldToScreenPoint(new Vector3(x,
            y, z)) + tempOffset;
        selfTransform.position = tPosition;
    }

    /// <summary>
    /// Results come back through out parameters, which XLua returns to Lua as extra return values.
    /// </summary>
    public static void GetScreenPosFormWorld(float x, float y, float z, out float outX, out float outY, out float outZ)
    {
        var v = SingletonMonoBehaviour<LC_WorldManager>.Instance.m_kMainCamera.WorldToScreenPoint(new Vector3(x, y, z)) +
                tempOffset2;
        outX = v.x;
        outY = v.y;
        outZ = v.z;
    }

    /// <summary>
    /// Adds the caller's offset instead of a fixed one.
    /// </summary>
    public static void GetScreenPosFormWorldOffSet(float x, float y, float z, float offX, float offY, float offZ,
        out float outX, out float outY, out float outZ)
    {
        var tTemp = SingletonMonoBehaviour<LC_WorldManager>.Instance.m_kMainCamera.WorldToScreenPoint(new Vector3(x, y,
            z));
        outX = tTemp.x + offX;
        outY = tTemp.y + offY;
        outZ = tTemp.z + offZ;
    }

    public static void SetEulerAngles(Component targetComponet, float x, float y, float z)
    {
        // Unity's bool conversion also treats destroyed objects as missing, so these setters do
        // nothing for them.
        if (!targetComponet)
            return;

        targetComponet.transform.eulerAngles = new Vector3(x, y, z);
    }

    public static void SetLocalEulerAngles(Component targetComponet, float x, float y, float z)
    {
        if (!targetComponet)
            return;

        targetComponet.transform.localEulerAngles = new Vector3(x, y, z);
    }

    public static void SetLocalEulerAngles_GameObject(GameObject targetComponet, float x, float y, float z)
    {
        if (!targetComponet)
            return;

        targetComponet.transform.localEulerAngles = new Vector3(x, y, z);
    }

    public static void SetPosition(Component targetComponet, float x, float y, float z)
    {
        if (!targetComponet)
            return;

        targetComponet.transform.position = new Vector3(x, y, z);
    }

    public static void SetLocalPosition(Component targetComponet, float x, float y, float z)
    {
        if (!targetComponet)
            return;

        targetComponet.transform.localPosition = new Vector3(x, y, z);
    }

    public static void SetLocalPosition_GameObject(GameObject targetComponet, float x, float y, float z)
    {
        if (!targetComponet)
            return;

        targetComponet.transform.localPosition = new Vector3(x, y, z);
    }

    public static void SetText(UnityEngine.UI.Text pTextComp, string tText)
    {
        if (!pTextComp)
        {
            return;
        }

        pTextComp.text = tText;
    }

    public static void SetTextMeshProUGUI(TMPro.TextMeshProUGUI pTextMeshProUGUI, string tText)
    {
        if (!pTextMeshProUGUI)
        {
            return;
        }

        pTextMeshProUGUI.text = tText;
    }

    public static void StartGame()
    {
        // Dispatches a reusable argument obtained from GlobalEventManager through the global event
        // dispatcher.
        GlobalEventManager.DispatchEvent(GlobalEventManager.GetReuseArg(7));
    }
}
