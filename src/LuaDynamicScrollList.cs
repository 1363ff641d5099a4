/*
 * Virtualised scroll list driven from Lua. The base class holds per-item data and sizes, and only
 * items that overlap the viewport, plus one template size of margin on each side, get a live cell.
 * Scrollbar changes call OnScroll, which turns the scrollbar value into a visible range along the
 * chosen axis. UpdateScrollView then lays items out along that range, grows or shrinks the active
 * cells from a pool, and calls the Lua callback only when a slot's data index changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[LuaCallCSharp(GenFlag.No)]
[RequireComponent(typeof(ScrollRect))]
[LuaWhiteList]
public class LuaDynamicScrollList : DynamicListBase
{
	[SerializeField]
	private RectTransform.Axis m_LayoutType = RectTransform.Axis.Vertical;
	[LuaExportWhiteList]
	public RectTransform.Axis layoutType
	{
		get
		{
			return m_LayoutType;
		}
		set
		{
			// Changing the axis sets m_bForceRelayout and moves the scroll listener to the other
			// axis's scrollbar.
			if (value != m_LayoutType)
			{
				m_LayoutType = value;
				m_bForceRelayout = true;
				ReQueryScroll();
			}
		}
	}

	public ScrollRect m_ScrollView;

	public RectOffset m_Padding;

	public float m_Spacing;

	private Queue<DynamicListItem> itemPool = new Queue<DynamicListItem>();

	private List<DynamicListItem> itemsActive = new List<DynamicListItem>();

	private Scrollbar scrollBar;

	/// <summary>
	/// Maps each active slot position to the data index it last showed, so a cell is rebound only
	/// when that index changes.
	/// </summary>
	private Dictionary<int, int> dictCellIndex = new Dictionary<int, int>();

	[CSharpCallLua]
	public delegate DynamicListItem GetCellByIndex(int tag, object item);

	public GetCellByIndex cellByIndexCallback;

	[LuaExportWhiteList]
	public virtual void SetDynamicDataCount(int count)
	{
		// Clearing the map makes every cell rebind. With a count of zero, the method returns
		// before SetDynamicData, so the existing data stays in place.
		dictCellIndex.Clear();
		if (count == 0)
			return;
		List<object> list = new List<object>();
		for (int i = 0; i < count; ++i)
		{
			// Data items are 1-based integers; a count of 3 gives 1, 2, 3. The callback later
			// receives 0-based indices 0 to 2.
			list.Add(i + 1);
		}
		SetDynamicData(list);
	}

	[LuaExportWhiteList]
	public void SetCellByIndexAction(GetCellByIndex callback)
	{
		cellByIndexCallback = callback;
	}

	private void Start()
	{
		if (m_ScrollView == null)
		{
			m_ScrollView = GetComponent<ScrollRect>();
		}
		ReQueryScroll();
	}

	public void ReQueryScroll()
	{
		if (scrollBar != null)
		{
			scrollBar.onValueChanged.RemoveListener(OnScroll);
		}
		// The ScrollRect must have a scrollbar for the current axis. The old listener is removed
		// first so that only one scrollbar drives OnScroll.
		scrollBar = m_LayoutType == RectTransform.Axis.Vertical ? m_ScrollView.verticalScrollbar : m_ScrollView.horizontalScrollbar;
		scrollBar.onValueChanged.AddListener(OnScroll);
	}

	public override void RefreshList()
	{
		ReLayoutContent();
		// Relayout sizes the content before OnScroll measures it.
		OnScroll(scrollBar.value);
	}

	public void ReLayoutContent()
	{
		// Length is padding plus every item size plus spacing between items. For example, three
		// 100-high items with spacing 10 and padding 5 at top and bottom give 5+300+20+5 = 330.
		// Both axes are summed, but only the layout axis is used.
		Vector2 contentSize = new Vector2(m_Padding.left, m_Padding.top);
		for (int i = 0; i < _ItemSizes.Count; i++)
		{
			contentSize += _ItemSizes[i];
		}
		contentSize += new Vector2(m_Padding.right, m_Padding.bottom);
		if (_ItemSizes.Count > 0)
			contentSize += new Vector2(m_Spacing, m_Spacing) * (_ItemSizes.Count - 1);
		// The cross axis is sized to the viewport.
		Rect viewSize = m_ScrollView.viewport.rect;
		if (m_LayoutType == RectTransform.Axis.Vertical)
		{
			m_ScrollView.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, contentSize.y);
			m_ScrollView.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, viewSize.width);
		}
		else
		{
			m_ScrollView.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, viewSize.height);
			m_ScrollView.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, contentSize.x);
		}
	}

	private void OnScroll(float value)
	{
		Scrollbar.Direction direction = scrollBar.direction;
		float value_start;
		float value_end;
		if (m_LayoutType == RectTransform.Axis.Vertical)
		{
			float totalHeight = m_ScrollView.content.rect.height;
			float viewHeight = m_ScrollView.viewport.rect.height;
			// The value becomes a fraction measured from the top. With content 1000, viewport 400
			// and a flipped value of 0.25, the range is 150 to 550.
			if (direction == Scrollbar.Direction.BottomToTop)
				value = 1f - value;
			value_start = (totalHeight - viewHeight) * value;
			value_end = value_start + viewHeight;
			// The range is widened by one template height on each side, and the layout starts
			// after the top padding.
			UpdateScrollView(value_start - m_ItemTemplate.rectTransform.rect.height, value_end + m_ItemTemplate.rectTransform.rect.height, m_Padding.top);
		}
		else
		{
			float totalWidth = m_ScrollView.content.rect.width;
			float viewWidth = m_ScrollView.viewport.rect.width;
			if (direction == Scrollbar.Direction.RightToLeft)
				value = 1f - value;
			value_start = (totalWidth - viewWidth) * value;
			value_end = value_start + viewWidth;
			UpdateScrollView(value_start - m_ItemTemplate.rectTransform.rect.width, value_end + m_ItemTemplate.rectTransform.rect.width, m_Padding.left);
		}
	}

	public void UpdateScrollView(float value_start, float value_end, float init_pos)
	{
		float view = init_pos;
		int dataCount = _ItemSizes.Count;
		List<Vector2> actData = new List<Vector2>();
		for (int i = 0; i < dataCount; i++)
		{
			// Walks every item while accumulating offsets. An item whose span overlaps the range
			// is kept as a pair of offset and index.
			float dataEnd = m_LayoutType == RectTransform.Axis.Vertical ? view + _ItemSizes[i].y : view + _ItemSizes[i].x;
			if (dataEnd >= value_start && view <= value_end)
			{
				actData.Add(new Vector2(view, i));
			}
			view = dataEnd + m_Spacing;
		}

		int num = actData.Count;
		// The number of active cells is matched to the number of visible items. Extra cells come
		// from the pool or from cloning the template.
		if (itemsActive.Count < num)
		{
			Spawn(num - itemsActive.Count);
		}
		if (itemsActive.Count > num)
		{
			int tmpCount = itemsActive.Count - num;
			for (int i = 0; i < tmpCount; ++i)
			{
				// Always removes the last active slot, so the slots that remain keep their
				// dictCellIndex entries. The removed slot's entry goes, since the pooled cell that
				// fills it again may be another one.
				dictCellIndex.Remove(itemsActive.Count - 1);
				Recycle(itemsActive[itemsActive.Count - 1]);
			}
		}
		for (int i = 0; i < num; ++i)
		{
			DynamicListItem item = itemsActive[i];
			Vector2 data = actData[i];
			int dataIndex = (int)data.y;
			int temp = -1;
			// For cells with an LA_LuaComponent, the callback receives the component's custom
			// value; otherwise it receives the cell itself.
			if (!dictCellIndex.TryGetValue(i, out temp) || temp != dataIndex)
			{
				dictCellIndex[i] = dataIndex;
				if (item.GetComponent<LA_LuaComponent>())
				{
					cellByIndexCallback(dataIndex, item.GetComponent<LA_LuaComponent>().GetCustomValue());
				}
				else
					cellByIndexCallback(dataIndex, item);
			}

			// Cells keep the template's cross-axis position. The vertical offset is negated
			// because UI y grows upward.
			Vector2 newAnchor = m_ItemTemplate.rectTransform.anchoredPosition;

			// Data and size are pushed every pass, even when the slot's index is unchanged.
			item.SetDynamicData(_ItemDatas[dataIndex], _ItemSizes[dataIndex]);
			item.rectTransform.anchoredPosition = m_LayoutType == RectTransform.Axis.Vertical ? new Vector2(newAnchor.x, data.x * -1f) : new Vector2(data.x, newAnchor.y);
		}
	}

	public void Spawn(int num = 1)
	{
		for (int i = 0; i < num; ++i)
		{
			if (itemPool.Count == 0)
			{
				// Clones are made under the template's parent, and SetExistsItem(false) is called
				// on a clone's Lua component when it has one.
				DynamicListItem listItem = Instantiate(m_ItemTemplate, m_ItemTemplate.transform.parent, false);
				
				LA_LuaComponent luaComp = listItem.GetComponent<LA_LuaComponent>();
				if (luaComp)
				{
					luaComp.SetExistsItem(false);
				}
				listItem.gameObject.SetActive(true);
				itemsActive.Add(listItem);
			}
			else
			{
				DynamicListItem listItem = itemPool.Dequeue();
				listItem.gameObject.SetActive(true);
				itemsActive.Add(listItem);
			}
		}
	}

	public void Recycle(DynamicListItem item)
	{
		item.gameObject.SetActive(false);
		itemPool.Enqueue(item);
		// Does not touch dictCellIndex, so callers keep it in step themselves, as UpdateScrollView
		// does.
		itemsActive.Remove(item);
	}

	private void OnDestroy()
	{
		scrollBar.onValueChanged.RemoveListener(OnScroll);
	}
}
