using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class OrbPowerUp : MonoBehaviour {

	// Character controller for the spawned orb
	public CharacterController characterController;
	// falling speed
	public float fallingSpeed=0.05f;
	// lifespan of the orb
	public float lifeSpan=15;
	// quantity of this pickup
	public int quantity = 1;
	
	// reference to the GameMessageManager object , to manage the msg
	private GameMessageManager gameMessageManager;
	// set by the first pickup, so the orbs are handed out once
	private bool isCollected;
	
	/// <summary>
	/// The pickup removes itself over the network after lifeSpan seconds unless collected first.
	/// </summary>
	public virtual IEnumerator Start () {
		characterController		=	GetComponent <CharacterController>();
		
		// get gameMessage manager instance
		gameMessageManager		=	GameMessageManager.instance;
		yield return new WaitForSeconds ( lifeSpan );
		DestroyNetworkObject ();
	}
	
	[RPC]
	public virtual void SetQuantity ( int quantity ) {
		this.quantity	=	quantity;
		
		// Size grows 0.1 per orb and is capped at 0.3, so a pickup of 3 or more orbs looks the
		// same as one of exactly 3.
		var scale	=	quantity * 0.1f;
		
		if ( scale > 0.3f ) {
			scale	=	0.3f;
		}
		

		transform.localScale	=	new Vector3 ( scale , scale ,scale );
	}
	
	
	/// <summary>
	/// The controller is removed once the pickup lands, which also stops this Update from moving it
	/// again.
	/// </summary>
	public virtual void Update () {
		// if the character controller is NOT null , means this is still spawning orb
		if ( characterController ) {
			// if the orb isn't grounded
			if ( !IsGrounded() ) {
				// keep falling
				characterController.Move ( new Vector3 ( 0 , -fallingSpeed , 0 ) );
			}
			// if the orb is grounded
			else {
				// destroy the character controller
				Destroy ( characterController );
				// set this script disabled
				enabled			=	false;
			}
		}
	}
	
	
	// check is the orb landed on the ground or not
	public virtual bool IsGrounded () {
		return ( characterController.collisionFlags & CollisionFlags.Below ) != 0;
	}
	
	
	public virtual void DestroyNetworkObject () {
		// Clears buffered RPCs before destroying so players joining later do not replay calls for
		// a removed object.
		Network.RemoveRPCs	(	networkView.viewID );
		Network.Destroy		(	gameObject );
	}
	
	
	// try to collect the orb for the player who entered it
	public virtual void OnTriggerEnter ( Collider other ) {
		// if this gameobject's network is mine
		if ( networkView.isMine ) {
			
			Wallet otherWallet=	null;
			// CheckCollision
			if ( other.CompareTag ( "Player" ) && !isCollected ) {
				isCollected		=	true;
				otherWallet		=	other.gameObject.GetComponentInChildren ( typeof(Wallet) ) as Wallet;
				
				// invoke rpc from the player script to add power
				otherWallet.networkView.RPC ( "CollectOrb" , RPCMode.All , quantity );
				
				// destroyNetworkObject
				DestroyNetworkObject ();
			}
		}
	}
	
	
	public virtual void Main () {}
}
