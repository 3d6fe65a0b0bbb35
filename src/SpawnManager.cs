/*
 * Spawns each player's character across the network. When the level loads, each peer sends the
 * server its team and pet type, directly when it is the server and by RPC otherwise. The server
 * picks a spawn point and sends a buffered SpawnPlayer to every peer. Only the peer whose id
 * matches the team instantiates the character. The prefab list must be sized and filled before
 * spawning, and a disconnect clears that player's buffered calls and objects.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(NetworkView))]
public class SpawnManager : MonoBehaviour
{
	public static SpawnManager instance;
	
	private GameObject[] characterPrefabList;

	public SpawnManager()
	{
	}

	public virtual void Awake()
	{
		instance = (SpawnManager)FindObjectOfType(typeof(SpawnManager));
	}

	public virtual void OnApplicationQuit()
	{
		instance = null;
	}
	
	public virtual void Start()
	{
		String rand = DateTime.Now.Ticks.ToString();
		// Seeds Unity's random generator from the last eight digits of the current tick count,
		// which always fit in an int: ticks ending in 12345678 give seed 12345678.
		UnityEngine.Random.seed = int.Parse(rand.Substring(rand.Length-8, 8));
	}

	// ----------------------------------------------------------------------
	// Sets the size of the prefab list
	// ----------------------------------------------------------------------
	public virtual void SetCharacterPrefabListLength(int listLength)
	{
		// Must run before SetCharacterPrefabIntoList; calling it again discards prefabs already
		// set.
		characterPrefabList = new GameObject[listLength];
	}
	
	// ----------------------------------------------------------------------
	// Sets a prefab in the list
	// ----------------------------------------------------------------------
	public virtual void SetCharacterPrefabIntoList(int index, GameObject characterPrefab)
	{
		characterPrefabList[index] = characterPrefab;
	}

	// ----------------------------------------------------------------------
    // Spawn a player
    // ----------------------------------------------------------------------
	public virtual void OnNetworkLoadedLevel()
	{
        // The local player's network id, parsed as a number, serves as the team; SpawnPlayer
        // compares against it to decide which peer instantiates.
        int team = int.Parse(Network.player.ToString());
		int characterType = PlayerManager.instance.GetPetType();
		
		if (Network.isServer)
		{
			AskServerSpawnPlayer(team, characterType);
		}
		else
		{
			networkView.RPC("AskServerSpawnPlayer", RPCMode.Server,
				team, characterType);
		}
	}
	
	[RPC]
	public virtual void AskServerSpawnPlayer(int team, int characterType)
	{
		// With no prefab list only negative types are rejected here; SpawnPlayer repeats the full
		// check on each peer.
		if (characterType < 0 || (characterPrefabList != null && characterType >= characterPrefabList.Length))
			return;
		// Spawn points are drawn from team 0 whatever team is passed.
		Vector3 spawnPosition = GetPlayerSpawnPoint(0).transform.position;
		// Buffered so that peers joining later also run SpawnPlayer for this character.
		networkView.RPC("SpawnPlayer", RPCMode.AllBuffered, team, characterType, spawnPosition); // Spawn to all players
	}
	
	[RPC]
	public virtual void SpawnPlayer(int team, int characterType, Vector3 spawnPosition)
	{
		int thisTeam = int.Parse(Network.player.ToString());
		
		if (characterPrefabList == null || characterType < 0 || characterType >= characterPrefabList.Length)
			return;
		
		// Only the owning peer instantiates, and Network.Instantiate replicates the object to the
		// others. The team doubles as the network group, which OnPlayerDisconnected clears by the
		// same number.
		if(thisTeam == team)
			Network.Instantiate(characterPrefabList[characterType], spawnPosition, 
				transform.rotation, team);
	}

    // ----------------------------------------------------------------------
	// Gets the player spawn point.
    // ----------------------------------------------------------------------
	/// <summary>
	/// Gets the spawnpoint for local player, selected by team
	/// </summary>
	/// <returns>
	/// Spawnpoint GameObject
	/// </returns>
	/// <param name='team'>
	/// Team.
	/// </param>
	public virtual GameObject GetPlayerSpawnPoint(int team)
	{
		GameObject[] spawnPointsAll = GameObject.FindGameObjectsWithTag("SpawnPoint");
		ArrayList spawnPointCandidates = new ArrayList();
		
		foreach(GameObject spawnPointObject in spawnPointsAll)
		{
			SpawnPoint spawnPointValue = (SpawnPoint)spawnPointObject.GetComponent(typeof(SpawnPoint));
			if (!spawnPointValue.GetIsPowerUp() && spawnPointValue.GetTeam() == team)
				spawnPointCandidates.Add(spawnPointObject);
		}
	
		// With no matching spawn point, Random.Range(0, 0) returns 0 and indexing the empty list
		// throws.
		int rand = UnityEngine.Random.Range(0, spawnPointCandidates.Count);
		return spawnPointCandidates[rand] as GameObject;
	}
	
	public virtual String GetPlayerNameFromNetwork(NetworkPlayer player)
	{	
		GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Player");
		int length = gameObjects.Length;
		for (int i=0; i<length; i++)
		{
			GameObject go = gameObjects[i];
			if (go.networkView.owner==player)
			{
				return PocoGame.GetPlayerName(go);
			}
		}
		// Null when the player owns no Player-tagged object; the leave message then reads " has
		// left the game." with no name.
		return null;
	}
	
	/// <summary>
	/// Raises the player disconnected event, used to clear traffic for disconnected player.
	/// </summary>
	/// <param name='player'>
	/// Player NetworkPlayer.
	/// </param>
	public virtual void OnPlayerDisconnected(NetworkPlayer player) {
		// The name is looked up before the player's objects are destroyed below, while they can
		// still be found.
		String playerName = GetPlayerNameFromNetwork(player);
		GameMessageModel message = new GameMessageModel(gameObject, GameMessageType.Notification, playerName+" has left the game.");
		GameMessageManager.instance.SendGameMessage(message, SendingMessageMode.All);
		
		// Removes buffered RPCs in the player's group and those the player sent in that group and
		// in group 0, then destroys the player's network objects.
		Network.RemoveRPCsInGroup(int.Parse(player.ToString()));
		Network.RemoveRPCs(player, int.Parse(player.ToString()));
		Network.RemoveRPCs(player, 0);
		Network.DestroyPlayerObjects(player);
	}
	
	/// <summary>
	/// Raises the disconnected from server event. Placeholder.
	/// </summary>
	/// <param name='info'>
	/// Info.
	/// </param>
	public virtual void OnDisconnectedFromServer(NetworkDisconnection info) {
	}

	public virtual void Main()
	{
		if (instance == null)
			Debug.Log("Could not locate a SpawnManager object. You have to have exactly one SpawnManager in the scene.");
	}
}
