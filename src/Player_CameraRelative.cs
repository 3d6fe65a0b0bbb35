/*
 * Sets up a player instance created over the network and keeps the camera's horizontal axes for
 * camera-relative movement. On the owning machine, SetUpPlayer enables the control components and
 * hands the object to the HUD, minimap, chat and game manager. It also publishes the player's name
 * through buffered RPCs. On other machines it disables those components and destroys the local
 * camera and pivot. Remote machines build a name label through AddLabelForRemoteMachine.
 */
using System;
using UnityEngine;

[Serializable]
public class Player_CameraRelative : MonoBehaviour
{
	public GameObject ownerObject;
	public Transform objectLabelPrefab;
	public string playerName;
	public int winCount= 0;
	
	public Transform thisTransform;
	public Transform radarReference;
	public Transform pivotTransform;
	public Camera mainCamera;
	
	private Vector3 camForward;
	private Vector3 camRight;
	
	public void Awake()
	{
		thisTransform= transform;
		gameObject.layer= 8;
	}
	
	public void OnNetworkInstantiate(NetworkMessageInfo msg)
	{
		SetUpPlayer();
	}
	
	public void AddWinCount(){++winCount;}
	public int GetWinCount(){return winCount;}
	
	public void Update()
	{
		// Flattening before normalizing keeps both axes horizontal at any camera pitch. A pivot
		// looking straight down gives a zero forward vector.
		camForward= new Vector3(pivotTransform.forward.x, 0, pivotTransform.forward.z).normalized;
		camRight= new Vector3(pivotTransform.right.x, 0, pivotTransform.right.z).normalized;
	}
	
	public Vector3 GetCameraForward(){return camForward;}
	public Vector3 GetCameraRight(){return camRight;}
	
	[RPC]
	public void SetPlayerName(string playerName){this.playerName= playerName;}
	public string GetPlayerName(){return playerName;}
	
	/// <summary>
	/// Counts other Player-tagged objects with the same name, skipping ownerObject. Every tagged
	/// object needs this component.
	/// </summary>
	public int TotalDuplicateNameFound()
	{
		int total= 0;
		GameObject[] players= GameObject.FindGameObjectsWithTag("Player");
		
		for(int i=0; i < players.Length; ++i)
		{
			if(players[i] != ownerObject)
			{
				if(playerName == ((Player_CameraRelative) players[i].GetComponent(typeof(Player_CameraRelative))).GetPlayerName())
					++total;
			}
		}
		
		return total;
	}
	
	public void SetUpPlayer()
	{
		name= "player " + networkView.viewID;
		
		//Owner Player
		if(networkView.isMine)
		{	
			PlayerManager.instance.SetControlledObject(gameObject);
			SetupGamePlayerName();
			
			GameMessageManager.instance.SendGameMessage(new GameMessageModel(gameObject, GameMessageType.Notification, playerName + " has joined the game."), SendingMessageMode.Other);
			
			//Enable Player's component
			enabled= true;
			gameObject.GetComponentInChildren<MovementController>().enabled= true;
			gameObject.GetComponentInChildren<Dash>().enabled= true;
			gameObject.GetComponentInChildren<Wallet>().enabled= true;
			gameObject.GetComponentInChildren<Player>().enabled= true;
			gameObject.GetComponentInChildren<EmoticonGUI>().inputEnabled= true;
			gameObject.GetComponentInChildren<PocoExperience>().enabled= true;
			gameObject.GetComponentInChildren<ElementMarker>().enabled= true;
			
			mainCamera.GetComponentInChildren<Camera_CameraRelative>().enabled= true;
			pivotTransform.gameObject.GetComponentInChildren<CameraPivot_CameraRelative>().enabled= true;
			
			GameObject.Find("PlayerStatusGUI").GetComponent<PlayerStatus>().ownerObject=  gameObject;
			GameObject.Find("MedalSystemGUI").GetComponent<MedalSystemGUI>().ownerObject=  gameObject;
			GameManager.instance.ownerObject= gameObject;
			
			//Minimap
			GameObject.Find("MiniMap").GetComponent<MiniMap>().SetOwnerName(name);
			GameObject.Find("MiniMap").GetComponent<MiniMap>().SetCenterObject(radarReference);

			//chat functions
			Chat currentChatGUI= (Chat) GameObject.Find("Chat").GetComponent(typeof(Chat));
			currentChatGUI.enabled= true;
			currentChatGUI.SetCurrentPlayer(gameObject);
			
			InGameHUD playerStatus= (InGameHUD) GameObject.Find("PlayerStatusGUI").GetComponent(typeof(InGameHUD));
			playerStatus.enabled= true;
			playerStatus.SetCurrentPlayer(gameObject);
			
		}
		//Observer Player Machines
		else
		{
			enabled= false;
			gameObject.GetComponentInChildren<MovementController>().enabled= false;
			gameObject.GetComponentInChildren<Dash>().enabled= false;
			gameObject.GetComponentInChildren<Wallet>().enabled= false;
			gameObject.GetComponentInChildren<Player>().enabled= false;
			gameObject.GetComponentInChildren<EmoticonGUI>().inputEnabled= false;
			gameObject.GetComponentInChildren<PocoExperience>().enabled= false;
			gameObject.GetComponentInChildren<ElementMarker>().enabled= false;
			
			// Remote copies lose their camera and pivot, so each machine keeps only the camera of
			// its own player.
			Destroy(mainCamera);
			Destroy(pivotTransform.gameObject);
		}
	}
	
	public void SetupGamePlayerName()
	{
		// When the manager's id is "0", the name is built from the pet name and the view id
		// number; pet name P and number 12 give P_12.
		if(PlayerManager.instance.GetId() == "0")
			PlayerManager.instance.SetName(PlayerManager.instance.GetPetName() + "_" + GetNetworkViewIdNumber());
			
		SetPlayerName(PlayerManager.instance.GetName());
		
		// Buffered RPCs also reach machines that join later. The name goes out before the label
		// request, which copies playerName into the label.
		networkView.RPC("SetPlayerName", RPCMode.OthersBuffered, PlayerManager.instance.GetName());
		networkView.RPC("AddLabelForRemoteMachine", RPCMode.OthersBuffered);
	}
	
	/// <summary>
	/// Returns the second space-separated token of the view id text, so "A 12" gives "12". Text
	/// with no space makes split[1] throw.
	/// </summary>
	public string GetNetworkViewIdNumber()
	{
		string networkViewId= networkView.viewID.ToString();
		string[] split= networkViewId.Split(" "[0]);
		
		return split[1];
	}
	
	[RPC]
	public void AddLabelForRemoteMachine()
	{
		// Runs on other machines. The label is spawned at the player's pose and shows the
		// playerName held when the RPC arrives.
		Transform playerLabel= (Transform) Instantiate(objectLabelPrefab, transform.position, transform.rotation);
		playerLabel.guiText.text= playerName;
		
		ObjectLabel playerLabelScript= (ObjectLabel) playerLabel.GetComponent(typeof(ObjectLabel));
		playerLabelScript.SetTarget(name, true);
		playerLabelScript.enabled= true;
	}
}
