/*
 * Spawns each networked player at a random spawn point once the level loads. Each peer asks the
 * server, and the server sends a buffered SpawnPlayer RPC to all peers. Only the peer whose
 * network ID matches instantiates its prefab, using that ID as the network group. A disconnect
 * clears that group's RPCs and objects, and losing the server loads the menu.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(NetworkView))]
public class SpawnPrefab : MonoBehaviour
{
	public Transform playerPrefab;

	public SpawnPrefab()
	{
	}

	public virtual void Start()
	{
		var ticks = System.DateTime.Now.Ticks.ToString();
		// Seeds Random with the last eight digits of the tick count, which always fit in an int.
		UnityEngine.Random.seed = int.Parse(ticks.Substring(ticks.Length - 8, 8));
	}

	public virtual void OnNetworkLoadedLevel()
	{
		var myID = int.Parse(Network.player.ToString());

		if (Network.isServer)
		{
			AskServerSpawnPlayer(myID);
		}
		else
		{
			networkView.RPC("AskServerSpawnPlayer", RPCMode.Server, myID);
		}
	}

	[RPC()]
	public virtual void AskServerSpawnPlayer(int team)
	{
		// The point always comes from team 0, and the team argument carries the requesting peer's
		// ID.
		var spawnPoint = GetPlayerSpawnPoint(0).transform.position;

		networkView.RPC("SpawnPlayer", RPCMode.AllBuffered, team, spawnPoint);
	}

	[RPC()]
	public virtual void SpawnPlayer(int team, Vector3 spawnPosition)
	{
		var myID = int.Parse(Network.player.ToString());

		if (myID != team) return;

		Network.Instantiate(playerPrefab, spawnPosition, transform.rotation, team);
	}

	public virtual GameObject GetPlayerSpawnPoint(int team)
	{
		var spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");

		var goodSpawnPoints = new System.Collections.ArrayList();

		SpawnPoint sp;

		foreach (var spawnPointObject in spawnPoints)
		{
			sp = (SpawnPoint) spawnPointObject.GetComponent(typeof(SpawnPoint));

			if (sp.GetIsPowerUp()) continue;

			if (sp.GetTeam() != team) continue;

			goodSpawnPoints.Add(spawnPointObject);
		}

		// With no matching points, Count is 0 and the index lookup throws.
		var index = UnityEngine.Random.Range(0, goodSpawnPoints.Count);

		return (GameObject)goodSpawnPoints[index];
	}

	public virtual void OnPlayerDisconnected(NetworkPlayer player)
	{
		Network.RemoveRPCsInGroup(int.Parse(player.ToString()));

		Network.RemoveRPCs(player, int.Parse(player.ToString()));

		Network.RemoveRPCs(player, 0);

		Network.DestroyPlayerObjects(player);
	}

	public virtual void OnDisconnectedFromServer(NetworkDisconnection info)
	{
		var go = new GameObject();

		go.name = "ShowConnectGui";

		UnityEngine.Object.DontDestroyOnLoad(go);

		Application.LoadLevel("Menu");
	}
	public new virtual void Main()
	{
	}
}
