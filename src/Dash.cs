using UnityEngine;

/// <summary>
/// Dash boost that moves through Idle, Opening, Opened, Closing, Overheated and JustRecovered,
/// burning fuel while Opened and refilling only while Idle.
/// </summary>
public class Dash : MonoBehaviour {

	#region public variables
	public GameObject ownerObject;				// the owner of this controller
	public MovementController moveController;	// the movement controller of the owner

	public bool inputEnabled;					// whether the dash button is detected
	public bool dashButton;						// whether the dash button is being pressed.
	public bool forceDash;						// whether the dash button should be forced to be pressed

	public JetPackState currentJetPackState = JetPackState.Idle;		// the current jetpack state of this controller

	public float currentJetPackFuel = 10;		// the current available jetpack fuel
	public float jetPackMaxFuel = 200;			// the maximum available jetpack fuel
	public float jetPackMaxFuelModifier;		// the modifier of maximum jetpack fuel which is added to the maximum jetpack fuel
	public float jetPackDelay = 0.3f;           // gap between opening and opened state
	public float jetPackTimer;					// the jetpack timer to track various jetpack states
	public float jetPackRecover = 3f;           // the time to recorved from overheated state
	public float jetPackMaxInertiaModifier = 3;	// the maximum modifier applyied to the nevigational control while the owner's flying

	public float refillRate = 80f;				// the rate at which the jetpack fuel fills
	public float consumeRate = 80f;             // the rate of which the jetpack fuel is consumed while the jetpack state is opened
	public bool isOneShot = true;				// whether the jetpack is activated once or not. if this is true, holding the button is not required to maintain opened state
	public float dashForce = 0.06f;             // the initial force to push the jetpack up

	#endregion

	#region private variables
	private float activeTime;					// the amount of time the jetpack is active on the current game
	private float activeTimeInARow;           // the amount of time the jetpack is active without a break
	private int activeTimeCount;				// the count of timed that the jetpack has been activated on the current game
	private float timeForARow;				// the recording period of active time in a row

	#endregion

	#region setter

	public virtual void SetInputEnabled (bool inputEnabled)
	{
		this.inputEnabled = inputEnabled;
	}

	public virtual void Start ()
	{
		// ownerObject must be assigned before Start, and Update relies on moveController once the
		// boost overheats.
		moveController = (MovementController)ownerObject.GetComponentInChildren (typeof (MovementController));
	}

	public virtual void SetJetPackMaxFuelModifier (float jetPackMaxFuelModifier)
	{
		this.jetPackMaxFuelModifier = jetPackMaxFuelModifier;

		// Lowering the modifier clamps stored fuel so it never exceeds the new capacity; raising
		// it leaves fuel unchanged.
		if (currentJetPackFuel > jetPackMaxFuel + jetPackMaxFuelModifier)
		{
			currentJetPackFuel = jetPackMaxFuel + jetPackMaxFuelModifier;
		}
	}

	public virtual void SetForceDash (bool forceDash)
	{
		this.forceDash = forceDash;
	}

	public virtual float GetDashForce ()
	{
		return dashForce;
	}
	#endregion

	#region Update

