/*
 * Holds one player's name, wallet, camera component and ping, and orders players by their wallet's
 * current orb count.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PlayerModel : System.IComparable
{
	private string playerName;

	private Wallet playerWallet;

	private Player_CameraRelative playerCameraRelative;

	private int playerPing;

	#region GetterAndSetter

	public virtual void SetPlayerPing(int playerPing)
	{
		// A ping of -1 is stored as 0.
		if (playerPing == -1) playerPing = 0;

		this.playerPing = playerPing;
	}

	public virtual int GetPlayerPing() => playerPing;

	public virtual void SetPlayerCameraRelative(Player_CameraRelative playerCameraRelative) => this.playerCameraRelative = playerCameraRelative;

	public virtual Player_CameraRelative GetPlayerCameraRelative() => playerCameraRelative;

	public virtual void SetPlayerName(string playerName) => this.playerName = playerName;

	public virtual void SetPlayerWallet(Wallet playerWallet) => this.playerWallet = playerWallet;

	public virtual string GetPlayerName() => playerName;

	public virtual Wallet GetPlayerWallet() => playerWallet;

	#endregion

	public virtual int CompareTo(object other)
	{
		// Any object that is not a PlayerModel compares as equal.
		if (!(other is PlayerModel)) return 0;

		var playerModel = (PlayerModel)other;

		// Players with more orbs sort first, and equal counts fall back to name order. Example: 5
		// orbs against 3 returns -1, so the 5-orb player comes first. Both wallets must be set.
		if (playerWallet.GetCurrentOrb() == playerModel.GetPlayerWallet().GetCurrentOrb()) return playerName.CompareTo(playerModel.GetPlayerName());

		if (playerWallet.GetCurrentOrb() > playerModel.GetPlayerWallet().GetCurrentOrb()) return -1;

		return 1;
	}
	public new virtual void Main()
	{
	}
}
