/*
 * Binds a GameObject to an instance of a Lua class. _createLuaInstance asks LA_LuaManager for the
 * shared LuaEnv and for the class loaded from m_kLuaFileShortPath, then calls that class's
 * New(name, gameObject). InitLua or _initLua stores the result in m_kSelfTable, writes gameObject
 * and transform into it, and pushes the inspector-configured export entries into it. Each entry is
 * pushed only if the script's ExportConfigs table declares a matching variable, and node exports
 * with a Lua class name are wrapped through the instance's own AddComponent. ReleaseLua drops the
 * table after an optional OnUnLoad, while OnDestroy disposes it only when the manager's
 * environment is still the one that created it.
 */
using System;
using System.Collections.Generic;
using HappyEngine.Base;
using UnityEngine;
using XLua;

public partial class LA_LuaComponent : MonoBehaviour
{
    /// <summary>
    /// Replaceable error sink for this component's messages, defaulting to Debug.LogError;
    /// _CheckVariable calls Debug.LogError directly, so its messages do not pass through here.
    /// </summary>
    public static Action<string> LuaLogger = Debug.LogError;
    /// <summary>
    /// Environment the instance table lives in; _createLuaInstance fills it lazily, and it is
    /// compared against the manager's current environment before the table is disposed.
    /// </summary>
    protected LuaEnv Lua;
    /// <summary>
    /// Lua instance table returned by the class's New; it is null before InitLua or _initLua runs
    /// and after either release method.
    /// </summary>
    protected LuaTable m_kSelfTable;
    public bool m_bUseFairyGUI;

    [Tooltip("Lua脚本相对路径")] public string m_kLuaFileShortPath = string.Empty;

    public string m_kFairyGUI_PackageName = string.Empty;
    public string m_kFairyGUI_ComponentName = string.Empty;

    public List<LA_LuaExportEntry_POD> m_kExportEntries_POD = new();
    public List<LA_LuaExportEntry_PODArray> m_kExportEntries_PODArray = new();

    public List<LA_LuaExportEntry_SingleNode> m_kExportEntries_SingleNode = new();
    public List<LA_LuaExportEntry_MultiNode> m_kExportEntries_MultiNode = new();
    public List<LA_LuaExportEntry_Dictionary> m_kExportEntries_Dictionary = new();

    private void Awake()
    {
    }


    private void OnDestroy()
    {
        // This must run before Lua is cleared, because ForceReleaseLuaSelfTable only disposes the
        // table when Lua still equals the manager's environment.
        ForceReleaseLuaSelfTable();
        Lua = null;
    }

    /// <summary>
    /// 创建Lua类的实例
    /// </summary>
    protected LuaTable _createLuaInstance()
    {
        // The environment is fetched once and kept, so later exports build their tables in the
        // same environment the instance was created in.
        if (Lua == null)
        {
            Lua = SingletonMonoBehaviour<LA_LuaManager>.Instance.GetLuaEnv();
        }

        if (Lua == null)
        {
            LuaLogger("[LA_LuaComponent:_createLuaInstance] Can not find 'LuaEnv'.");
            return null;
        }

        // The class is looked up by the relative script path; a missing class logs the path and
        // the GameObject name, and null is returned.
        var tClass = SingletonMonoBehaviour<LA_LuaManager>.Instance.GetLuaClass(m_kLuaFileShortPath);
        if (tClass == null)
        {
            LuaLogger("Lua Component fail,lua file:" + m_kLuaFileShortPath + "  game object:" + name);
            return null;
        }

        LuaFunction newFun = null;
        // The class must expose a New function, which is called with the GameObject's name and the
        // GameObject itself; LA_Utils.GetFirstTable picks the instance table from the values New
        // returns.
        tClass.Get("New", out newFun);
        if (newFun == null)
        {
            LuaLogger("Lua Component fail " + m_kLuaFileShortPath);
            return null;
        }

        return LA_Utils.GetFirstTable(newFun.Call(name, gameObject));
    }

    public LuaTable GetLuaClass()
    {
        return m_kSelfTable;
    }

