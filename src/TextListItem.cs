/*
 * List cell that shows a string. _GetSize measures the wrapped height of the text at the label's
 * current width, with vertical overflow allowed. SetDynamicData assigns the text and then lets the
 * base class store the data and size.
 */
using Cysharp.Text;
using UnityEngine;
using UnityEngine.UI;

public class TextListItem : DynamicListItem
{
	public Text text;

	public override Vector2 _GetSize(object itemData)
	{
		// Non-string data becomes null through the as cast.
		string content = itemData as string;

		float contentWidth = text.rectTransform.rect.size.x;

		TextGenerationSettings settings = text.GetGenerationSettings(new Vector2(contentWidth, 0f));
		settings.verticalOverflow = VerticalWrapMode.Overflow;
		settings.horizontalOverflow = HorizontalWrapMode.Wrap;

		float contentHeight = text.cachedTextGeneratorForLayout.GetPreferredHeight(content, settings);

		Vector2 nsize = new Vector2(contentWidth, contentHeight);

		return nsize;
	}

	public override void SetDynamicData(object itemData, Vector2 size)
	{
		string content = itemData as string;

		text.text = content;

		base.SetDynamicData(itemData, size);
	}
}
