using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The base of the dynamic lists: it keeps each entry's data and the size the template cell gives
/// it, and leaves laying the cells out to the list (RefreshList), which runs again at the end of
/// the frame after a change.
/// </summary>
public abstract class DynamicListBase : MonoBehaviour
{
    /// <summary>
    /// The cell that is cloned for the visible entries and measures every entry's size.
    /// </summary>
    public DynamicListItem m_ItemTemplate;

    protected List<object> _ItemDatas = new List<object>();
    protected List<Vector2> _ItemSizes = new List<Vector2>();

    /// <summary>
    /// Set when the data or the layout changes; the list is laid out again at the end of the frame.
    /// </summary>
    protected bool m_bForceRelayout;

    public void SetDynamicData(List<object> datas)
    {
        _ItemDatas.Clear();
        _ItemSizes.Clear();
        foreach (object data in datas)
        {
            _ItemDatas.Add(data);
            _ItemSizes.Add(m_ItemTemplate._GetSize(data));
        }
        m_bForceRelayout = false;
        RefreshList();
    }

    public abstract void RefreshList();

    private void LateUpdate()
    {
        if (m_bForceRelayout)
        {
            m_bForceRelayout = false;
            RefreshList();
        }
    }

    /// <summary>
    /// Number of entries.
    /// </summary>
    public int Obf_a => _ItemDatas.Count;

    /// <summary>
    /// Replaces the entries; the list is laid out at the end of the frame.
    /// </summary>
    public void Obf_qbD(IEnumerable dataList)
    {
        _ItemDatas.Clear();
        _ItemSizes.Clear();
        foreach (object data in dataList)
            Obf_QbD(data);
        m_bForceRelayout = true;
    }

    /// <summary>
    /// Appends one entry; the list is laid out at the end of the frame.
    /// </summary>
    public void Obf_QbD(object data)
    {
        _ItemDatas.Add(data);
        _ItemSizes.Add(m_ItemTemplate._GetSize(data));
        m_bForceRelayout = true;
    }
}
