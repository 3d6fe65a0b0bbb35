using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PowerUp : MonoBehaviour {

	public PowerUpType currentPowerUpType;
	
	// reference to the GameMessageManager object , to manage the msg
	private GameMessageManager gameMessageManager;
	// set by the first pickup, so the power up is given once while its sound plays
	private bool isCollected;
	
	protected virtual void Start () {
		if ( currentPowerUpType == PowerUpType.Idle ) {
			Debug.Log ( "Please initial the power up state" );
		}
		
		// get gameMessage manager instance
		gameMessageManager	=	GameMessageManager.instance;
	}
	
	/// <summary>
	/// Runs as a coroutine so the pickup sound finishes before the object is removed.
	/// </summary>
	public virtual IEnumerator OnTriggerEnter ( Collider other ) {
		// find player
		if ( other.CompareTag ( "Player" ) && !isCollected ) {
			isCollected		=	true;
			// add the power up to player
			other.gameObject.GetComponentInChildren<Buff>().AddBuff( currentPowerUpType );
			
			// send game msg
			string powerUpText		=	null;
			switch ( currentPowerUpType ) {
				case PowerUpType.InfiniteDash:		powerUpText		=	"Infinite Dash" ;	break;
				case PowerUpType.DoubleJump:			powerUpText		=	"Double Jump" ;	break;
				case PowerUpType.DoubleDamage:		powerUpText		=	"Double Damage" ;	break;
			}
			
			// if this is my player than just got this item , then notify to me
			if ( other.gameObject.networkView.isMine ) {
				var playerName	=	PocoGame.GetPlayerName ( other.gameObject );
				
				// send msg to self only
				gameMessageManager.SendGameMessage ( new GameMessageModel ( gameObject , GameMessageType.Notification , "You gained \"" + powerUpText + "\"." ) , SendingMessageMode.Self );
			}


			audio.Play();
			yield return new WaitForSeconds(audio.clip.length);
			
			DestroyNetworkObject();
		}
	}
	
	/// <summary>
	/// Only the server removes the object, so clients reaching this call leave removal to the
	/// server.
	/// </summary>
	public virtual void DestroyNetworkObject () {
		if ( Network.isServer ) {
			Network.RemoveRPCs(networkView.viewID);
			Network.Destroy(gameObject);
		}
	}
	
	
	
	public virtual PowerUpType GetCurrentPowerUpType () {
		return currentPowerUpType;
	}
	
	public virtual void SetCurrentPowerUpType ( int currentPowerUpType ) {
		this.currentPowerUpType		=	(PowerUpType)currentPowerUpType;
	}

	public virtual void Main () {}
}