    public LuaTable InitLua(bool bCallOnLoad = false)
    {
        // If creation fails, null is returned and m_kSelfTable keeps whatever it held before.
        var tInstance = _createLuaInstance();
        if (tInstance == null)
        {
            LuaLogger("[LA_LuaComponent:InitLua] Can not create lua instance table." + "lua file path:" +
                      m_kLuaFileShortPath);
            return null;
        }
        else
        {
            m_kSelfTable = tInstance;
            // gameObject and transform are set before the exports, and OnLoad runs only after both
            // steps, so the script's OnLoad can read every exported field.
            _addCommonFunction(m_kSelfTable);
            _exportVariablesToLua(m_kSelfTable);
        }

        if (bCallOnLoad)
        {
            LuaFunction pOnLoadFunction = null;
            m_kSelfTable.Get("OnLoad", out pOnLoadFunction);

            if (pOnLoadFunction == null)
            {
                LuaLogger("can't find 'OnLoad' function " + m_kLuaFileShortPath);
            }
            else
            {
                // OnLoad gets the instance as its only argument, like a Lua method call
                // self:OnLoad(); a missing OnLoad is logged, but the table is still returned.
                pOnLoadFunction.Call(m_kSelfTable);
            }
        }

        return m_kSelfTable;
    }

    public void ReleaseLua(bool bCallOnUnLoad = false)
    {
        if (bCallOnUnLoad)
        {
            LuaFunction pOnUnloadFunction = null;
            // OnUnLoad gets the instance as self; afterwards the reference is only dropped, not
            // disposed, unlike in ForceReleaseLuaSelfTable.
            m_kSelfTable.Get("OnUnLoad", out pOnUnloadFunction);

            if (pOnUnloadFunction == null)
            {
                LuaLogger("can't find 'OnUnLoad' function " + m_kLuaFileShortPath);
            }
            else
            {
                pOnUnloadFunction.Call(m_kSelfTable);
            }
        }

        m_kSelfTable = null;
    }

    public void ForceReleaseLuaSelfTable()
    {
        // With no manager instance, the table is neither disposed nor cleared.
        if (null == SingletonMonoBehaviour<LA_LuaManager>.Instance)
        {
            return;
        }

        var pLua = SingletonMonoBehaviour<LA_LuaManager>.Instance.GetLuaEnv();
        // Dispose runs only when the table's environment is still the manager's current one and
        // its native state pointer is non-zero; in every other case only the C# reference is
        // dropped.
        if (m_kSelfTable != null && Lua != null && pLua != null && pLua == Lua && pLua.L != IntPtr.Zero)
        {
            m_kSelfTable.Dispose();
        }

        m_kSelfTable = null;
    }

    public void OnCallFromLua(LuaTable pProxy)
    {
    }


    /// <summary>
    /// Performs the same steps as InitLua, but without OnLoad and without a return value.
    /// </summary>
    protected void _initLua()
    {
        var tInstance = _createLuaInstance();
        if (tInstance == null)
        {
            LuaLogger("[LA_LuaComponent:InitLua] Can not create lua instance table." + "lua file path:" +
                      m_kLuaFileShortPath);
            return;
        }
        else
        {
            m_kSelfTable = tInstance;
            _addCommonFunction(m_kSelfTable);
            _exportVariablesToLua(m_kSelfTable);
        }
    }


    protected void _addCommonFunction(LuaTable selfTable)
    {
        selfTable.Set("gameObject", gameObject);
        selfTable.Set("transform", transform);
    }

