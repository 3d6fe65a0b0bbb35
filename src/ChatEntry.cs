/*
 * One chat line with its sender, text and display state. A new entry starts as mine, available and
 * fully opaque.
 */
using UnityEngine;

[System.Serializable]
public class ChatEntry
{
	public string sender;

	public string text;

	public bool mine;

	public bool isAvailable;

	public float offsetY;

	public float alphaValue;

	public float lifeSpan;

	public ChatEntry()
	{
		sender = string.Empty;

		text = string.Empty;

		mine = true;

		isAvailable = true;

		alphaValue = 1;
	}
}
