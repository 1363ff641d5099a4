/*
 * Serializable entries, filled in through the inspector, that describe what LA_LuaComponent
 * exports into a Lua instance: plain values, value lists, single components, component lists and
 * name-keyed components. The add and remove helpers keep each list in the form the export code
 * expects, using null rather than an empty list to mean no items.
 */
using System;
using System.Collections.Generic;
using Global_Game;
using UnityEngine;

/// <summary>
/// POD 属性
/// </summary>
[Serializable]
public class LA_LuaExportEntry_POD
{
    public string m_kVariableName; // 变量
    public string m_kExportType; // 导出的类型
    /// <summary>
    /// Raw text; it is converted at export only when m_kExportType is "number".
    /// </summary>
    public string m_kPODStr; // POD 内容

    public LA_LuaExportEntry_POD()
    {
        m_kVariableName = "";
        m_kExportType = "";
        m_kPODStr = "";
    }
}

[Serializable]
public class LA_LuaExportEntry_PODArray
{
    public string m_kVariableName; // 变量
    public string m_kExportType; // 导出的类型
    public List<string> m_kPODStrs; // POD 内容

    public LA_LuaExportEntry_PODArray()
    {
        m_kVariableName = "";
        m_kExportType = "";
        // Null means no items; AddPodArray creates the list on first use.
        m_kPODStrs = null;
    }

    public void AddPodArray()
    {
        if (m_kPODStrs == null)
        {
            m_kPODStrs = new List<string>();
        }

        m_kPODStrs.Add("");
    }

    public void RemoveArrayAt(int nIndex)
    {
        // Removing from a list with one item sets it back to null whatever nIndex is, so an
        // emptied entry looks like a new one and is skipped at export.
        if (m_kPODStrs == null || m_kPODStrs.Count == 1)
        {
            m_kPODStrs = null;
            return;
        }

        m_kPODStrs.RemoveAt(nIndex);
    }
}

/// <summary>
/// 节点属性类型
/// </summary>
[Serializable]
public class LA_LuaExportEntry_SingleNode
{
    public string m_kExportType; // 导出的类型
    public string m_kLuaClassName; // lua 脚本的class name
    public string m_kVariableName; // 导出的变量
    public Component m_kNodeGameObject; // 节点变量
    public string NodeExportType => m_kExportType.ExportTypeToEnumName();

    public LA_LuaExportEntry_SingleNode()
    {
        m_kExportType = "";
        m_kLuaClassName = "";
        m_kVariableName = "";
        m_kNodeGameObject = null;
    }
}

[Serializable]
public class LA_LuaExportEntry_MultiNode
{
    public string m_kExportType; // 导出的类型
    public string m_kLuaClassName; // lua 脚本的class name
    public string m_kVariableName; // 导出的变量
    public List<Component> m_kNodeGameObjects; // 节点变量
    public string NodeExportType => m_kExportType.ExportTypeToEnumName();

    public LA_LuaExportEntry_MultiNode()
    {
        m_kExportType = "";
        m_kLuaClassName = "";
        m_kVariableName = "";
        m_kNodeGameObjects = null;
    }

    public void AddMultiNodeItem()
    {
        if (m_kNodeGameObjects == null)
        {
            m_kNodeGameObjects = new List<Component>();
        }

        // New slots start as null components, which the multi-node export skips.
        m_kNodeGameObjects.Add(null);
    }

    public void RemoveItemAt(int nIndex)
    {
        if (m_kNodeGameObjects == null || m_kNodeGameObjects.Count == 1)
        {
            m_kNodeGameObjects = null;
            return;
        }

        m_kNodeGameObjects.RemoveAt(nIndex);
    }
}

/// <summary>
/// 节点属性类型
/// </summary>
[Serializable]
public class LA_LuaExportEntry_Dictionary
{
    public string m_kExportType; // 导出的类型
    public string m_kLuaClassName; // lua 脚本的class name
    public string m_kVariableName; // 导出的变量
    /// <summary>
    /// Lua keys for m_kNodeGameObjects, paired with them by index.
    /// </summary>
    public List<string> m_kNodeNames;
    public List<Component> m_kNodeGameObjects; // 节点变量
    public string NodeExportType => m_kExportType.ExportTypeToEnumName();

    public LA_LuaExportEntry_Dictionary()
    {
        m_kExportType = "";
        m_kLuaClassName = "";
        m_kVariableName = "";
        m_kNodeGameObjects = null;
    }

    private void _rebuildNameAndCompList()
    {
        // Trims whichever list is longer from its end until both are the same length; for example,
        // 3 components and 2 names lose the last component.
        int nTempCount = Mathf.Min(m_kNodeGameObjects.Count, m_kNodeNames.Count);

        while (m_kNodeGameObjects.Count > nTempCount)
        {
            m_kNodeGameObjects.RemoveAt(m_kNodeGameObjects.Count - 1);
        }

        while (m_kNodeNames.Count > nTempCount)
        {
            m_kNodeNames.RemoveAt(m_kNodeNames.Count - 1);
        }
    }

    public void AddDictionaryItem()
    {
        if (m_kNodeGameObjects == null)
        {
            m_kNodeGameObjects = new List<Component>();
        }

        if (m_kNodeNames == null)
        {
            m_kNodeNames = new List<string>();
        }

        // Aligning the lists before appending keeps the new name and component at the same index.
        _rebuildNameAndCompList();

        m_kNodeGameObjects.Add(null);
        m_kNodeNames.Add(string.Empty);
    }

    public void RemoveItemAt(int nIndex)
    {
        if (m_kNodeGameObjects == null || m_kNodeGameObjects.Count == 1)
        {
            m_kNodeGameObjects = null;
            return;
        }

        m_kNodeGameObjects.RemoveAt(nIndex);
        m_kNodeNames.RemoveAt(nIndex);

        // After the pair at nIndex is removed, both lists are trimmed to equal length again.
        _rebuildNameAndCompList();
    }
}
