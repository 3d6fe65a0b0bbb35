using System;
using UnityEngine;

/// <summary>
/// A frame sequence kept in one texture sheet: columns × rows frames of equal size, read left to
/// right and top to bottom, shown at framesPerSecond and looping. A 1 × 1 sheet is a still image.
/// </summary>
[Serializable]
public class AnimatedTexture
{
	public Texture2D texture;
	public int columns = 1;
	public int rows = 1;
	public float framesPerSecond = 10;
	private float startTime;
	
	// Restarts the sequence at its first frame.
	public virtual void Initialize()
	{
		startTime = Time.time;
	}
	
	// The frame shown now, counted from Initialize. E.g. 10 fps on a 2 × 2 sheet: 0.35 s in gives
	// frame 3, 0.45 s gives frame 0 again.
	public virtual int GetCurrentFrame()
	{
		return Mathf.FloorToInt((Time.time - startTime)*framesPerSecond) % (columns*rows);
	}
}
