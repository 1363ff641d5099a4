/*
 * Writes a model's placement and display settings into a Lua table file, under a key obtained from
 * UIModelRenderManager. TryWriteConfig resolves the key and the target path, and
 * UpsertIntoExistingConfig rebuilds the whole file text. The rebuild copies every existing entry
 * except the one with the same key, then appends a fresh entry from the model transform, the
 * serialized fields and the manager's model camera, and closes the table. FindChildByName locates
 * the shadow child, and FormatVec3 formats every vector. At Start the component passes itself and
 * its transform to the manager.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using HappyEngine.Base;
using UnityEngine;
using XLua;


[XLua.LuaCallCSharp(GenFlag.No)]
[DisallowMultipleComponent]
public class TransformLuaExporter : MonoBehaviour
{
    [Header("Lua 输出设置")]
    [SerializeField]
    private string outputDirectory = "Assets/Script/LuaScript/Config/Define";
    [SerializeField]
    private string fileName = "Lua_ModelTransformDefine.lua";

    [SerializeField]
    private bool includeInactive = true;

    [SerializeField]
    public ExportRangeType exportRangeType = ExportRangeType.DefaultModelConfig;

    /// <summary>
    /// Members reach GetTransformKey as their int position, so reordering or inserting members
    /// changes the number sent and the meaning of values already serialized in scenes.
    /// </summary>
    public enum ExportRangeType
    {
        AllModelsInScene,
        CurrentModelAndAllMounts,
        SingleModelAndMount,
        WardRobeType,
        WardRobeRealID,
        DefaultModelConfig,
    }

    /// <summary>
    /// Written only when false, as isAbsoluteCameraControl = false; true leaves the field out of
    /// the entry.
    /// </summary>
    [SerializeField]
    public bool isAbsoluteCameraControl = true;

    /// <summary>
    /// Gates every camera field, which is written only when the manager's model camera also exists.
    /// </summary>
    [SerializeField]
    public bool includeCameraOffset;

    /// <summary>
    /// The near and far limits are written only when greater than zero, and so is cameraLerpTime.
    /// </summary>
    [SerializeField]
    public float maxOffsetNearDistance;

    [SerializeField]
    public float maxOffsetFarDistance;

    [SerializeField]
    public int planId;

    [SerializeField]
    public float cameraLerpTime;

    /// <summary>
    /// Written as x1, y1, x2, y2 from x, y, z, w, each with up to five decimals. cameraLerpBezier
    /// is written only with a positive cameraLerpTime, and rotationLerpBezier only with a positive
    /// updateTime.
    /// </summary>
    [SerializeField]
    public Vector4 cameraLerpBezier = new Vector4(0.25f, 0.1f, 0.25f, 1f);

    [SerializeField]
    public Vector4 rotationLerpBezier = new Vector4(0.25f, 0.1f, 0.25f, 1f);

    [SerializeField]
    public string bindBoneName;

    [SerializeField]
    public bool isControlOutlineSize;

    [SerializeField]
    public float outlineSize = 2.0f;

    /// <summary>
    /// Zero or less omits both updateTime and rotationLerpBezier from the entry.
    /// </summary>
    [Header("ModelNode 旋转平滑(可选)")]
    [SerializeField]
    public float updateTime;

    [SerializeField]
    public bool isShowFloorMirror;

    [SerializeField]
    public string showSceneName = string.Empty;

    [SerializeField]
    public bool isShowShadow;

    /// <summary>
    /// A set exportNode supplies both the name and the position. exportNodeName and
    /// exportNodeLocalPosition are used only when it is null and the name is non-empty.
    /// </summary>
    [Header("额外节点导出(拖拽设置)")]
    [SerializeField]
    public Transform exportNode;
    [SerializeField]
    private string exportNodeName = string.Empty;
    [SerializeField]
    private Vector3 exportNodeLocalPosition = Vector3.zero;

    /// <summary>
    /// Omitted from the entry when empty.
    /// </summary>
    [SerializeField]
    public string tipsText = string.Empty;

    private void Start()
    {
        SingletonMonoBehaviour<UIModelRenderManager>.Instance.DeserializationTransformLuaExporter(this.transform, this);
    }


    /// <summary>
    /// Returns true after the file is written. On false, failureReason holds the message, and
    /// savedPath stays empty unless the failure happened after the path was built.
    /// </summary>
    public bool TryWriteConfig(
        out string savedPath,
        out string key,
        out string failureReason)
    {
        savedPath = string.Empty;
        key = string.Empty;
        failureReason = string.Empty;

        // The key depends on this transform, the export range as an int and planId. A null or
        // empty key means nothing matched, and no file is touched.
        key = SingletonMonoBehaviour<UIModelRenderManager>.Instance.GetTransformKey(
            this.transform,
            (int)this.exportRangeType,
            this.planId);

        if (string.IsNullOrEmpty(key))
        {
            failureReason = "导出失败: 1、请保证这是模型绑定的节点 \n 2、保证选择的输出类型正确 \n 3、保证确定有绑定的外观ID";
            return false;
        }

        // Application.dataPath is the Assets folder, so its parent is the project root. A relative
        // outputDirectory, like the default, resolves under that root; a rooted one is used as is.
        string projectRoot = Directory.GetParent(Application.dataPath).FullName;
        string targetDirectory =
            Path.IsPathRooted(this.outputDirectory)
                ? this.outputDirectory
                : Path.Combine(projectRoot, this.outputDirectory);

        try
        {
            // CreateDirectory is harmless when the folder exists. The text is fully built in
            // memory before the single write, so an error while building leaves the old file
            // unchanged.
            Directory.CreateDirectory(targetDirectory);
            savedPath = Path.Combine(targetDirectory, this.fileName);
            string luaContent = UpsertIntoExistingConfig(key, this.transform, savedPath);
            // UTF8Encoding(false) writes the file without a byte order mark.
            File.WriteAllText(savedPath, luaContent, new UTF8Encoding(false));
            return true;
        }
        catch (IOException ex)
        {
            // IO errors get their own prefix, and every other exception falls through to the
            // general handler below.
            failureReason = $"IO 写入失败: {ex.Message}";
            return false;
        }
        catch (Exception ex)
        {
            failureReason = $"保存失败: {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Searches the whole hierarchy, including inactive objects and root itself. Returns the first
    /// transform whose name matches targetName ignoring case, with or without a trailing (clone);
    /// returns null for a null root or no match.
    /// </summary>
    private Transform FindChildByName(Transform root, string targetName)
    {
        if (root == null)
        {
            return null;
        }

        var transforms = root.GetComponentsInChildren<Transform>(true);
        foreach (var child in transforms)
        {
            if (child == null)
            {
                continue;
            }

            if (child.name.ToLower() == targetName.ToLower() ||
                child.name.ToLower() == targetName.ToLower() + "(clone)")
            {
                return child;
            }
        }

        return null;
    }

    /// <summary>
    /// Expects one return table whose last line is its closing brace, with each entry starting on a
    /// line holding ["key"] and ending on a line starting with },. The new entry always goes last,
    /// so re-exporting a key moves it to the end of the table.
    /// </summary>
    private string UpsertIntoExistingConfig(string firstKey, Transform currentModel, string configPath)
    {
        CultureInfo invariant = CultureInfo.InvariantCulture;

        var newToken = new StringBuilder();

        // A missing file is read as an empty table, so the first save writes its entry too.
        var lines = File.Exists(configPath) ? File.ReadAllLines(configPath) : new[] { "return {", "}" };
        // True while copying is suspended inside the old entry whose key equals firstKey.
        bool skipSection = false;

        // ========= 解析 + 覆盖 =========
        for (int i = 0; i < lines.Length - 1; i++)
        {
            // The loop stops before the last line, treated as the table's closing brace, which is
            // written again after the new entry. With no file, only return { is copied, then the
            // entry and } follow.
            string line = lines[i];
            string trimmed = line.Trim();

            // 开始匹配
            if (trimmed.Contains("[\"") && trimmed.Contains("\"]"))
            {
                // The key is the text between the first two double quotes, so ["abc"] = { gives
                // abc. Any other key turns skipping off again.
                string currentKey = trimmed.Split('"')[1];
                skipSection = currentKey == firstKey;
            }
            // 结束匹配
            else if (skipSection && trimmed.StartsWith("},"))
            {
                // The old entry's closing line is dropped as well, leaving no stray },. Nested
                // tables such as the bezier fields close on their own field line, so they never
                // match.
                skipSection = false;
                continue;
            }

            if (!skipSection)
            {
                newToken.AppendLine(line);
            }
        }

        // ========= 追加最新配置 =========
        newToken.Append("    [\"").Append(firstKey).Append("\"] = {").AppendLine();

        // --- 输出字段 ---

        if (!string.IsNullOrEmpty(this.tipsText))
        {
            newToken.Append("        tipsText = ")
                       .Append("\"").Append(this.tipsText).Append("\"").AppendLine(",");
        }

        if (this.isShowShadow)
        {
            newToken.Append("        isShowShadow = true,").AppendLine();

            // Shadow transform fields are written only when a child named shadowplane exists,
            // while isShowShadow = true is written either way.
            var shadow = this.FindChildByName(currentModel, "shadowplane");
            if (shadow != null)
            {
                newToken.Append("        shadowLocalPosition = ")
                           .Append(FormatVec3(shadow.localPosition, invariant)).AppendLine(",");

                newToken.Append("        shadowLocalRotation = ")
                           .Append(FormatVec3(shadow.localEulerAngles, invariant)).AppendLine(",");

                newToken.Append("        shadowLocalScale = ")
                           .Append(FormatVec3(shadow.localScale, invariant)).AppendLine(",");
            }
        }

        // offsetPosition is a world-space difference from the position the manager reports for the
        // model in its container. A model at (1, 2, 0) with a base of (1, 0, 0) gives { x = 0, y =
        // 2, z = 0 }.
        Vector3 baseRootPosition = SingletonMonoBehaviour<UIModelRenderManager>.Instance.GetModelPositionInContainer(currentModel);

        Vector3 relativePosition = currentModel.position - baseRootPosition;
        newToken.Append("        offsetPosition = ")
                   .Append(FormatVec3(relativePosition, invariant)).AppendLine(",");

        // Rotation and scale are local to the model's parent, unlike offsetPosition.
        newToken.Append("        rotation = ")
                   .Append(FormatVec3(currentModel.localEulerAngles, invariant)).AppendLine(",");

        newToken.Append("        scale = ")
                   .Append(FormatVec3(currentModel.localScale, invariant)).AppendLine(",");

        if (this.updateTime > 0f)
        {
            newToken.Append("        updateTime = ")
                       .Append(this.updateTime.ToString("0.#####", invariant)).AppendLine(",");

            newToken.Append("        rotationLerpBezier = { x1 = ")
                       .Append(this.rotationLerpBezier.x.ToString("0.#####", invariant)).Append(", y1 = ")
                       .Append(this.rotationLerpBezier.y.ToString("0.#####", invariant)).Append(", x2 = ")
                       .Append(this.rotationLerpBezier.z.ToString("0.#####", invariant)).Append(", y2 = ")
                       .Append(this.rotationLerpBezier.w.ToString("0.#####", invariant)).Append(" },").AppendLine();
        }

        // --- ExtraNode ---
        if (this.exportNode != null || !string.IsNullOrEmpty(this.exportNodeName))
        {
            // The name is lowercased and cut at (clone) before .prefab is added, so Wing(Clone)
            // becomes wing.prefab.
            string nodeName = (this.exportNode != null) ? this.exportNode.name : this.exportNodeName;
            nodeName = nodeName.ToLower();
            int cloneIndex = nodeName.IndexOf("(clone)");
            if (cloneIndex >= 0) nodeName = nodeName.Substring(0, cloneIndex);
            nodeName += ".prefab";

            // A dragged node's world position is turned into the local space of the model's
            // parent, so currentModel must have a parent then. The manual position is written
            // unchanged.
            Vector3 nodePos = (this.exportNode != null)
                ? currentModel.parent.InverseTransformPoint(this.exportNode.position)
                : this.exportNodeLocalPosition;

            newToken.Append("        exportNodeName = ")
                       .Append("\"").Append(nodeName).Append("\"").AppendLine(",");

            newToken.Append("        exportNodeLocalPosition = ")
                       .Append(FormatVec3(nodePos, invariant)).AppendLine(",");
        }
        
        // The first RD_Visible_Animator found under the model, if any, decides this flag. It is
        // written only when that animator's 2D simulation is off.
        RD_Visible_Animator anim = currentModel.GetComponentInChildren<RD_Visible_Animator>();
        if (anim != null && !anim.curEnable2DSimulation)
        {
            newToken.AppendLine("        not2DSimulation = true,");
        }

        // --- CameraOffset ---
        if (this.includeCameraOffset)
        {
            // Camera position and rotation are read from the model camera at export time, local to
            // the camera's parent.
            Camera cam = SingletonMonoBehaviour<UIModelRenderManager>.Instance.m_kModelCamera;
            if (cam != null)
            {
                newToken.Append("        cameraOffset = ")
                           .Append(FormatVec3(cam.transform.localPosition, invariant)).AppendLine(",");

                Vector3 camAng = cam.transform.localEulerAngles;
                newToken.Append("        cameraRotation = ")
                           .Append(FormatVec3(camAng, invariant)).AppendLine(",");

                if (this.maxOffsetNearDistance > 0f)
                {
                    newToken.Append("        maxOffsetNearDistance = ")
                               .Append(this.maxOffsetNearDistance).AppendLine(",");
                }

                if (this.maxOffsetFarDistance > 0f)
                {
                    newToken.Append("        maxOffsetFarDistance = ")
                               .Append(this.maxOffsetFarDistance).AppendLine(",");
                }

                if (this.cameraLerpTime > 0f)
                {
                    newToken.Append("        cameraLerpTime = ")
                               .Append(this.cameraLerpTime).AppendLine(",");

                    newToken.Append("        cameraLerpBezier = { x1 = ")
                               .Append(this.cameraLerpBezier.x.ToString("0.#####", invariant)).Append(", y1 = ")
                               .Append(this.cameraLerpBezier.y.ToString("0.#####", invariant)).Append(", x2 = ")
                               .Append(this.cameraLerpBezier.z.ToString("0.#####", invariant)).Append(", y2 = ")
                               .Append(this.cameraLerpBezier.w.ToString("0.#####", invariant)).Append(" },").AppendLine();
                }

                // cameraFOV is written whenever the camera exists, whatever cameraLerpTime is.
                newToken.Append("        cameraFOV = ")
                           .Append(cam.fieldOfView).AppendLine(",");
            }
        }

        if (!string.IsNullOrEmpty(this.bindBoneName))
        {
            newToken.Append("        bindBoneName = ")
                       .Append("\"").Append(this.bindBoneName).Append("\"").AppendLine(",");
        }

        if (this.isShowFloorMirror)
        {
            newToken.Append("        isShowFloorMirror = true,").AppendLine();
        }

        if (this.isControlOutlineSize)
        {
            newToken.Append("        outlineSize = ")
                       .Append(this.outlineSize).AppendLine(",");
        }


        if (!this.isAbsoluteCameraControl)
        {
            newToken.Append("        isAbsoluteCameraControl = false,").AppendLine();
        }

        // Closes the new entry and then the table itself, replacing the last line skipped in the
        // copy loop.
        newToken.Append("  },").AppendLine();
        newToken.Append("}").AppendLine();

        return newToken.ToString();
    }

    /// <summary>
    /// Formats up to five decimals, drops trailing zeros and uses a dot from the invariant culture.
    /// For example, (1.5, 0, -2.25) gives { x = 1.5, y = 0, z = -2.25 }.
    /// </summary>
    private static string FormatVec3(Vector3 v, CultureInfo ci)
    {
        string x = v.x.ToString("0.#####", ci);
        string y = v.y.ToString("0.#####", ci);
        string z = v.z.ToString("0.#####", ci);
        return "{ x = " + x + ", y = " + y + ", z = " + z + " }";
    }
}
