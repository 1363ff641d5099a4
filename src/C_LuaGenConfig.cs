/*
 * Static tables of type names and one name-shortening helper, all kept as plain strings with no
 * check that the named types exist. m_listLuaBaseType and m_listComponentType are lists of names,
 * m_mapType maps short aliases to type names, and GetChangedName strips the namespace from a fixed
 * set of Unity types. The xLua BlackList attribute keeps the marked members out of generated Lua
 * bindings; m_mapType carries no such mark.
 */
using System.Collections.Generic;

public class C_LuaGenConfig
{
    [XLua.BlackList]
    public static List<string> m_listLuaBaseType = new List<string>()
    {
        "number",
        "string",
    };

    [XLua.BlackList]
    public static List<string> m_listComponentType = new List<string>()
    {
        "LA_LuaComponent",
        "UnityEngine.Transform",
        "UnityEngine.Rigidbody",
        "UnityEngine.RectTransform",
        "UnityEngine.Camera",
        "UnityEngine.Canvas",
        "UnityEngine.CanvasGroup",
        "UnityEngine.UI.Text",
        "TMPro.TextMeshProUGUI",
        "TMPro.TMP_InputField",
        "UnityEngine.UI.Button",
        "UnityEngine.UI.ButtonEx",
        "UnityEngine.UI.Image",
        "UnityEngine.UI.RawImage",
        "UnityEngine.AI.NavMeshAgent",
        "UI_Comm_Drag",
        "UI_Comm_ImageSwitchComponent",
        "UI_Tab",
        "UI_TabGroup",
        "PF_VectorFieldGrid",
        "PF_VectorFieldDebug",
        "PF_Movement_VectorField",
        "PF_Flock",
        "PF_FlockAgent",
        "ETCJoystick",
        "MyJoyStick",
        "CP_NpcTag",
        "VD_VideoPlayer",
        "UnityEngine.AI.NavMeshObstacle",
        "LoopGridLayoutGroup",
        "LoopListLayoutGroup",
        "UIRedDot",
        "UISliderWithToggle",
        "UICommonDropdown",
        "UIDraggable",
        "UIEventScrollWheel",
        "CP_ObjectCollider",
        "SpineAniamtionPlayer",
        "GuideMaskRaycastFilter",
    };


    /// <summary>
    /// Keys are aliases and values are type names. Several aliases, such as UIRedDot and
    /// UISliderWithToggle, map to Transform. A duplicate key in this initializer would throw when
    /// the class is first used.
    /// </summary>
    public static Dictionary<string,string> m_mapType = new Dictionary<string, string>()
    {
        {"UIText", "UnityEngine.UI.Text" },
        {"TMPText", "TMPro.TextMeshProUGUI" },
        {"UIImage", "UnityEngine.UI.Image" },
        {"UIRawImage", "UnityEngine.UI.RawImage" },
        {"UIButton", "UnityEngine.UI.Button" },
        {"UIButtonEx", "UnityEngine.UI.ButtonEx" },
        {"UISlider", "UnityEngine.UI.Slider" },
        {"UIToggle", "UnityEngine.UI.Toggle" },
        {"UIToggleGroup", "UnityEngine.UI.ToggleGroup" },
        {"UIInputFiled", "UnityEngine.UI.InputField" },
        {"UIHorizontalScrollSnap", "UnityEngine.UI.Extensions.HorizontalScrollSnap" },
        {"UIVerticalScrollSnap", "UnityEngine.UI.Extensions.VerticalScrollSnap" },
        {"UIDraggable", "Draggable" },
        {"TMPInputField","TMPro.TMP_InputField"},
        {"UIEventClick", "ClickEvent" },
        {"UIText_KVItem", "Transform" },
        {"UIIconAndText_Item", "Transform" },
        {"LoopGridLayoutGroup", "LoopGridLayoutGroup" },
        {"LoopListLayoutGroup", "LoopListLayoutGroup" },
        {"UIRedDot", "Transform" },
        {"UISliderWithToggle", "Transform" },
        {"UICommonDropdown", "TMPro.TMP_Dropdown" },
        {"UIEventScrollWheel", "ScrollWheelEvent" },
    };

    [XLua.BlackList]
    public static string GetChangedName(string name)
    {
        // Only the exact strings listed are shortened. For example, "UnityEngine.AI.NavMeshAgent"
        // becomes "NavMeshAgent", while "UnityEngine.UI.Text" is not listed and comes back
        // unchanged.
        switch (name)
        {
            case "UnityEngine.GameObject":
                return "GameObject";
            case "UnityEngine.Transform":
                return "Transform";
            case "UnityEngine.Rigidbody":
                return "Rigidbody";
            case "UnityEngine.RectTransform":
                return "RectTransform";
            case "UnityEngine.Camera":
                return "Camera";
            case "UnityEngine.Canvas":
                return "Canvas";
            case "UnityEngine.CanvasGroup":
                return "CanvasGroup";
            case "UnityEngine.ParticleSystem":
                return "ParticleSystem";
            case "UnityEngine.Animation":
                return "Animation";
            case "UnityEngine.SpriteRenderer":
                return "SpriteRenderer";
            case "UnityEngine.TextMesh":
                return "TextMesh";
            case "UnityEngine.Renderer":
                return "Renderer";
            case "UnityEngine.Material":
                return "Material";
            case "UnityEngine.AI.NavMeshAgent":
                return "NavMeshAgent";
            case "UnityEngine.AI.NavMeshObstacle":
                return "NavMeshObstacle";

            // Any other name, null included, is returned as given.
            default:
                return name;
        }
    }
}
