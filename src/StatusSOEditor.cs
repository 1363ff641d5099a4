/*
 * Editor-side asset data that describes gameplay statuses, each with abilities and button IDs,
 * plus two exporters that turn the whole list into text. ExportExcel writes a Lua module keyed by
 * ConfigID whose entries fall back to a shared default table through metatables.
 * JsonNetworkRestrictedKeys groups button IDs by BigID into a JSON object. Both return the text
 * and write no files.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

[System.Serializable]
public class AbilityData
{
    public bool m_bCanPitch;
    public bool m_bHideOcclusionNPC;
    public float m_fDetectDistanceOffset;
    /// <summary>
    /// Holds a layer name, not a mask; ExportExcel converts it with LayerMask.GetMask, so with
    /// Monster on layer 8 the export is 256.
    /// </summary>
    public string m_sTargetLayerMask = "Monster";
    public int  m_iCrossHairType = 1;
    // 是否人物跟随（chang3）
    public int m_iChange3CID;
    public int m_iChange3CID_PC;
    // 进入的动画名称，例如前进传送门。多个动画用逗号分割
    public string m_kEnterAnim;
    
}

[System.Serializable]
public class StatusData
{
    public int ConfigID;
    public int BigID;
    public string Remark;  // 用于记录配置ID和大ID的备注，例如 配置ID，大ID
    /// <summary>
    /// ExportExcel reads indexes 0 and 1 directly, so every status needs at least two entries or
    /// the export throws ArgumentOutOfRangeException.
    /// </summary>
    public List<AbilityData> m_kAbilities = new List<AbilityData>();
    public List<int> m_kButtons = new List<int>();
}

[CreateAssetMenu(fileName = "StatusSOEditorData", menuName = "Game/StatusSOEditorData")]
public class StatusSOEditorData : ScriptableObject
{
    public List<StatusData> AllStatus = new List<StatusData>();

    /// <summary>
    /// gameplaystatus_extra2.xlsx
    /// </summary>
    public string ExportExcel()
    {
        StringBuilder sb = new StringBuilder();

        sb.AppendLine("---@class GamePlayStatusExtraConfig");
        sb.AppendLine("---@field m_kAbilities table<enum_GamePlayStatusAbility, GamePlayStatusAbilityConfig>");
        sb.AppendLine("---@field m_kButtons number[]");
        sb.AppendLine();
        sb.AppendLine("---@class GamePlayStatusAbilityConfig");
        sb.AppendLine("---@field m_iChange3CID number");
        sb.AppendLine("---@field m_iChange3CID_PC number");
        sb.AppendLine("---@field m_kEnterAnim string");
        sb.AppendLine("---@field m_bCanPitch number");
        sb.AppendLine("---@field m_bHideOcclusionNPC boolean");
        sb.AppendLine("---@field m_fDetectDistanceOffset number");
        sb.AppendLine("---@field m_iTargetLayerMask number");
        sb.AppendLine();
        
        sb.AppendLine("local default = {");
        sb.AppendLine("    m_kAbilities = {},");
        sb.AppendLine("    m_kButtons = {},");
        sb.AppendLine("}");
        sb.AppendLine();

        sb.AppendLine("---@type table<number, GamePlayStatusExtraConfig> key 为 GameplayStatusConfig ID");
        sb.AppendLine("local GamePlayStatusExtraConfig = {");
        foreach (var status in AllStatus)
        {
            // A null or empty Remark falls back to generated text; for example, ConfigID 101 and
            // BigID 3 give 配置ID：101，大ID：3.
            var dec = !string.IsNullOrEmpty(status.Remark) ? status.Remark : $"配置ID：{status.ConfigID}，大ID：{status.BigID}";
            sb.AppendLine($"    [{status.ConfigID}] = {{    --{dec}");
            sb.AppendLine("        m_kAbilities = {");

            sb.AppendLine("            [1] = {");
            // Entry 1 takes only the ID and enter-animation fields from abilities[0], and entry 2
            // takes the pitch, occlusion, detection, layer and crosshair fields from abilities[1],
            // so the other fields of each element are not exported.
            sb.AppendLine($"                m_iChange3CID = {status.m_kAbilities[0].m_iChange3CID},");
            sb.AppendLine($"                m_iChange3CID_PC =  {status.m_kAbilities[0].m_iChange3CID_PC},");
            sb.AppendLine($"                m_kEnterAnim = \"{status.m_kAbilities[0].m_kEnterAnim}\",");
            sb.AppendLine("            },");
            
            sb.AppendLine("            [2] = {");
            // bool.ToString gives True or False; lowercasing turns them into the Lua literals true
            // and false.
            sb.AppendLine($"                m_bCanPitch = {status.m_kAbilities[1].m_bCanPitch.ToString().ToLower()},");
            sb.AppendLine($"                m_bHideOcclusionNPC = {status.m_kAbilities[1].m_bHideOcclusionNPC.ToString().ToLower()},");
            sb.AppendLine($"                m_fDetectDistanceOffset = {status.m_kAbilities[1].m_fDetectDistanceOffset},");
            sb.AppendLine($"                m_iTargetLayerMask = {LayerMask.GetMask(status.m_kAbilities[1].m_sTargetLayerMask)},");
            sb.AppendLine($"                m_iCrossHairType = {status.m_kAbilities[1].m_iCrossHairType.ToString().ToLower()},");
            sb.AppendLine("            },");
            
            sb.AppendLine("        },");
            sb.Append("        m_kButtons = { ");
            // 安全遍历 m_kButtons：检查 null 和 Count > 0
            if (status.m_kButtons != null && status.m_kButtons.Count > 0)
            {
                // A null or empty list yields m_kButtons = {  }; otherwise the IDs are written in
                // list order, e.g. { 1, 4, 7 }.
                sb.Append(string.Join(", ", status.m_kButtons));
            }
            sb.AppendLine(" },");
            sb.AppendLine("    },");
        }
        sb.AppendLine("}");
        sb.AppendLine();
        
        sb.AppendLine("local ConfigDefine = require(\"configdefine\")");
        // mt makes missing top-level fields read from default and routes writes of new keys to
        // ConfigDefine.newIndexFunc; mt2 only routes such writes on each ability table.
        sb.AppendLine("local mt = { __index = default, __newindex = ConfigDefine.newIndexFunc }");
        sb.AppendLine("local mt2 = { __newindex = ConfigDefine.newIndexFunc }");
        sb.AppendLine("for _, v in pairs(GamePlayStatusExtraConfig) do");
        sb.AppendLine("    setmetatable(v, mt)");
        sb.AppendLine("    for _, vv in pairs(v.m_kAbilities) do");
        sb.AppendLine("        setmetatable(vv, mt2)");
        sb.AppendLine("    end");
        sb.AppendLine("end");
        sb.AppendLine();
        sb.AppendLine("return GamePlayStatusExtraConfig");

        return sb.ToString();
    }

    /// <summary>
    /// gameplaystatus_network_extra.json
    /// </summary>
    public string JsonNetworkRestrictedKeys()
    {
        Dictionary<int, HashSet<int>> bigIDToButtons = new Dictionary<int, HashSet<int>>();

        foreach (var status in AllStatus)
        {
            // Null statuses and BigID 0 are skipped; m_kButtons must be non-null here because it
            // is enumerated without a check.
            if (status == null || status.BigID == 0) continue;

            if (!bigIDToButtons.TryGetValue(status.BigID, out var buttonSet))
            {
                buttonSet = new HashSet<int>();
                bigIDToButtons[status.BigID] = buttonSet;
            }

            foreach (var btn in status.m_kButtons)
            {
                // The HashSet merges duplicate button IDs across all statuses that share a BigID.
                buttonSet.Add(btn);
            }
        }

        var sb = new StringBuilder();
        sb.AppendLine("{");

        int i = 0;
        foreach (var kvp in bigIDToButtons)
        {
            int bigID = kvp.Key;
            List<int> buttons = new List<int>(kvp.Value);
            // Sorting gives a fixed order within each entry: statuses with BigID 5 and buttons [3,
            // 1] and [1, 2] export as "5": { "m_kButtons": [1, 2, 3] }.
            buttons.Sort();

            sb.AppendLine($"    \"{bigID}\": {{");
            sb.AppendLine("        \"m_kButtons\": [" + string.Join(", ", buttons) + "]");
            sb.Append("    }");
            // The pre-increment counts the entries written so far, so a comma follows every entry
            // but the last; an empty dictionary yields only the opening and closing braces.
            if (++i < bigIDToButtons.Count)
                sb.Append(",");
            sb.AppendLine();
        }

        sb.AppendLine("}");

        return sb.ToString();
    }
}
