using System;
using UnityEngine;

/// <summary>
/// Draws GUIAnimatedItems in OnGUI.
/// </summary>
[Serializable]
public class GUIAnimated
{
	/// <summary>
	/// Draws the item's current frame filling its animationPosition: the whole sheet is drawn
	/// scaled so one frame has the position's size, shifted so the current frame falls on the
	/// position, and clipped to it by a group.
	/// </summary>
	public static void DrawTexture(GUIAnimatedItem item)
	{
		Rect position = item.animationPosition;
		AnimatedTexture sheet = item.texture;
		int frame = sheet.GetCurrentFrame();
		GUI.BeginGroup(position);
		GUI.DrawTexture(new Rect(-(frame % sheet.columns)*position.width, -(frame / sheet.columns)*position.height, position.width*sheet.columns, position.height*sheet.rows), sheet.texture);
		GUI.EndGroup();
	}
}
