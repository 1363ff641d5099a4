using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The base of the dynamic lists: it keeps each entry's data and the size the template cell gives
/// it, and leaves laying the cells out to the list.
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
    /// Set when the layout changes; the list is laid out again at the end of the frame.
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
}
