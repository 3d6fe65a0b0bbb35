using System;
using UnityEngine;

/// <summary>
/// This is the PowerUp Manager that deals with spawning power ups.
/// </summary>

[Serializable]
public class PowerUpManager : MonoBehaviour
{
	
	public static PowerUpManager instance;

	/// <summary>
	/// The power up prefabs to spawn.
	/// </summary>
	
	public Transform[] powerUpPrefabs;
	
	/// <summary>
	/// Time elapsed since the last spawn check.
	/// </summary>

	public float timer;
	
	/// <summary>
	/// The interval between each spawn.
	/// </summary>

	public float spawnInterval;

	private GameManager gameManager;

	private GameMessageManager gameMessageManager;

	public PowerUpManager()
	{
		// Default of 15 seconds. An inspector value overrides it.
		spawnInterval = 15;
	}

	public virtual void OnApplicationQuit()
	{
		instance = null;
	}

	/// <summary>
	/// Clients disable the component so Update never runs there. Update also checks
	/// Network.isServer, so a component never connected does no spawning either.
	/// </summary>
	public virtual void Start()
	{
		if(Network.isClient)
			enabled = false;
		else
			enabled = true;
		
		gameManager = GameManager.instance;
		
		gameMessageManager = GameMessageManager.instance;
	}
	
	public virtual void Update()
	{
		if (Network.isServer)	// Spawning is done in server only
		{
			if (IsGameStarted())
			{
				// The timer advances only while at least one client is connected.
				timer += Time.deltaTime;
			
				if (timer > spawnInterval)
				{
					// If a power-up is still present, the timer resets without spawning, so the
					// next try comes a full interval later.
					if (GameObject.FindGameObjectsWithTag("PowerUp").Length == 0)
					{
						GameObject spawnPoint = GetPowerUpSpawnPoint(0);
						// The integer Range excludes its max, so this gives a valid index unless
						// the array is empty.
						int powerupType = UnityEngine.Random.Range(0, powerUpPrefabs.Length);			
						// Group 0 is used for the instantiate, so the instantiation is buffered in
						// that group.
						Network.Instantiate(powerUpPrefabs[powerupType], spawnPoint.transform.position,
							spawnPoint.transform.rotation, 0);
					
						GameMessageModel message = new GameMessageModel(gameObject, GameMessageType.Notification, "New power-up!");
						gameMessageManager.SendGameMessage(message, SendingMessageMode.All);
					}
					timer = 0;
				}
			}
		}
	}

	/// <summary>
	/// Checks whether the game has started.
	/// </summary>
	/// <returns>
	/// true if the game is in progress, false otherwise
	/// </returns>
	public virtual bool IsGameStarted()
	{
		// Counts connections only, so on the host this is true once any client joins, whatever the
		// match state.
		return Network.connections.Length > 0;
	}

	/// <summary>
	/// Gets the power up spawn point.
	/// </summary>
	/// <returns>
	/// The power up spawn point.
	/// </returns>
	/// <param name='team'>
	/// Team.
	/// </param>
	public virtual GameObject GetPowerUpSpawnPoint(int team)
	{
		GameObject[] spawnPointsAll = GameObject.FindGameObjectsWithTag("PowerUpSpawnPoint");
		UnityScript.Lang.Array spawnPointCandidates = new UnityScript.Lang.Array();
		foreach(GameObject spawnPointObject in spawnPointsAll)
		{
			SpawnPoint spawnPointValue = spawnPointObject.GetComponent<SpawnPoint>();
			if (spawnPointValue.GetIsPowerUp() && spawnPointValue.GetTeam() == team)
				spawnPointCandidates.Add(spawnPointObject);
		}
	
		// With no candidates Range(0,0) returns 0, never negative. Indexing the empty array then
		// fails.
		int rand = UnityEngine.Random.Range(0, spawnPointCandidates.Count);
		if (rand<0)
			enabled = false; // no spawn points, so don't modify anything.
		return spawnPointCandidates[rand] as GameObject;
	}

	// MAIN
	public virtual void Main()
	{
		instance = FindObjectOfType(typeof(PowerUpManager)) as PowerUpManager;

		if (instance == null) Debug.Log("Could not locate an PowerUpManager object. You have to have exactly one PowerUpManager in the scene.");
	}
}