	public Camera_CameraRelative cameraScript;
	public virtual void Update ()
	{
		if (inputEnabled == true) 
		{
			dashButton = Input.GetButton ("Dash");
		}

		// Without a camera script the whole state machine stops, so no fuel refills or state
		// changes happen.
		if (!cameraScript) {
			return;
		}

		if (currentJetPackState == JetPackState.Opened) {
			cameraScript.SetTargetField(35);
		} else {
			cameraScript.RestoreFov();
		}
		// jetpack idle
		if (currentJetPackState == JetPackState.Idle)
		{
			if (currentJetPackFuel < jetPackMaxFuel + jetPackMaxFuelModifier)
			{
				// With refillRate 80 and capacity 200, an empty tank refills in 2.5 seconds of
				// Idle.
				currentJetPackFuel += Time.deltaTime * refillRate;
				
				if (currentJetPackFuel > jetPackMaxFuel + jetPackMaxFuelModifier)
				{
					currentJetPackFuel = jetPackMaxFuel + jetPackMaxFuelModifier;
				}
			}
			
			if (dashButton == true || forceDash == true)
			{
					currentJetPackState = JetPackState.Opening;
			}
		}
		
		// jetpack opening
		else if (currentJetPackState == JetPackState.Opening)
		{
			jetPackTimer += Time.deltaTime;
			
			if (jetPackTimer > jetPackDelay)
			{
				currentJetPackState = JetPackState.Opened;
				jetPackTimer = 0;
			}
		}
		
		// jetpack opened
		else if (currentJetPackState == JetPackState.Opened)
		{
			
			// With isOneShot true the boost burns until empty regardless of the button, so it
			// always ends in Overheated rather than Closing.
			if (dashButton == true || isOneShot == true || forceDash == true)
			{
				currentJetPackFuel -= Time.deltaTime * consumeRate;
			} 
			
			else 
			{
				currentJetPackState = JetPackState.Closing;
			}
			
			// Running dry always leads to Overheated, which then costs jetPackRecover seconds
			// before the boost can be used again.
			if (currentJetPackFuel < 0)
			{
				currentJetPackState = JetPackState.Overheated;
				
				currentJetPackFuel = 0;
			}
		}
		
		// jetpack closing
		else if (currentJetPackState == JetPackState.Closing)
		{
			jetPackTimer += Time.deltaTime;
			
			if (jetPackTimer > jetPackDelay)
			{
				currentJetPackState = JetPackState.Idle;
				jetPackTimer = 0;
			}
		}
		
		// jetpack overheated
		else if (currentJetPackState == JetPackState.Overheated)
		{
			moveController.SetMaxInertiaModifier (0);
			jetPackTimer += Time.deltaTime;
			
			if (jetPackTimer > jetPackRecover)
			{
				currentJetPackState = JetPackState.JustRecovered;
				jetPackTimer = 0;
				
				// Recovery restores a full tank at once instead of refilling it gradually.
				currentJetPackFuel = jetPackMaxFuel + jetPackMaxFuelModifier;
			}
		}
		
		// jetpack just recovered 
		// player still can't dash but get this just recovered state + bonus modifier state
		// this state is here to prevent a fraction of  second active jetpack when player press dash button the same time overheated state ends and fuel gets refilled
		else if (currentJetPackState == JetPackState.JustRecovered)
		{
			jetPackTimer += Time.deltaTime;
			
			if (jetPackTimer > jetPackDelay)
			{
				currentJetPackState = JetPackState.Idle;
				jetPackTimer = 0;
			}
		}

		if (currentJetPackState == JetPackState.Opened) {
			activeTime += Time.deltaTime;
			activeTimeInARow += Time.deltaTime;

			// If timeForARow is left at 0, activeTimeCount goes up on every Opened frame.
			if (activeTimeInARow >= timeForARow) {
				activeTimeCount += 1;
				activeTimeInARow = 0;

			}
		} else {
			activeTimeInARow = 0;
		}
	}

	#endregion

	#region GetFuelCapacity
	/// <summary>
	/// Gets the fuel capacity. Used for drawing gauge-mater
	/// </summary>
	/// <returns>The fuel capacity.</returns>
	public virtual float GetFuelCapacity ()
	{
		return jetPackMaxFuel + jetPackMaxFuelModifier;
	}
	#endregion
	
	#region SetDashButton
	public virtual void SetDashButton (bool dashButton)
	{
		this.dashButton = dashButton;
	}
	#endregion
	
	#region OffEngine
	/// <summary>
	/// Offs the engine. This functions gets called when owner of the jetpack has finished the game
	/// </summary>
	public virtual void OffEngine ()
	{
		dashButton = false;
		
		// An overheated boost keeps its lockout when the engine is turned off.
		if (currentJetPackState != JetPackState.Overheated)
		{
			currentJetPackState = JetPackState.Idle;
		}
	}
	#endregion
	
	#region Accessors and Mutators

	public virtual JetPackState GetCurrentJetPackState ()
	{
		return currentJetPackState;
	}
	
	public virtual void SetCurrentJetPackState (JetPackState currentJetPackState)
	{
		this.currentJetPackState = currentJetPackState;
	}
	
	public virtual float GetCurrentJetPackFuel ()
	{
		return currentJetPackFuel;
	}
	
	public virtual void SetCurrentJetPackFuel (float currentJetPackFuel)
	{
		this.currentJetPackFuel = currentJetPackFuel;
	}
	
	public virtual float GetJetPackRecover ()
	{
		return jetPackRecover;
	}
	
	public virtual float GetJetPackMaxFuel ()
	{
		return jetPackMaxFuel;
	}
	
	public virtual void SetActiveTime (float activeTime)
	{
		this.activeTime = activeTime;
	}
	
	public virtual float GetActiveTime ()
	{
		return activeTime;
	}
	
	public virtual void SetActiveTimeCount (int amount)
	{
		activeTimeCount = amount;
	}
	
	public virtual int GetActiveTimeCount ()
	{
		return activeTimeCount;
	}
	
	public virtual void SetTimeForARow (float timeForARow)
	{
		this.timeForARow = timeForARow;
	}
	
	public virtual float GetTimeForARow ()
	{
		return timeForARow;
	}
	
	public virtual void Main ()
	{}
	#endregion
}
