/*
 * A list item that reports its item transform's current rect size for any data and hands the data
 * to the base.
 */
using UnityEngine;

public class LuaCustomUIItem : DynamicListItem
{
    public RectTransform item;

    public override Vector2 _GetSize(object data)
    {
        float width = item.rect.size.x;
        float height = item.rect.size.y;
        return new Vector2(width, height);
    }

    public override void _SetData(object data, Vector2 size)
    {
        base._SetData(data, size);
    }
}
