using UnityEngine;

/// <summary>
/// A cell of a dynamic list: it reports the size its data needs and shows the data it is given at
/// that size.
/// </summary>
public class DynamicListItem : MonoBehaviour
{
    public RectTransform rectTransform
    {
        get { return transform as RectTransform; }
    }

    /// <summary>
    /// The size a cell needs for the data; by default the cell's own size, whatever the data.
    /// </summary>
    public virtual Vector2 _GetSize(object data)
    {
        return rectTransform.rect.size;
    }

    /// <summary>
    /// Shows the data: the cell takes the size worked out for it.
    /// </summary>
    public virtual void _SetData(object data, Vector2 size)
    {
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
    }

    public virtual void SetDynamicData(object data, Vector2 size)
    {
        _SetData(data, size);
    }
}
