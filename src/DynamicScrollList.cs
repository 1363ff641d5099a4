/*
 * Shows a long list in a ScrollRect by creating objects only for the items that fall inside the
 * visible window along one axis. The content is first sized to fit every item, padding and spacing
 * included. Each scrollbar change then works out which items overlap the window and lays out only
 * those. Visible item objects sit in an active list, and hidden ones wait in a queue for reuse.
 * RefreshList does the sizing and then the layout for the current scrollbar value, while setting
 * LayoutType moves the listener to the other axis's scrollbar. RegisterScrollEvent reads
 * m_ScrollView, which Start fills in when it is unassigned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class DynamicScrollList : DynamicListBase
{
    [SerializeField]
    private RectTransform.Axis m_LayoutType = RectTransform.Axis.Vertical;
    public ScrollRect m_ScrollView;
    public RectTransform.Axis LayoutType
    {
        get { return m_LayoutType; }
        set
        {
            if (value != m_LayoutType)
            {
                m_LayoutType = value;
                m_bForceRelayout = true;
                // Moves the value-change listener to the scrollbar of the new axis.
                RegisterScrollEvent();
            }
        }
    }

    public RectOffset m_Padding;
    public float m_Spacing;
    Scrollbar mCurrentScrollbar;

    /// <summary>
    /// Hidden items waiting for reuse; m_Pool holds the active ones, where entry i shows the i-th
    /// visible item.
    /// </summary>
    private Queue<DynamicListItem> m_pPool = new Queue<DynamicListItem>();
    private List<DynamicListItem> m_Pool = new List<DynamicListItem>();

    // Use this for initialization
    void Start()
    {
        if (m_ScrollView == null)
        {
            m_ScrollView = GetComponent<ScrollRect>();
        }

        RegisterScrollEvent();
    }

    public void RegisterScrollEvent()
    {
        // Unhooking the old scrollbar first stops a switch of axis from leaving both scrollbars
        // driving the list.
        if (mCurrentScrollbar != null)
        {
            mCurrentScrollbar.onValueChanged.RemoveListener(OnScrollBarValueChange);
        }

        if (m_LayoutType == RectTransform.Axis.Vertical)
        {
            mCurrentScrollbar = m_ScrollView.verticalScrollbar;
        }
        else
        {
            mCurrentScrollbar = m_ScrollView.horizontalScrollbar;
        }

        // The ScrollRect needs a scrollbar assigned for the current axis.
        mCurrentScrollbar.onValueChanged.AddListener(OnScrollBarValueChange);
    }

    public override void RefreshList()
    {
        _UpdateList();
        OnScrollBarValueChange(mCurrentScrollbar.value);
    }

    public void _UpdateList()
    {
        // Adds up both components of every item size, but only the one along the layout axis is
        // used below; for two items 100 tall with top and bottom padding of 10 and spacing 5, y
        // becomes 10+200+10+5 = 225.
        Vector2 totalSize = new Vector2(m_Padding.left, m_Padding.top);
        foreach (Vector2 itemSize in _ItemSizes)
        {
            totalSize += itemSize;
        }

        totalSize += new Vector2(m_Padding.right, m_Padding.bottom);

        if (_ItemSizes.Count > 0)
        {
            totalSize += new Vector2(m_Spacing, m_Spacing) * (_ItemSizes.Count - 1);
        }

        // The cross axis of the content is set to the viewport size rather than to the summed item
        // sizes.
        Rect viewport = m_ScrollView.viewport.rect;
        if (m_LayoutType == RectTransform.Axis.Vertical)
        {
            m_ScrollView.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, totalSize.y);
            m_ScrollView.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, viewport.width);
        }
        else
        {
            m_ScrollView.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, viewport.height);
            m_ScrollView.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, totalSize.x);
        }
    }

    void OnScrollBarValueChange(float val)
    {
        Scrollbar.Direction direction = mCurrentScrollbar.direction;

        if (m_LayoutType == RectTransform.Axis.Vertical)
        {
            float itemFullSize = m_ScrollView.content.rect.height;
            float viewPortSize = m_ScrollView.viewport.rect.height;

            // Flips the value so that 0 always means the start of the list; with content 1000,
            // viewport 200 and a value of 0.75 on a BottomToTop bar, val becomes 0.25, so the
            // window spans 200 to 400.
            if (direction == Scrollbar.Direction.BottomToTop)
            {
                val = 1f - val;
            }

            float minView = (itemFullSize - viewPortSize) * val;
            float maxView = minView + viewPortSize;
            _RefreshList(minView, maxView, m_Padding.top);
        }
        else
        {
            float itemFullSize = m_ScrollView.content.rect.width;
            float viewPortSize = m_ScrollView.viewport.rect.width;

            if (direction == Scrollbar.Direction.RightToLeft)
            {
                val = 1f - val;
            }

            float minView = (itemFullSize - viewPortSize) * val;
            float maxView = minView + viewPortSize;
            _RefreshList(minView, maxView, m_Padding.left);
        }
    }

    public void _RefreshList(float minView, float maxView, float headSize)
    {
        // Walks the items from the head padding. An item matches when its far edge is at or past
        // minView and its start is at or before maxView, so an item that only touches the window
        // still counts. Each match is kept as (start offset, index), with the index stored as a
        // float.
        float current = headSize;
        int itemIndex = _ItemSizes.Count;
        List<Vector2> matchedList = new List<Vector2>();

        for (int i = 0; i < itemIndex; i++)
        {
            float localPos = 0.0f;
            if (m_LayoutType == RectTransform.Axis.Vertical)
            {
                localPos = current + _ItemSizes[i].y;
            }
            else
            {
                localPos = current + _ItemSizes[i].x;
            }

            if (localPos >= minView && current <= maxView)
            {
                matchedList.Add(new Vector2(current, i));
            }

            current = localPos + m_Spacing;
        }

        int matchedCount = matchedList.Count;
        // Grows or shrinks the active list to exactly the number of visible items.
        if (m_Pool.Count < matchedCount)
        {
            spawn(matchedCount - m_Pool.Count);
        }

        if (m_Pool.Count > matchedCount)
        {
            int removeFromPool = m_Pool.Count - matchedCount;
            for (int i = 0; i < removeFromPool; i++)
            {
                despawn(m_Pool[m_Pool.Count - 1]);
            }
        }

        for (int i = 0; i < matchedCount; i++)
        {
            DynamicListItem item = m_Pool[i];
            Vector2 millMatchData = matchedList[i];
            int dataIndex = (int)millMatchData.y;
            // The cross-axis position comes from the template. On the vertical axis the offset is
            // negated, because anchored y decreases going down.
            Vector2 templatePos = m_ItemTemplate.rectTransform.anchoredPosition;
            item.SetDynamicData(_ItemDatas[dataIndex], _ItemSizes[dataIndex]);
            if (m_LayoutType == RectTransform.Axis.Vertical)
            {
                item.rectTransform.anchoredPosition = new Vector2(templatePos.x, -1f * millMatchData.x);
            }
            else
            {
                item.rectTransform.anchoredPosition = new Vector2(millMatchData.x, templatePos.y);
            }
        }
    }

    public void spawn(int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            if (m_pPool.Count == 0)
            {
                // New clones go under the same parent as the template and are switched on.
                DynamicListItem cell = Instantiate(m_ItemTemplate, m_ItemTemplate.transform.parent, false);
                cell.gameObject.SetActive(true);
                m_Pool.Add(cell);
            }
            else
            {
                DynamicListItem cell = m_pPool.Dequeue();
                cell.gameObject.SetActive(true);
                m_Pool.Add(cell);
            }
        }
    }

    public void despawn(DynamicListItem item)
    {
        // Hides the item and queues it for reuse before taking it out of the active list.
        item.gameObject.SetActive(false);
        m_pPool.Enqueue(item);
        m_Pool.Remove(item);
    }

    void OnDestroy()
    {
        // Unhooks the scrollbar so it no longer calls back into this list.
        mCurrentScrollbar.onValueChanged.RemoveListener(OnScrollBarValueChange);
    }
}
