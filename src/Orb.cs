using System;
using UnityEngine;

[Serializable]
public class Orb : MonoBehaviour {

	// speed in floating state
	public float	floatSpeed					=	1;
	// acceleration in floating state
	public float	floatAcceleration			=	0.1f;
	// speed in flying / absorb state
	public float	moveSpeed					=	10;
	// acceleration in flying / absorb state
	public float	moveAcceleration			=	0.2f;
	// the speed to move to the char in flying out state
	public float	curveSpeed					=	1.5f;
	
	// object that cause this floating orb ( damaged or full orb )
	private GameObject	orbReceiver;
	// count to control the time to fly out to the char
	private float		flyOutCount;
	// max flyOutCount, random from 75 to 125
	private float		flyOutMax;
	// trigger the flyOutCount or not
	private bool		isAbleToAbsorb;
	private bool		isAwaken;
	private Transform	thisTransform;
	
	
	public virtual void Awake () {
		// initial flyOut variable
		flyOutCount			=	0;
		// Gives each orb a random float time between 75 and 125 counts so scattered orbs do not
		// all turn back at once.
		flyOutMax			=	UnityEngine.Random.value * 50 + 75;
		
		isAbleToAbsorb		=	false;
		thisTransform		=	transform;
	}
	
	
	public virtual void Update () {
		// if the orb is touched by the full orb / the damaged char
		if ( orbReceiver ) {
			// fly-out-counter for flighting back to the char
			if ( flyOutCount < flyOutMax ) {
				// The count rises by one per frame here and by deltaTime * 60 in the floating
				// branch, so it climbs faster than real frames while floating.
				flyOutCount++;
			} else {
				// after few counts , set to true
				isAbleToAbsorb	=	true;
			}
			
			// the position of the orbReceiver
			Vector3	receiverPos				=	orbReceiver.transform.position;
			// Aims 0.2 above the receiver's pivot, matching the spawn height offset used by
			// OrbFactory.
			receiverPos.y	+=	0.2f;
			
			
			// Speed grows by moveAcceleration every frame rather than per second, so the homing
			// speed depends on frame rate.
			if ( isAbleToAbsorb ) {
				// look at the char
				thisTransform.LookAt ( receiverPos );
				// flying towards the char
				thisTransform.position	+=	Time.deltaTime * thisTransform.forward * moveSpeed;
				
				
				// if the distance between orb and char 's lowers than 0.1
				if ( Vector3.Distance( thisTransform.position , receiverPos ) < 0.1f ) {
					// find the char's wallet component
					var wallet	=	orbReceiver.GetComponentInChildren ( typeof(Wallet) ) as Wallet;
					// invoke the collectOrb method of the wallet script
					wallet.CollectOrb ( 1 );
					// destroy the orb
					Destroy ( gameObject );
				}
				
				
				// increaing the speed in every frame
				moveSpeed		+=	moveAcceleration;
			} else {
				// speed to move
				var moveDistance	=	Time.deltaTime * floatSpeed;
				
				// position changing to random direction
				thisTransform.Translate ( moveDistance * transform.up , Space.World );
				// position changing to random direction
				thisTransform.Translate ( moveDistance * transform.forward , Space.World );
				// position changing to random direction
				thisTransform.Translate ( moveDistance * transform.right , Space.World );
				
				// backup the original quaternion
				var originalRotation	=	thisTransform.rotation;
				// look at char ( maybe rotate around because of the coordinate change in the previous step )
				thisTransform.LookAt ( receiverPos );
				// move towards the target
				thisTransform.Translate ( Time.deltaTime * transform.forward * curveSpeed , Space.World );
				// change the rotation back
				thisTransform.rotation		=	originalRotation;
				
				
				// increasing the speed for every frame
				floatSpeed	+=	floatAcceleration;
				flyOutCount		+=	Time.deltaTime * 60;
			}
			
		} 
		// if the damager/char which cause this floating orb was left this game
		else {
			// With no receiver the orb removes itself, which also covers a receiver that left the
			// game.
			Destroy ( gameObject );
		}
	}
	
	
	public virtual void SetOrbReceiver ( GameObject receiver ) {
		orbReceiver		=	receiver;
	}
	
	
	public virtual void Main () {}
}
