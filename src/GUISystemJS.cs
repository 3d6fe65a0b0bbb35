using System;
using UnityEngine;

/// <summary>
/// Labels with a drop shadow. The game draws each clickable text as an empty GUI.Button with a
/// shadowed label over it, so a label of font size s is 2 × s high and starts at the origin of the
/// current group, the same rect as its button.
/// </summary>
[Serializable]
public class GUISystemJS
{
	/// <summary>
	/// One label at the group's origin, width wide and 2 × size high; w and h bound the area it may
	/// cover (the callers pass the screen size).
	/// </summary>
	public static void ShowLabel(float w, float h, string text, int size, float width, Font font, TextAnchor anchor, Color textColor, Color shadowColor, float shadowOffset, bool wordWrap = false)
	{
		GUI.BeginGroup(new Rect(0, 0, w, h));
		DrawShadowed(new Rect(0, 0, width, size*2), text, NewStyle(size, font, anchor, wordWrap), textColor, shadowColor, shadowOffset);
		GUI.EndGroup();
	}
	
	/// <summary>
	/// One row per label, spacing between rows, the whole list centred in a w × h area. A button
	/// column laid out the same way in the same area, e.g. InGameHUD's volume arrows, lines up row
	/// for row.
	/// </summary>
	public static void ShowListOfLabels(float w, float h, string[] labels, int size, float spacing, float width, Font font, TextAnchor anchor, Color textColor, Color shadowColor, float shadowOffset)
	{
		float rowHeight = size*2;
		float x = (w - width)*0.5f;
		float y = (h - labels.Length*rowHeight - (labels.Length - 1)*spacing)*0.5f;
		GUIStyle style = NewStyle(size, font, anchor, false);
		for (int i = 0; i < labels.Length; i++)
			DrawShadowed(new Rect(x, y + i*(rowHeight + spacing), width, rowHeight), labels[i], style, textColor, shadowColor, shadowOffset);
	}
	
	private static GUIStyle NewStyle(int size, Font font, TextAnchor anchor, bool wordWrap)
	{
		GUIStyle style = new GUIStyle();
		style.font = font;
		style.fontSize = size;
		style.alignment = anchor;
		style.wordWrap = wordWrap;
		return style;
	}
	
	// The shadow first, shifted down and right by shadowOffset, then the text over it.
	private static void DrawShadowed(Rect rect, string text, GUIStyle style, Color textColor, Color shadowColor, float shadowOffset)
	{
		style.normal.textColor = shadowColor;
		GUI.Label(new Rect(rect.x + shadowOffset, rect.y + shadowOffset, rect.width, rect.height), text, style);
		style.normal.textColor = textColor;
		GUI.Label(rect, text, style);
	}
}
