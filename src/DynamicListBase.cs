using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data side of a virtualised list: the entries and the size each one measures through the item
/// template; a subclass lays out and shows the visible part in _RefreshDataList, which runs once
/// in the frame's LateUpdate after any change.
/// </summary>
public abstract class DynamicListBase : MonoBehaviour
{
	public DynamicListItem m_ItemTemplate;

	protected List<object> m_DataList = new List<object>();
	protected List<Vector2> m_SizeList = new List<Vector2>();

	/// <summary>
	/// Set when the data or the layout changes, so the list is laid out again this frame.
	/// </summary>
	protected bool m_mInit;

	void LateUpdate()
	{
		if (m_mInit)
		{
			m_mInit = false;
			_RefreshDataList();
		}
	}

	public abstract void _RefreshDataList();

	/// <summary>
	/// Number of entries.
	/// </summary>
	public int Obf_a => m_DataList.Count;

	/// <summary>
	/// Replaces the entries.
	/// </summary>
	public void Obf_qbD(IEnumerable dataList)
	{
		m_DataList.Clear();
		m_SizeList.Clear();
		foreach (object data in dataList)
		{
			m_DataList.Add(data);
			m_SizeList.Add(m_ItemTemplate.CalculateItemSzie(data));
		}
		m_mInit = true;
	}

	/// <summary>
	/// Appends one entry.
	/// </summary>
	public void Obf_QbD(object data)
	{
		m_DataList.Add(data);
		m_SizeList.Add(m_ItemTemplate.CalculateItemSzie(data));
		m_mInit = true;
	}
}
