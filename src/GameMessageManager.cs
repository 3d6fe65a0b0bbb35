using System;
using UnityEngine;

/// <summary>
/// Sends game messages to all peers, the other peers or this one; on arrival each is posted as
/// ReceivedNormalMessage, ReceivedNotificationMessage or ReceivedWarningMessage with its text.
/// </summary>
[Serializable]
[RequireComponent(typeof(NetworkView))]
public class GameMessageManager : MonoBehaviour
{
	public static GameMessageManager instance;

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void SendGameMessage(GameMessageModel message, SendingMessageMode mode)
	{
		if (mode == SendingMessageMode.Self)
			ReceiveGameMessage((int)message.messageType, message.messageText);
		else
			networkView.RPC("ReceiveGameMessage", mode == SendingMessageMode.All ? RPCMode.All : RPCMode.Others, (int)message.messageType, message.messageText);
	}

	/// <summary>
	/// The notification name is built from the type, e.g. Warning gives "ReceivedWarningMessage".
	/// </summary>
	[RPC]
	public virtual void ReceiveGameMessage(int messageType, string messageText)
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "Received" + (GameMessageType)messageType + "Message", messageText);
	}
}
