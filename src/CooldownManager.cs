using UnityEngine;

/// <summary>
/// Cooldown meter cycling Cooldown -&gt; PerfectCooldown -&gt; PostCooldown -&gt; Finished;
/// pressing Reload inside the perfect window ends it at once, any other press adds penaltyCooldown
/// to the total.
/// </summary>
public class CooldownManager : MonoBehaviour {
	
	#region public variables
	
	public float cooldown = 6f;									// the amount of time it takes before moving to reloadable state (the highlighted green point)
	public float penaltyCooldown = 1f;							// the amount of time to increase to cooldown time when a reload is missed
	public float perfectTiming = 3f;							// the amount of time from the end of the cooldown amount is when the player is able to reload perfectly without penalty
	public float perfectTimingInterval = 0.5f;                  // the amount of time that the player has to do a perfect reload
	public bool isReady = true ;								// whether the cooldown meter is reloaded and ready to go, if this is false, the cooldown state will activate 
	public CooldownManagerState currentState = 					// the current state of the cooldown meter
		CooldownManagerState.Finished;
	public float currentTime;									// the current amount of time that the cooldown meter has been active for
	public float cooldownTime;									// the total amount of time to reach the next state (equivalent to the normal cooldown or the cooldown plus the hard cooldown based on state)
	public bool penaltyOn;										// whether the penaltyCooldown has been applied
	public float justTimer;										// the current amount of the just recovery state has been active for
	public float justTimerDuration = 0.2f;						// the total duration of the just recovery state
	
	#endregion
	
	#region protected variables
	
	protected CooldownManagerState previousState;				// the previous cooldown state, used to calculate off-sync on server and send sync rpc
	protected bool isAwaken;									// whether the awake function has been called for this object, needed to stop cooldowntime and currenttime being set to 0 during first network update
	public int activeReloadCount;								// the current count of active reloads since game start
	public int activeReloadCountInARow;							// the current count of active reloads since not missing an active reload
	public float synchronizedTime;								// used by the server to store the correct time of the cooldown to sync with all connected clients
	
	#endregion
	
	#region initialise
	/// <summary>
	/// Awake this instance.  
	/// </summary>
	public virtual void Awake ()
	{
		// isAwaken is never set in this class, so Update only advances the meter once a subclass
		// or caller sets it.
		currentTime = 0;
		cooldownTime = cooldown;
		penaltyOn = false;
		
		if (isReady == true)
		{
			currentState = CooldownManagerState.Finished;
		}
		
		else
		{
			currentState = CooldownManagerState.Cooldown;
		}
		
		activeReloadCount = 0;
		activeReloadCountInARow = 0;
	}
	#endregion
	
	#region Update
	/// <summary>
	/// Update this instance.  
	/// </summary>
	public virtual void Update()
	{
		// Until isAwaken is true the timer does not advance, though the server still records state
		// changes below.
		if (isAwaken == true)
		{
			if (currentState == CooldownManagerState.Finished)
			{
				currentTime = 0;
				cooldownTime = cooldown;
				penaltyOn = false;
			}
			
			else
			{
				// This check runs before the switch, so a meter that reaches cooldownTime ends the
				// frame Finished and the switch does no further work.
				if (currentTime >= cooldownTime)
				{
					currentState = CooldownManagerState.Finished;
					activeReloadCountInARow = 0;
				}
				
				else
				{
					currentTime += Time.deltaTime;
				}
				
				switch (currentState)
				{
				case CooldownManagerState.Cooldown:
					// perfectTiming is measured from the start of the cooldown: with the defaults
					// the perfect window is 3 to 3.5 seconds of a 6 second cooldown.
					if (currentTime >= perfectTiming)
					{
						currentState = CooldownManagerState.PerfectCooldown;
					}
					break;
				case CooldownManagerState.PerfectCooldown:
					if (currentTime >= perfectTiming + perfectTimingInterval)
					{
						currentState = CooldownManagerState.PostCooldown;
					}
					break;
				case CooldownManagerState.PostCooldown:
				case CooldownManagerState.PenaltyCooldown:
					if (currentTime >= cooldownTime)
					{
						// Only the server moves the meter to Finished here; a client holds
						// currentTime at cooldownTime and waits for the server state to arrive.
						if (Network.isServer == true)
						{
							currentState = CooldownManagerState.Finished;
							currentTime = 0;
						}
						
						else
						{
							currentTime = cooldownTime;
						}
					}
					break;
				}
			}
		}
		
		if (Network.isServer == true)
		{
			// Recording the time only on a state change gives clients one reference point per
			// transition rather than a value every frame.
			if (currentState != previousState)
			{
				synchronizedTime = currentTime;
				previousState = currentState;
			}
		}
	}
	#endregion
	
	#region Activate
	/// <summary>
	/// Activates the cooldown.
	/// </summary>
	public virtual void Activate ()
	{
		currentTime = 0;
		cooldownTime = cooldown;
		penaltyOn = false;
		currentState = CooldownManagerState.Cooldown;
	}
	#endregion
	
	#region Reload
	/// <summary>
	/// Reload the cooldown pressed.
	/// </summary>
	public virtual void Reload ()
	{
		Debug.Log ("Reload");
		
		// A press during PenaltyCooldown is ignored, so mashing the button cannot stack penalties.
		if (currentState != CooldownManagerState.PenaltyCooldown)
		{
			if (currentState == CooldownManagerState.PerfectCooldown)
			{
				Debug.Log ("perfect!");
				currentState = CooldownManagerState.Finished;
				currentTime = 0;
				activeReloadCount += 1;
				activeReloadCountInARow += 1;
			}

			else
			{
				// A missed press restarts nothing; currentTime keeps running, for example 6 + 1
				// gives a 7 second total.
				currentState = CooldownManagerState.PenaltyCooldown;
				cooldownTime = cooldown + penaltyCooldown;
				activeReloadCountInARow = 0;
			}
		}
		
		if (Network.isServer == true)
		{
			if (currentState != previousState)
			{
				synchronizedTime = currentTime;
				previousState = currentState;
			}
		}
	}
	#endregion
	
	#region Accessors and Mutators
	
	public virtual CooldownManagerState GetCurrentState ()
	{
		return currentState;
	}
	
	public virtual void SetCurrentState (CooldownManagerState currentState)
	{
		this.currentState = currentState;
	}
	
	public virtual void SetCurrentTime (float currentTime)
	{
		this.currentTime = currentTime;
	}
	
	public virtual float GetCurrentTime ()
	{
		return currentTime;
	}
	
	public virtual float GetSynchronizedTime ()
	{
		return synchronizedTime;
	}
	
	public virtual void SetCooldownTime (float cooldownTime)
	{
		this.cooldownTime = cooldownTime;
	}
	
	public virtual float GetCooldownTime ()
	{
		return cooldownTime;
	}
	
	public virtual void SetActiveReloadCount (int amount)
	{
		activeReloadCount = amount;
	}
	
	public virtual int GetActiveReloadCount ()
	{
		return activeReloadCount;
	}
	
	public virtual void SetActiveReloadCountInARow (int amount)
	{
		activeReloadCountInARow = amount;
	}
	
	public virtual int GetActiveReloadCountInARow ()
	{
		return activeReloadCountInARow;
	}
	
	/// <summary>
	/// Both active time accessors always return 0 here; the Set variant takes no value.
	/// </summary>
	public virtual float SetActiveTime ()
	{
		return 0;
	}
	
	public virtual float GetActiveTime ()
	{
		return 0;
	}
	
	public virtual void Main ()
	{}
	#endregion

}