    protected void _exportVariablesToLua(LuaTable pSelfTable)
    {
        // ExportConfigs maps each exportable variable name to a table with 'export' and 'type'
        // fields; without it, nothing is exported and no error is logged.
        var tClassTable = pSelfTable.Get<LuaTable>("ExportConfigs");

        if (tClassTable == null)
        {
            return;
        }

        //POD 数据
        if (m_kExportEntries_POD != null)
        {
            int nCount = m_kExportEntries_POD.Count;
            for (int nIndex = 0; nIndex < nCount; ++nIndex)
            {
                LA_LuaExportEntry_POD entry = m_kExportEntries_POD[nIndex];
                // Each category passes its own export code to _CheckVariable ('pod', 'mpod', 'sn',
                // 'mn', 'dic'). Categories run in the order POD, POD array, single node, multi
                // node, dictionary, so a later entry with the same variable name overwrites an
                // earlier one on the instance.
                if (!_CheckVariable(tClassTable, entry.m_kVariableName, "pod", entry.m_kExportType))
                {
                    continue;
                }

                _exportSinglePODVariables(pSelfTable, entry);
            }
        }

        if (m_kExportEntries_PODArray != null)
        {
            int nCount = m_kExportEntries_PODArray.Count;
            for (int nIndex = 0; nIndex < nCount; ++nIndex)
            {
                LA_LuaExportEntry_PODArray entry = m_kExportEntries_PODArray[nIndex];
                if (!_CheckVariable(tClassTable, entry.m_kVariableName, "mpod", entry.m_kExportType))
                {
                    continue;
                }

                _exportMultiPODVariables(pSelfTable, entry);
            }
        }

        //节点数据
        if (m_kExportEntries_SingleNode != null)
        {
            int nCount = m_kExportEntries_SingleNode.Count;
            for (int nIndex = 0; nIndex < nCount; ++nIndex)
            {
                LA_LuaExportEntry_SingleNode entry = m_kExportEntries_SingleNode[nIndex];
                if (!_CheckVariable(tClassTable, entry.m_kVariableName, "sn", entry.m_kExportType))
                {
                    continue;
                }

                _exportSingleNodeVariables(pSelfTable, entry);
            }
        }

        if (m_kExportEntries_MultiNode != null)
        {
            int nCount = m_kExportEntries_MultiNode.Count;
            for (int nIndex = 0; nIndex < nCount; ++nIndex)
            {
                LA_LuaExportEntry_MultiNode entry = m_kExportEntries_MultiNode[nIndex];
                if (!_CheckVariable(tClassTable, entry.m_kVariableName, "mn", entry.m_kExportType))
                {
                    continue;
                }

                _exportMultiNodeVariables(pSelfTable, entry);
            }
        }

        if (m_kExportEntries_Dictionary != null)
        {
            int nCount = m_kExportEntries_Dictionary.Count;
            for (int nIndex = 0; nIndex < nCount; ++nIndex)
            {
                LA_LuaExportEntry_Dictionary entry = m_kExportEntries_Dictionary[nIndex];
                if (!_CheckVariable(tClassTable, entry.m_kVariableName, "dic", entry.m_kExportType))
                {
                    continue;
                }

                _exportDictionaryVariables(pSelfTable, entry);
            }
        }
    }

    /// <summary>
    /// Accepts an entry only when ExportConfigs[variableName] is a table whose 'export' equals the
    /// category code and whose 'type' equals the entry's export type. A variable the script does
    /// not declare is skipped silently, while a declared one with a mismatched code or type is
    /// logged and skipped. Example: the config { export = "pod", type = "number" } accepts a POD
    /// entry with type "number" but rejects the same name listed as a POD array.
    /// </summary>
    protected bool _CheckVariable(LuaTable pClassTable, string variableName, string exportName, string exportType)
    {
        LuaTable pVariableEntryTable = pClassTable.Get<LuaTable>(variableName);
        if (null == pVariableEntryTable)
        {
            return false;
        }

        string tableExportName = pVariableEntryTable.Get<string, string>("export");

        if (tableExportName != exportName)
        {
            Debug.LogError("The export config error,lua config need '" + tableExportName + "'export type, but config export type is:" + exportName);
            return false;
        }

        string tableType = pVariableEntryTable.Get<string, string>("type");
        if (tableType != exportType)
        {
            Debug.LogError(variableName + " The export config error,lua config need '" + tableType + "'value type, but value type is:" + exportType);
            return false;
        }

        return true;
    }


