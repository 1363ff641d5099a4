/*
 * Holds static registries that MUIBlockBuffer reads: UIBlock components keyed by the instance ID
 * of the transform they were registered with, and the list of targets to hide or show. Instance
 * methods exported to Lua add and remove entries. Block changes set blockDataDirty so that the
 * buffer rebuilds its occluder mesh. needGenBufData is set by adding a block and cleared once none
 * remain.
 */
using System.Collections.Generic;
using HappyEngine.Base;
using UnityEngine;
using XLua;

/// <summary>
/// UIBlock管理器
/// </summary>
[LuaCallCSharp(GenFlag.No)] [LuaWhiteList]
public class MUIBlockMgr : SingletonMonoBehaviour<MUIBlockMgr>
{

    static List<string> names = new List<string>();
    static Dictionary<int,UIBlock> _blocks = new  Dictionary<int, UIBlock>();
    static List<Transform> _blockTrans = new List<Transform>();
    static bool isNeedGenBuffData = false;
    public static bool needGenBufData
    {
        get { return isNeedGenBuffData; }
        set { isNeedGenBuffData = value; }
    }

    public static List<string> BlockKeys
    {
        get { return names; }
    }
    
    public static Dictionary<int,UIBlock> blocks
    {
        get { return _blocks; }
    }
    
    public static List<Transform> blockTrans { get {  return _blockTrans; } }

    /// <summary>
    /// 给予UIBlockGraphic便于后续排序
    /// </summary>
    [LuaExportWhiteList]
    public void AddBlockTrans(Transform _trans)
    {
        // Duplicates are allowed; ClearBlockTrans removes only the first matching entry.
        _blockTrans.Add(_trans);
    }

    /// <summary>
    /// 清理UIBlockGraphic
    /// </summary>
    [LuaExportWhiteList]
    public void ClearBlockTrans(Transform _trans)
    {
        _blockTrans.Remove(_trans);
    }

    /// <summary>
    /// 添加一个UIBlock
    /// </summary>
    [LuaExportWhiteList]
    public void AddBlock(Transform trans)
    {
        // Looks on the transform first, then its children. If neither has a UIBlock, nothing is
        // registered or flagged.
        var buffOcc = trans.GetComponent<UIBlock>();
        if (buffOcc == null)
        {
            buffOcc = trans.GetComponentInChildren<UIBlock>();
            if (buffOcc == null)
            {
                return;
            }
        }
        
        // Dictionary.Add throws on a key that is already present, so registering the same
        // transform twice fails before the flags are set.
        _blocks.Add(trans.GetInstanceID(),buffOcc);
        isNeedGenBuffData = true;
        blockDataDirty = true;
    }

    /// <summary>
    /// 移除一个UIBlock
    /// </summary>
    [LuaExportWhiteList]
    public void RemoveBlock(Transform trans)
    {
        // The flags change only when an entry was actually removed.
        if (_blocks.Remove(trans.GetInstanceID()))
        {
            blockDataDirty = true;
            
            if (_blocks.Count == 0)
            {
                isNeedGenBuffData = false;
            }
        }
    }

    /// <summary>
    /// 清空所有的UIBlock
    /// </summary>
    [LuaExportWhiteList]
    public void RemoveBlockAll()
    {
        blockDataDirty = true;
        _blocks.Clear();
        isNeedGenBuffData = false;
    }

    /// <summary>
    /// 应用ui层级
    /// </summary>
    public static bool applyRootFlag = true;

    /// <summary>
    /// 是否需要重新制作blockdata
    /// </summary>
    public static bool blockDataDirty = false;
}
