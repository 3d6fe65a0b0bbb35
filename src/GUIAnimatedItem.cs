using System;
using UnityEngine;

/// <summary>
/// An animated picture for the GUI: where it is drawn and the frame sequence it shows.
/// </summary>
[Serializable]
public class GUIAnimatedItem
{
	public Rect animationPosition;
	public AnimatedTexture texture = new AnimatedTexture();
}