    protected void _exportSinglePODVariables(LuaTable pSelfTable, LA_LuaExportEntry_POD pODEntry)
    {
        if (pODEntry == null || string.IsNullOrEmpty(pODEntry.m_kPODStr))
        {
            return;
        }

        // Only the exact type string "number" goes through UT_Math.ParseInt; any other type is
        // stored as the raw string. A null or empty string exports nothing, so the field keeps
        // whatever the script defined.
        if (pODEntry.m_kExportType == "number")
        {
            pSelfTable.Set(pODEntry.m_kVariableName, UT_Math.ParseInt(pODEntry.m_kPODStr));
        }
        else
        {
            pSelfTable.Set(pODEntry.m_kVariableName, pODEntry.m_kPODStr);
        }
    }

    protected void _exportMultiPODVariables(LuaTable pSelfTable, LA_LuaExportEntry_PODArray pODEntry)
    {
        if (pODEntry == null || pODEntry.m_kPODStrs == null || pODEntry.m_kPODStrs.Count <= 0)
        {
            return;
        }

        // Lua.NewTable needs Lua, which _createLuaInstance has set; a null or empty list exports
        // nothing.
        var tempArray = Lua.NewTable();
        for (int nIndex = 0; nIndex < pODEntry.m_kPODStrs.Count; ++nIndex)
        {
            // Lua arrays are 1-based, so C# index 0 becomes key 1: ["a", "b"] with a non-number
            // type yields {[1]="a", [2]="b"}.
            int kTemp = nIndex + 1;
            string tPodResult = pODEntry.m_kPODStrs[nIndex];

            if (pODEntry.m_kExportType == "number")
            {
                tempArray.Set(kTemp, UT_Math.ParseInt(tPodResult));
            }
            else
            {
                tempArray.Set(kTemp, tPodResult);
            }
        }

        pSelfTable.Set(pODEntry.m_kVariableName, tempArray);
    }

    protected void _exportSingleNodeVariables(LuaTable pSelfTable, LA_LuaExportEntry_SingleNode nodeEntry)
    {
        if (nodeEntry == null || nodeEntry.m_kNodeGameObject == null)
        {
            return;
        }

        // With no class name, the Component itself is exposed. Otherwise the named global class
        // table is passed to self:AddComponent(variableName, classTable, component), and the first
        // value it returns, cast to LuaTable, becomes the field.
        if (nodeEntry.m_kLuaClassName == null || nodeEntry.m_kLuaClassName.Length <= 0)
        {
            pSelfTable.Set(nodeEntry.m_kVariableName, nodeEntry.m_kNodeGameObject);
            return;
        }

        LuaTable stubTable = Lua.Global.Get<LuaTable>(nodeEntry.m_kLuaClassName);

        LuaFunction pAddCompFunction = pSelfTable.Get<LuaFunction>("AddComponent");
        if (pAddCompFunction == null)
        {
            LuaLogger("Can not fount lua function 'AddComponent' from lua script:" + m_kLuaFileShortPath);
            return;
        }

        LuaTable stubObjTable =
            (LuaTable)pAddCompFunction.Call(pSelfTable, nodeEntry.m_kVariableName, stubTable,
                nodeEntry.m_kNodeGameObject)[0];

        pSelfTable.Set(nodeEntry.m_kVariableName, stubObjTable);
    }

