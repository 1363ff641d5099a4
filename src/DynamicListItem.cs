using UnityEngine;

/// <summary>
/// One view of a virtualised list: it measures an entry and shows it at the size measured.
/// </summary>
public class DynamicListItem : MonoBehaviour
{
	public RectTransform rectTransform => transform as RectTransform;

	/// <summary>
	/// Size an entry takes; the template's own size unless a subclass measures the data.
	/// </summary>
	public virtual Vector2 CalculateItemSzie(object itemData)
	{
		return rectTransform != null ? rectTransform.rect.size : Vector2.zero;
	}

	public virtual void _SetData(object itemData, Vector2 size)
	{
		SetDynamicData(itemData, size);
	}

	public virtual void SetDynamicData(object itemData, Vector2 size)
	{
		if (rectTransform != null)
		{
			rectTransform.sizeDelta = size;
		}
	}
}
