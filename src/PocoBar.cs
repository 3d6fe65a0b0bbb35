using System;
using UnityEngine;

[Serializable]
public class PocoBar : MonoBehaviour {

	// current reference to the owner object
	public GameObject ownerObject;
	
	// current poco value of this pocobar
	public float currentPoco;
	// maximum poco value of this poco bar
	public float totalPoco = 100.0f;
	// the loss rate value
	public float normalLossRate = 1.0f;
	// the poco loss rate , the amound of reduce per second
	public float pocoLossRate = 12.0f;
	// auto recover rate , the amound of recover per second
	public float pocoBarRecoverRate = 30.0f;
	
	
	
	// player component of the owner object, used for getting the player's status (charged/noncharged)
	private Player playerComp;
	// buff component of the owner object, used for checking the buff state
	private Buff buffComp;
	private AudioSource pocoSoundComp;
	// state of this poco bar
	private PocoBarState currentState	=	PocoBarState.Filling;
	// Awaken state of this poco bar
	private bool isAwaken;
	
	// count down timer to trigger refilling state
	private float timer;
	// interval before automatically refilling
	private float intervalBeforeRefilling	=	2;
	
	// number of item/skill got used for getting the pocobar state to
	// allow players cast/use items
	public int activeCount	=	0;
	
	
	/// <summary>
	/// Expects PlayerComponent and Buff children under an object found by the owner's name.
	/// </summary>
	public virtual void Start () {
		// find & assign the owner's player component
		playerComp		=	GameObject.Find( ownerObject.name + "/PlayerComponent" ).GetComponent( typeof(Player) ) as Player;
		// find & assign the owner's buff component
		buffComp		=	GameObject.Find( ownerObject.name + "/Buff" ).GetComponent( typeof(Buff) ) as Buff;
	}
	
	/// <summary>
	/// Any reduction restarts a two second wait before refilling resumes at pocoBarRecoverRate per
	/// second.
	/// </summary>
	public virtual void Update () {
		// if the state is reducing , play the cooldwon
		if ( currentState == PocoBarState.Reducing ) {
			timer	+=	Time.deltaTime;
			
			// after the cooldown
			if ( timer > intervalBeforeRefilling ) {
				// change to the filling state
				currentState		=	PocoBarState.Filling;
				
				// reset the timer
				timer	=	0;
			}
		}
		// if the state is filling & the pocos still didnt reach the max value
		else if( currentState == PocoBarState.Filling && currentPoco < totalPoco ) {
			// increased for each frame
			currentPoco	+=	Time.deltaTime * pocoBarRecoverRate;
		}
	}
	
	
	// update the pocobar's state
	public virtual void ReducePoco ( float reduceCount ) {
		// Clamped at zero; the timer restarts, so a reduction during an active wait extends it.
		currentPoco		-=	reduceCount;
		timer	=	0;
		
		if ( currentPoco < 0 ) {
			currentPoco	= 0;
		}
		
		currentState	=	PocoBarState.Reducing;
	}
	
	
	// set and get the pocobar value
	public virtual void SetCurrentPoco ( float param ) {
		// Clamped into 0 to totalPoco.
		currentPoco	=	param;
		
		if ( currentPoco < 0 ) {
			currentPoco	=	0;
		}
		
		if ( currentPoco > totalPoco ) {
			currentPoco	=	totalPoco;
		}
	}
	
	public virtual float GetCurrentPoco () {
		return currentPoco;
	}
	
	
	// get and set the total poco of the bar
	public virtual void SetTotalPoco ( float param ) {
		totalPoco		=	param;
	}
	public virtual float GetTotalPoco () {
		return totalPoco;
	}
	
	
	// get and set the current state
	public virtual PocoBarState GetCurrentState () {
		return currentState;
	}
	public virtual void SetCurrentState ( PocoBarState currentState ) {
		this.currentState	=	currentState;
	}
	
	
	// set the current item/skill active , to make the player able to use next item/skill
	public virtual void SetActiveCount ( int amount ) {
		activeCount	=	amount;
	}
	// get the active count state
	public virtual int GetActiveCount () {
		return activeCount;
	}
	
	public virtual void Main () {}
}
