using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the round in the arena. The host watches the orb counts and the clock, and tells every
/// peer when a player wins, when the round resets and when sudden death starts.
/// </summary>
[Serializable]
[RequireComponent(typeof(NetworkView))]
public class GameManager : MonoBehaviour
{
	public static GameManager instance;

	public GameObject ownerObject;		// the local player, set by Player_CameraRelative.SetUpPlayer
	public int orbNumRequiredToWin = 20;
	public float resetDelay = 10;		// seconds from a win to the next round
	public float roundDuration = 300;	// seconds of play before sudden death

	private GameManagerState currentState = GameManagerState.Idle;
	private float roundTimer;
	private bool isLeaving;

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void Start()
	{
		SoundManager.instance.SetupNotificationCenter();
		currentState = GameManagerState.Started;
	}

	/// <summary>
	/// Only the host (or a player who is not connected) judges the round. The first second of a
	/// round is skipped, as orb counts sent before the reset may still be on their way.
	/// </summary>
	public virtual void Update()
	{
		roundTimer += Time.deltaTime;
		if (Network.isClient || roundTimer < 1 || (currentState != GameManagerState.Started && currentState != GameManagerState.SuddenDeath))
			return;

		// Invulnerable players are tagged InvuPlayer for a while, and can win then too.
		foreach (string playerTag in new string[] {"Player", "InvuPlayer"})
			foreach (GameObject player in GameObject.FindGameObjectsWithTag(playerTag))
				if (player.GetComponentInChildren<Wallet>().GetCurrentOrb() >= orbNumRequiredToWin)
				{
					networkView.RPC("EndGame", RPCMode.All, player.name);
					return;
				}

		if (currentState == GameManagerState.Started && roundTimer >= roundDuration)
			networkView.RPC("SuddenDeathGame", RPCMode.All);
	}

	/// <summary>
	/// On every peer: the winner gets a win, the local player hears victory or defeat, and the
	/// host resets the round after resetDelay.
	/// </summary>
	[RPC]
	public virtual void EndGame(string winnerName)
	{
		SetState(GameManagerState.Ended);
		GameObject winner = GameObject.Find(winnerName);
		if (winner != null)
			winner.GetComponent<Player_CameraRelative>().AddWinCount();
		if (winner != null && winner == ownerObject)
			SoundManager.instance.PlayVictorySong();
		else
			SoundManager.instance.PlayDefeatSong();
		NotificationCenter.DefaultCenter().PostNotification(this, "OnGameEnded", winner);
		if (!Network.isClient)
			StartCoroutine(ResetGameAfterDelay());
	}

	public virtual IEnumerator ResetGameAfterDelay()
	{
		yield return new WaitForSeconds(resetDelay);
		networkView.RPC("ResetGame", RPCMode.All);
	}

	[RPC]
	public virtual void ResetGame()
	{
		currentState = GameManagerState.GameReset;
		foreach (Wallet wallet in FindObjectsOfType(typeof(Wallet)))
			wallet.SetCurrentOrb(0);
		NotificationCenter.DefaultCenter().PostNotification(this, "OnGameReset");
		SetState(GameManagerState.Started);
		roundTimer = 0;
	}

	/// <summary>
	/// Sent by the host when the round runs out of time; SoundManager also calls it for a player
	/// who loads the level during sudden death.
	/// </summary>
	[RPC]
	public virtual void SuddenDeathGame()
	{
		SetState(GameManagerState.SuddenDeath);
		NotificationCenter.DefaultCenter().PostNotification(this, "OnSuddenDeath");
	}

	/// <summary>
	/// The host keeps one buffered copy of the state, so a player who joins later gets it.
	/// </summary>
	private void SetState(GameManagerState state)
	{
		currentState = state;
		if (Network.isServer)
		{
			Network.RemoveRPCs(networkView.viewID);
			networkView.RPC("SetGameState", RPCMode.OthersBuffered, (int)state);
		}
	}

	[RPC]
	public virtual void SetGameState(int state)
	{
		currentState = (GameManagerState)state;
	}

	/// <summary>
	/// Leaves the room and loads the menu with the lobby open (the ShowConnectGui marker, as
	/// SpawnPrefab leaves it). Leaving sends OnDisconnectedFromServer, whose handlers may call
	/// this again.
	/// </summary>
	public virtual void GoToGameLobby()
	{
		if (isLeaving)
			return;
		isLeaving = true;
		if (Network.isServer)
			MasterServer.UnregisterHost();
		Network.Disconnect();
		if (GameObject.Find("ShowConnectGui") == null)
		{
			GameObject go = new GameObject();
			go.name = "ShowConnectGui";
			DontDestroyOnLoad(go);
		}
		Application.LoadLevel("Menu");
	}

	public virtual int GetOrbNumRequiredToWin()
	{
		return orbNumRequiredToWin;
	}

	public virtual GameManagerState GetCurrentGmState()
	{
		return currentState;
	}
}
