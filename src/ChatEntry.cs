using UnityEngine;

/// <summary>
/// A chat line with fade state; new entries default to mine, available and fully opaque.
/// </summary>
[System.Serializable]
public class ChatEntry
{
	public string sender;

	public string text;

	public System.Boolean mine;

	public System.Boolean isAvailable;

	public System.Single offsetY;

	public System.Single alphaValue;

	public System.Single lifeSpan;

	public ChatEntry()
	{
		sender = string.Empty;

		text = string.Empty;

		mine = true;

		isAvailable = true;

		alphaValue = 1;
	}
}
