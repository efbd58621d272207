/*
 * Resizes a Text's rect to its preferred width and height; null is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ReSizeText
{
	public static void ReSizeText(Text txt)
	{
		if (txt != null) {
			txt.rectTransform.sizeDelta = new Vector2(txt.preferredWidth,txt.preferredHeight);
		}
	}
}