    protected void _exportMultiNodeVariables(LuaTable pSelfTable, LA_LuaExportEntry_MultiNode nodesEntry)
    {
        if (nodesEntry == null || nodesEntry.m_kNodeGameObjects == null)
        {
            return;
        }

        LuaTable tempArray = Lua.NewTable();
        if (nodesEntry.m_kLuaClassName == null || nodesEntry.m_kLuaClassName.Length <= 0)
        {
            // Null slots are skipped without a log and leave a gap at their original position: [A,
            // null, C] gives {[1]=A, [3]=C}.
            for (int nIndex = 0; nIndex < nodesEntry.m_kNodeGameObjects.Count; ++nIndex)
            {
                int kTemp = nIndex + 1;
                var nodeObj = nodesEntry.m_kNodeGameObjects[nIndex];
                if (null == nodeObj)
                {
                    continue;
                }

                tempArray.Set(kTemp, nodeObj);
            }
        }
        else
        {
            LuaTable stubTable = Lua.Global.Get<LuaTable>(nodesEntry.m_kLuaClassName);

            // AddComponent is looked up once; if it is missing, the field is left unset and
            // nothing in the list is wrapped.
            LuaFunction pAddCompFunction = pSelfTable.Get<LuaFunction>("AddComponent");
            if (pAddCompFunction == null)
            {
                LuaLogger("Can not fount lua function 'AddComponent' from lua script:" + m_kLuaFileShortPath);
                return;
            }

            for (int nIndex = 0; nIndex < nodesEntry.m_kNodeGameObjects.Count; ++nIndex)
            {
                int kTemp = nIndex + 1;
                var nodeObj = nodesEntry.m_kNodeGameObjects[nIndex];
                if (null == nodeObj)
                {
                    LuaLogger("Component null found " + nodesEntry.m_kVariableName);
                    continue;
                }

                // Each wrapped node gets its own name made from the variable and its 1-based
                // position, such as "buttons_2" for the second item, while the array stores it
                // under key 2.
                string tVariableName = nodesEntry.m_kVariableName + "_" + kTemp;
                LuaTable stubObjTable =
                    (LuaTable)pAddCompFunction.Call(pSelfTable, tVariableName, stubTable, nodeObj)[0];
                tempArray.Set(kTemp, stubObjTable);
            }
        }

        pSelfTable.Set(nodesEntry.m_kVariableName, tempArray);
    }

    protected void _exportDictionaryVariables(LuaTable pSelfTable, LA_LuaExportEntry_Dictionary nodesEntry)
    {
        if (nodesEntry == null || nodesEntry.m_kNodeGameObjects == null)
        {
            return;
        }

        LuaTable tempArray = Lua.NewTable();
        if (nodesEntry.m_kLuaClassName == null || nodesEntry.m_kLuaClassName.Length <= 0)
        {
            for (int nIndex = 0; nIndex < nodesEntry.m_kNodeGameObjects.Count; ++nIndex)
            {
                var nodeObj = nodesEntry.m_kNodeGameObjects[nIndex];
                // Names and components pair by index, and the name is read before the null check,
                // so m_kNodeNames needs an entry for every slot, including skipped ones.
                string keyStr = nodesEntry.m_kNodeNames[nIndex];

                if (null == nodeObj)
                {
                    LuaLogger("Component null found " + nodesEntry.m_kVariableName);
                    continue;
                }

                // Keys come from m_kNodeNames, so when a name repeats, the last component under
                // that key wins.
                tempArray.Set(keyStr, nodeObj);
            }
        }
        else
        {
            LuaTable stubTable = Lua.Global.Get<LuaTable>(nodesEntry.m_kLuaClassName);

            LuaFunction pAddCompFunction = pSelfTable.Get<LuaFunction>("AddComponent");
            if (pAddCompFunction == null)
            {
                LuaLogger("Can not fount lua function 'AddComponent' from lua script:" + m_kLuaFileShortPath);
                return;
            }

            for (int nIndex = 0; nIndex < nodesEntry.m_kNodeGameObjects.Count; ++nIndex)
            {
                var nodeObj = nodesEntry.m_kNodeGameObjects[nIndex];
                string keyStr = nodesEntry.m_kNodeNames[nIndex];

                if (null == nodeObj)
                {
                    LuaLogger("Component null found " + nodesEntry.m_kVariableName);
                    continue;
                }

                // The per-node name is the variable plus the key, such as "slots_left"; the
                // dictionary table stores the node under the bare key.
                string tVariableName = nodesEntry.m_kVariableName + "_" + keyStr;
                LuaTable stubObjTable =
                    (LuaTable)pAddCompFunction.Call(pSelfTable, tVariableName, stubTable, nodeObj)[0];
                tempArray.Set(keyStr, stubObjTable);
            }
        }

        pSelfTable.Set(nodesEntry.m_kVariableName, tempArray);
    }
}
