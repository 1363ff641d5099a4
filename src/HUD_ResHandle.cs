/*
 * Describes one cached HUD asset: its path, the loaded object, a loaded flag, the resource-manager
 * ID and a reference count that callers raise and lower by hand. The callback delegate collects
 * the listeners waiting for the load to finish.
 */
using HappyEngine.Base;
using UnityEngine;

public class HUD_ResHandle : HUD_IResHandle
{
    private Object m_kObj;
    private string m_sDataLocation;
    private bool m_bLoaded;
    private long m_uID;
    /// <summary>
    /// Changed only through the increase and decrease methods, and nothing here keeps it from going
    /// below zero.
    /// </summary>
    protected int m_iRefCount;
    public System.Action<Object> callback;

    public int GetRefCount()
    {
        return m_iRefCount;
    }

    public void IncreaseRefCount()
    {
        m_iRefCount++;
    }

    public void DecreaseRefCount()
    {
        m_iRefCount--;
    }

    #region 自动属性

    public Object Obj
    {
        get => m_kObj;
        set => m_kObj = value;
    }

    public string DataLocation
    {
        get => m_sDataLocation;
        set => m_sDataLocation = value;
    }

    public bool IsLoaded
    {
        get => m_bLoaded;
        set => m_bLoaded = value;
    }

    public long ResID
    {
        get => m_uID;
        set => m_uID = value;
    }
    #endregion
}
