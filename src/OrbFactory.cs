using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class OrbFactory : MonoBehaviour {

	// The owner GameObject of this floating orbs factory
	public GameObject ownerObject;
	// The orb prefab for spawning the floating orbs
	public Orb orbPrefab;
	public float elementVictoryRate = 0.1f;
	public float elementDrawRate	=	0.2f;
	public float elementDefeatRate	=	0.3f;
	// to access the owner object's ownerelementmarker component
	public ElementMarker ownerElementMarker;
	// to access the owner object's player_camera_relative component
	public Player_CameraRelative ownerPlayerCameraRelative;
	
	// timer , control the interval between 2 orb spawn
	public float timer;
	// the cold down time when pressed the damaged button
	public float coolDownTime		=	1.5f;
	// The current state of the orb factory
	public OrbFacState currentState =	OrbFacState.Active;
	
	// other object can spawn/not
	public bool canSpawnOrb			=	true;
	
	// teleport penalty rate. calculate the orb to give to the last bumper
	// calculated by wallet's CurrentOrb * teleportPenalty
	public float teleportPenalty	=	0.2f;
	
	// wallet component of the owner object, stored the number of orb of the char
	// used for getting/updating the number of orb
	private Wallet walletObj;
	// reference to the last bumper, used for spawning the orb for the last bumper
	private GameObject lastBumper;
	
	
	/// <summary>
	/// Expects a child named WalletComponent under an object found by the owner's name; owner names
	/// must be unique in the scene.
	/// </summary>
	public virtual void Awake () {
		// Find the owner's wallet component
		walletObj				=	GameObject.Find( ownerObject.name + "/WalletComponent" ).GetComponent ( typeof(Wallet) ) as Wallet;
		// Find the owner's ownerElementMarker component
		ownerElementMarker		=	ownerObject.GetComponentInChildren ( typeof(ElementMarker) ) as ElementMarker;
		// Find the owner's Player_CameraRelative component
		ownerPlayerCameraRelative	=	ownerObject.GetComponentInChildren ( typeof(Player_CameraRelative) ) as Player_CameraRelative;
	}
	
	
	public virtual void Update () {
		// if the state is cooldowning , then calculate the cooldown time
		if ( currentState == OrbFacState.CoolDowning ) {
			timer	+=	Time.deltaTime;
			
			if ( timer > coolDownTime ) {
				// after the cooldown timer , reset it and change back to active state
				timer			=	0;
				currentState	=	OrbFacState.Active;
			}
		}
	}
	
	
	
	public virtual void SetCanSpawnOrb ( bool canSpawnOrb ) {
		this.canSpawnOrb		=	canSpawnOrb;
	}
	
	
	/// <summary>
	/// Called on every peer through RPC, so each client spawns and moves its own orbs and deducts
	/// from its own copy of the wallet.
	/// </summary>
	[RPC]
	public virtual void SpawnOrb ( string name , int amount ) {
		// A successful spawn puts the factory into cooldown for coolDownTime seconds, so repeated
		// hits inside 1.5 seconds drop no orbs.
		if ( canSpawnOrb ) {
			// if the state is not cooldowning
			if ( currentState != OrbFacState.CoolDowning ) {
				// we cant damage ourself
				if ( name != ownerObject.name ) {
					var damagedObject	=	GameObject.Find( name );
					
					// amount is capped to the wallet's orbs; with amount 4 orbs are 90 degrees
					// apart on z, with amount 3 they are 120 apart.
					if ( damagedObject != null && amount > 0 && walletObj.GetCurrentOrb() > 0 ) {
						// if the damaging value is larger than the orb of the char has
						if ( amount > walletObj.GetCurrentOrb() ) {
							// set the amount to whole orb of the char has
							amount	=	walletObj.GetCurrentOrb();
						}
						
						var spawnPosition	=	ownerObject.transform.position;
						// make the orb a little higher to avoid collapsing with the player
						spawnPosition.y	+=	0.2f;
						
						// every orb for the spawning orb wil be apart by this degree
						var angleStep		=	360 / amount;
						
						// loop for the amount of orb
						for ( var i = 0 ; i < amount ; i++ ) {
							// deducting 1 orb from the char
							walletObj.SetCurrentOrb ( walletObj.GetCurrentOrb() -1 );
							
							// Starts from the hit player's yaw so the ring of orbs is laid out
							// around the direction that player faces.
							var spawnRotation	=	Quaternion.identity;
							var eulerAngles		=	spawnRotation.eulerAngles;
							eulerAngles.y		=	damagedObject.transform.rotation.eulerAngles.y;
							spawnRotation.eulerAngles	=	eulerAngles;
							// multiply by angleStep to make the orb apart with each others
							// add random  - 25 ~ 25 for the z axis to make a wider range for spawning
							eulerAngles			=	spawnRotation.eulerAngles;
							// Adds up to 25 degrees either way so the ring does not look regular.
							eulerAngles.z		=	( i * angleStep ) + ( UnityEngine.Random.value * 50 - 25 );
							spawnRotation.eulerAngles	=	eulerAngles;
							
							// instantiate the orb
							var spawnOrb	=	Instantiate ( orbPrefab , spawnPosition , spawnRotation ) as Orb;
							// set the damaging object for spawnning orb
							spawnOrb.SetOrbReceiver ( damagedObject );
						}
						
						// stop and restart the RecordLastBumper coroutine to reset the counter
						StopCoroutine ( "RecordLastBumper" );
						// record the last bumper that charater hited
						StartCoroutine ( "RecordLastBumper" , damagedObject );
						// change to cooldowning state
						currentState		=	OrbFacState.CoolDowning;
					}
				}
			}
		}
	}
	
	
	// Remember the last hited object ( bumper ) for a while
	public virtual IEnumerator RecordLastBumper ( GameObject attacker ) {
		// record the last player
		lastBumper		=	attacker;
		
		// after five seconds
		yield return new WaitForSeconds ( 5 );
		// The last bumper is only remembered for five seconds after each hit.
		lastBumper		=	null;
	}
	
	
	// invoke from the event triggered in draggableobject script
	public virtual void OnTeleporting () {
		// calculate the orb to give to last bumper
		var giveToLastBumpValue	=	(int)( walletObj.GetCurrentOrb() * teleportPenalty );
		
		// if it's 0 , ex: value = 3 * 0.2 = 0.6 becomes 0 , prevent this situation
		if ( giveToLastBumpValue == 0 ) {
			// give all orb to last bumper
			giveToLastBumpValue	=	walletObj.GetCurrentOrb();
		}
		
		// spawn orb to the last object
		SpawnOrbToLastBumper ( giveToLastBumpValue );
	}
	
	
	// spawn the orb to the last object for rpc
	public virtual void SpawnOrbToLastBumper ( int count ) {
		// Nothing is sent if no one hit this player in the last five seconds.
		if ( lastBumper ) {
			// spawn the orb to the last bumper
			networkView.RPC ( "SpawnOrb" , RPCMode.All , lastBumper.name , count );
			lastBumper	=	null;
		}
	}
	
	public virtual void Main () {}
}
