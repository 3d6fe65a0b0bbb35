/*
 * Bundles a message's sender object, type and text. The constructor's default values are
 * overwritten at once, so the fields end up holding exactly the arguments.
 */
using UnityEngine;

[System.Serializable]
public class GameMessageModel
{
	public GameObject messageSender;

	public GameMessageType messageType;

	public string messageText;

	public GameMessageModel(GameObject messageSender, GameMessageType messageType, string messageText)
	{
		this.messageType = GameMessageType.Normal;

		this.messageText = string.Empty;

		this.messageSender = messageSender;

		this.messageType = messageType;

		this.messageText = messageText;
	}
	public new virtual void Main()
	{
	}
}
