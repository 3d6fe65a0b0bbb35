/*
 * Drives one networked character's movement from the mouse. Each Update reads the click and the
 * jump button and turns them into a horizontal step according to currentMovementState. It then
 * adds gravity, jump and dash speed and hands the sum to the CharacterController in one Move call.
 * Other code changes the state: DragForward pushes the character away from a spell point until it
 * lands, and TeleportCharacter waits repositionTime before moving it to a free spawn point. Jumps
 * are requested by stamping lastJumpButtonTime, which ApplyJumping honours while grounded, and
 * DidJump clears the stamp.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class MovementController : MonoBehaviour
{
	public GameObject ownerObject;
	public GameObject teleportEffectPrefab;

	public CharacterController playerController;
	public Transform playerTransform;
	public Player_CameraRelative cameraRelative;
	public Dust dust;
	public Dash playerDash;
	public Buff buff;
	
	/// <summary>
	/// Selects the Update branch. Idle and Walking follow the mouse, while Dragging and Teleporting
	/// ignore it and pause input on every frame.
	/// </summary>
	public MovementState currentMovementState= MovementState.Idle;
	
	public float walkingSpeed= 2;
	public float walkingSpeedModifier;
	
	public bool isDizzy= false;
	/// <summary>
	/// Kept between frames, so when the mouse ray misses the ground plane the character keeps
	/// walking toward the last hit point.
	/// </summary>
	public Vector3 targetPosition= new Vector3();
	
	//input
	public bool inputEnabledOnGui= false;
	/// <summary>
	/// Mouse and jump input are read only when both this and inputEnabledOnGui are true.
	/// </summary>
	public bool inputEnabled= false;
	public float horizontalInput= 0;
	public float verticalInput= 0;
	public bool jumpInput= false;
	public bool revertInput= false;
	
	//For character inertia
	public float maxInertia= 4;
	public float maxInertiaModifier= 0;
	private float currentMoveSpeed= 0;
	private Vector3 inertiaForce= new Vector3();
	public float inertiaLossRate= 0.01f;
	
	//Drag
	public float dragTimer= 0;
	public float dragInterval= 1.2f;
	public float dragForce= 1.8f;
	public Vector3 forwardVector= new Vector3();
	public Vector3 elementSpellLocation= new Vector3();
	public bool isReachDragMinTime= false;
	
	//Sores The Char's Vertical Speed, Meters Per Second
	private float yVelocity = 0.0f;
	
	public float repositionTime = 1;
	public AudioClip teleportSound;
	public AudioClip drownSound;
	
	private float repositionTimer= 0;
	private bool isRepositioning= false;
	
	private bool isFalling= false;
	/// <summary>
	/// Starts far in the past so that no jump fires before the first press.
	/// </summary>
	private float lastJumpButtonTime= -10.0f;
	private float lastJumpTime= -1.0f;
	private Vector3 inAirVelocity= new Vector3();
	private float lastGroundedTime;
	
	private float jumpRepeatTime= 0.05f;
	/// <summary>
	/// A jump request stamped in lastJumpButtonTime stays valid this many seconds, so a press
	/// shortly before landing still jumps once grounded.
	/// </summary>
	private float jumpTimeout= 0.15f;
	private float groundedTimeout= 0.25f;
	private float verticalSpeed;
	private bool jumping;
	private bool jumpingReachedApex;

	public float jumpHeight= 0.5f;
	public float jumpHeightModifier= 0;
	public float springJumpHeightModifier= 0;
	public float gravity= 10.0f;
	public AudioClip jumpSound;
	
	public bool enabledJump= true;
	
	public float walkDistance;
	public float activateDashDistance= 10;
	
	/// <summary>
	/// Clearing dizziness re-enables input. Setting it leaves inputEnabled alone, because Update
	/// pauses the character on every dizzy frame.
	/// </summary>
	public void SetIsDizzy(bool isDizzy)
	{
		this.isDizzy= isDizzy;
		if(!isDizzy)
			inputEnabled= true;
	}

	/// <summary>
	/// Zeroes the stored axis input and stops mouse and jump reading until input is enabled again.
	/// With clearInertia it also drops inertia and turns off the dash engine.
	/// </summary>
	public void PauseCharacter(bool clearInertia)
	{
		inputEnabled= false;
		
		horizontalInput= 0;
		verticalInput= 0;
		
		if(clearInertia)
		{	
			inertiaForce= Vector3.zero;
			playerDash.OffEngine();
		}
	}
	
	public void SetEnabledJump(bool enabledJump)
	{
		this.enabledJump= enabledJump;
	}
	
	public void SetInputEnabled(bool inputEnabled)
	{
		this.inputEnabled= inputEnabled;
	}
	
	public void SetInputEnabledOnGui(bool inputEnabledOnGui)
	{
		this.inputEnabledOnGui= inputEnabledOnGui;
	}
	
	/// <summary>
	/// Looks up components on ownerObject and its children, so ownerObject must be assigned before
	/// Awake runs.
	/// </summary>
	public void Awake()
	{
		playerTransform= ownerObject.transform;
		cameraRelative= (Player_CameraRelative)ownerObject.GetComponent(typeof(Player_CameraRelative));
		playerController= (CharacterController)ownerObject.GetComponent(typeof(CharacterController));
		playerDash= (Dash)ownerObject.GetComponentInChildren(typeof(Dash));
		dust= (Dust)ownerObject.GetComponentInChildren(typeof(Dust));
		buff= ownerObject.GetComponentInChildren<Buff>();
		gameObject.layer= 8;
		
		NotificationCenter.DefaultCenter().AddObserver(this, "OnGameEnded");
		NotificationCenter.DefaultCenter().AddObserver(this, "OnGameReset");
	}
	
	/// <summary>
	/// Leaves inputEnabled as it is; the dizzy flag alone makes every Update pause the character
	/// until OnGameReset.
	/// </summary>
	public void OnGameEnded(Notification notification)
	{
		isDizzy= true;
	}
	
	public void OnGameReset(Notification notification)
	{
		SetIsDizzy(false);
	}
	
	/// <summary>
	/// Ends a drag. Zeroing forwardVector makes the next drag recompute its direction, and the
	/// state returns to Idle with input on.
	/// </summary>
	public void ResetDragForward()
	{
		jumpHeightModifier= 0;
		dragTimer= 0;
		
		forwardVector= Vector3.zero;
		elementSpellLocation= Vector3.zero;
		
		inputEnabled= true;
		currentMovementState= MovementState.Idle;
	}
	
	/// <summary>
	/// Mirrors a screen point through the screen centre, giving width - x and height - y with depth
	/// 0. On an 800x600 screen, (100, 450) becomes (700, 150).
	/// </summary>
	public Vector3 ConvertMousePointer(Vector3 mousePointer)
	{	
		float HalfWidth = Screen.width * 0.5f;
		float HalfHeight = Screen.height * 0.5f;
		
		//Distance apart from center
		float rx = mousePointer.x - HalfWidth;
		float inverseX = HalfWidth - rx;
		
		float ry = mousePointer.y - HalfHeight;
		float inverseY = HalfHeight - ry;
		
		mousePointer= new Vector3(inverseX, inverseY, 0);
		
		return mousePointer;
	}
	
	[RPC]
	public void InstantiateTeleportPrefab(Vector3 position)
	{	
		Instantiate(teleportEffectPrefab, position, Quaternion.identity);
	}
	
	public void Update()
	{
		bool leftClick= false;
		// A jump press counts for its own frame only, also when input is disabled after it.
		jumpInput= false;
		
		//Mouse
		if(inputEnabledOnGui && inputEnabled)
		{
			//Mouse clicked user input
			leftClick= Input.GetMouseButton(0);
			jumpInput= Input.GetButtonDown("Jump");
		}
		
		//Write the recent check on jump button
		if(jumpInput && enabledJump)
			lastJumpButtonTime = Time.time;
		
		Vector3 deltaDir= new Vector3();
		
		if(currentMovementState== MovementState.Idle || currentMovementState== MovementState.Walking)
		{
			if(leftClick)
			{
				// The plane is horizontal at the character's height, so the click is projected
				// onto its own level and the walk stays flat.
				Plane playerPlane = new Plane(Vector3.up, playerTransform.position);
				Vector3 mPos = Input.mousePosition;
				
				if(revertInput)
					mPos = ConvertMousePointer(mPos);
				
				Ray ray = Camera.main.ScreenPointToRay(mPos);
				
				float hitdist = 0.0f;
	
				if (playerPlane.Raycast (ray, out hitdist)) {
					targetPosition = ray.GetPoint(hitdist);
					
					playerTransform.LookAt( targetPosition );
				}
				
				//Walking
				Vector3 oriDir= playerTransform.position;
				// MoveTowards and Normalize keep only the direction, so the speed is walkingSpeed
				// + walkingSpeedModifier however far the target is. Standing on the target gives a
				// zero direction.
				Vector3 targetDir= Vector3.MoveTowards(oriDir, targetPosition, 1);
				deltaDir= Vector3.Normalize(targetDir - oriDir) * (walkingSpeed + walkingSpeedModifier);
				currentMovementState= MovementState.Walking;
			}
			else
			{
				walkDistance= 0;
				currentMovementState= MovementState.Idle;
			}
		}
		else if(currentMovementState== MovementState.Dragging)
		{
			// Runs on every dragging frame, so input stays blocked and the dash engine off for the
			// whole drag.
			PauseCharacter(true);
			
			// A zero forwardVector marks the first frame of a drag. The direction is fixed as the
			// flattened backward vector, away from the spell point. Stamping lastJumpButtonTime
			// starts the drag with a jump using DragForward's jumpHeightModifier.
			if(forwardVector == Vector3.zero)
			{
				//Player look at the picked element spell
				playerTransform.LookAt(elementSpellLocation);
				Vector3 angles= playerTransform.eulerAngles;
				angles.x= angles.z= 0;
				playerTransform.eulerAngles= angles;
				
				forwardVector= -playerTransform.forward;
				
				lastJumpButtonTime= Time.time;
			}
			
			deltaDir= forwardVector * dragForce;
		}
		//Reposition after goal
		else if(currentMovementState== MovementState.Teleporting)
		{
			PauseCharacter(true);
			
			// With repositionTime 1 the character waits about one second before the spawn point is
			// chosen.
			if(repositionTimer >= repositionTime)
			{
				playerTransform.position= GetPlayerSpawnPoint().transform.position;
				
				this.networkView.RPC("InstantiateTeleportPrefab", RPCMode.All, playerTransform.position);
				playerTransform.root.gameObject.BroadcastMessage("OnRespawn", SendMessageOptions.DontRequireReceiver);
				
				currentMovementState= MovementState.Idle;
				repositionTimer= 0;
				inputEnabled= true;
			}
			else
				repositionTimer+= Time.deltaTime;
		}
		
		// Gravity runs first so that its zero on a grounded frame does not overwrite the speed
		// ApplyJumping has just set.
		ApplyGravity();
		ApplyJumping();
		
		if(isDizzy == true)
			PauseCharacter(true);
			
		if(buff.GetCurrentPowerUpState()== PowerUpType.InfiniteDash)
			playerDash.SetForceDash(true);
		else
			playerDash.SetForceDash(false);
		
		Vector3 dash= new Vector3();
		
		if(playerDash.GetCurrentJetPackState()== JetPackState.Opened)
		{
			// Dash speed follows the current facing, scaled by 60 and the dash force, on top of
			// any walk or drag.
			dash= playerTransform.forward * 60 * playerDash.GetDashForce();
		}
		
		// A single Move per frame carries all speeds. Its collision flags are what IsGrounded
		// reads, both below and in the next frame's gravity and jump checks.
		playerController.Move ((deltaDir + dash + new Vector3 (0, verticalSpeed, 0)) * Time.deltaTime);
		
		if(IsGrounded())
		{
			lastGroundedTime = Time.time;
			
			// A drag ends on ground only after its 0.5 s minimum; otherwise the grounded frames at
			// its start would end it at once.
			if(currentMovementState == MovementState.Dragging && isReachDragMinTime == true)
				ResetDragForward();
				
			// jumping is set by DidJump, so the landing effects play once per jump.
			if (jumping) 
			{
				jumping = false;
				dust.PlayCollideDust();
				SendMessage ("DidLand", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public void DropToDeathPlatform()
	{
		TeleportCharacter(teleportSound);
	}
	
	public void OnDropToWaterSensor()
	{
		TeleportCharacter(drownSound);
	}
	
	/// <summary>
	/// ResetDragForward turns input on and PauseCharacter then turns it off, so input ends up off.
	/// The effect appears at the spot being left, and the move itself happens later in Update.
	/// </summary>
	public void TeleportCharacter(AudioClip reSpawnSound)
	{
		ResetDragForward();

		this.networkView.RPC("InstantiateTeleportPrefab", RPCMode.All, playerTransform.position);
		
		audio.clip= reSpawnSound;
		audio.Play();
		
		PauseCharacter(true);

		playerTransform.root.gameObject.BroadcastMessage("OnTeleporting", SendMessageOptions.DontRequireReceiver);
		currentMovementState = MovementState.Teleporting;
	}
	
	public bool GetIsDizzy(){return isDizzy;}
	
	/* walking speed modifiers */
	public void SetWalkingSpeedModifier(float walkingSpeedModifier)
	{
		this.walkingSpeedModifier= walkingSpeedModifier;
	}
	
	/// <summary>
	/// Moves outside the Update path and replaces the collision flags that IsGrounded reads.
	/// </summary>
	public void ControllerMove(Vector3 moveVector3)
	{
		playerController.Move(moveVector3);
	}
	
	/// <summary>
	/// Reflects the last Move call, not a fresh probe.
	/// </summary>
	public bool IsGrounded()
	{
		return ((playerController.collisionFlags & CollisionFlags.Below) != 0);
	}
	
	/// <summary>
	/// Draws tagged spawn points at random, without repeats, until one is neither a power-up nor
	/// taken. At least one such point must exist, because on an empty list Random.Range(0, 0) gives
	/// 0 and the index throws. The pick is marked taken here and, by a buffered RPC, on other
	/// machines.
	/// </summary>
	public GameObject GetPlayerSpawnPoint()
	{
		List<GameObject> spawns= new List<GameObject>(GameObject.FindGameObjectsWithTag("SpawnPoint"));
		
		GameObject spawn= null;
		int spawnIndex;
		
		while(true)
		{
			spawnIndex= UnityEngine.Random.Range(0, spawns.Count);
			spawn= spawns[spawnIndex];
			spawns.RemoveAt(spawnIndex);
			
			SpawnPoint candidate= (SpawnPoint) spawn.GetComponent(typeof(SpawnPoint));
			if(!candidate.GetIsPowerUp() && !candidate.GetIsTakenByReposition())
				break;
		}
		
		SpawnPoint spawnPoint= (SpawnPoint) spawn.GetComponent(typeof(SpawnPoint));
		spawnPoint.SetIsTakenByReposition(true);
		spawnPoint.networkView.RPC("SetIsTakenByReposition", RPCMode.OthersBuffered, true);
		
		return spawn;
	}
	
	public void SetJumpHeightModifier(float jumpHeightModifier)
	{
		this.jumpHeightModifier= jumpHeightModifier;
	}
	
	public float GetJumpHeight(){return jumpHeight;}
	
	/***************************************************************
	 * Dragged Forward
	 **************************************************************/
	[RPC]
	public void DragForward(Vector3 elementSpellLocation, float dragForce, float jumpHeightModifier)
	{
		// Restarting the coroutine makes a repeated drag wait the full 0.5 s again. forwardVector
		// is not cleared here, so a drag arriving mid-drag keeps the earlier direction with the
		// new force.
		StopCoroutine("StartCountDragMinTime");
		
		//Set Drag
		this.dragForce= dragForce;
		this.jumpHeightModifier= jumpHeightModifier;
		
		//Let the player look at the element spell
		this.elementSpellLocation= elementSpellLocation;
	
		currentMovementState= MovementState.Dragging;
		
		StartCoroutine("StartCountDragMinTime");
	}
	
	//After minDragTime, player can jump in mid air to stop the drag action
	public IEnumerator StartCountDragMinTime()
	{
		isReachDragMinTime= false;
		
		yield return new WaitForSeconds(0.5f);
		
		isReachDragMinTime= true;
	}
	
	/***************************************************************
	 * Jumping Booster
	 **************************************************************/
	public IEnumerator TouchSpringJump(float springJumpHeightModifier, float duration)
	{
		// Must be run with StartCoroutine. The stamp makes the next grounded frame within
		// jumpTimeout jump with the extra spring height, which is removed after duration whether
		// or not a jump happened.
		this.springJumpHeightModifier= springJumpHeightModifier;
		lastJumpButtonTime= Time.time;

		yield return new WaitForSeconds(duration);
		
		this.springJumpHeightModifier= 0;
	}
	
	/***************************************************************
	 * Player movement Setter
	 **************************************************************/
	public void SetHorizontalInput(float input){horizontalInput= input;}
	public float GetHorizontalInput(){return horizontalInput;}
	
	public void SetVerticalInput(float input){verticalInput= input;}
	public float GetVerticalInput(){return verticalInput;}
	
	public void SetCurrentMoveSpeed(float currentMoveSpeed){this.currentMoveSpeed= currentMoveSpeed;}
	public float GetCurrentMoveSpeed(){return currentMoveSpeed;}
	
	public void SetInertiaForce(Vector3 inertia){inertiaForce= inertia;}
	public Vector3 GetInertiaForce(){return inertiaForce;}
	
	public void AddInertiaForce(Vector3 inertia)
	{
		inertiaForce+= inertia;
	}
	
	public void SetMaxInertia(float maxInertia){this.maxInertia= maxInertia;}
	public float GetMaxInertia(){return maxInertia;}
	
	public void SetMaxInertiaModifier(float maxInertiaModifier){this.maxInertiaModifier= maxInertiaModifier;}
	public float GetMaxInertiaModifier(){return maxInertiaModifier;}
	
	public bool GetIsRepositioning(){return isRepositioning;}
	
	public MovementState GetCurrentMovementState(){return currentMovementState;}
	public void SetCurrentMovementState(MovementState currentMovementState){this.currentMovementState= currentMovementState;}
	
	public void SetRevertInput(bool revertInput){this.revertInput= revertInput;}
	
	public void ApplyJumping ()
	{
		// The DidJump message reaches DidJump on this object, which clears the request so that it
		// fires only once.
		if (IsGrounded() && Time.time < lastJumpButtonTime + jumpTimeout) {
			audio.clip= jumpSound;
			audio.Play();
			
			verticalSpeed = CalculateJumpVerticalSpeed(jumpHeight + jumpHeightModifier + springJumpHeightModifier);
			
			SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void ApplyGravity ()
	{
		// The apex message is sent once per jump, on the first frame the vertical speed stops
		// rising.
		if (jumping && !jumpingReachedApex && verticalSpeed <= 0.0) {
			jumpingReachedApex = true;
			SendMessage("DidJumpReachApex", SendMessageOptions.DontRequireReceiver);
		}
	
		// In the air, speed drops by gravity per second; at gravity 10 and 50 frames per second
		// that is 0.2 per frame.
		if (IsGrounded ())
			verticalSpeed = 0;
		else
			verticalSpeed -= gravity * Time.deltaTime;
	}

	/// <summary>
	/// Uses v² = 2gh: with height 0.5 and gravity 10 the take-off speed is √10 ≈ 3.16. A negative
	/// sum gives NaN.
	/// </summary>
	public float CalculateJumpVerticalSpeed (float targetJumpHeight)
	{
		// From the jump height and gravity we deduce the upwards speed 
		// for the character to reach at the apex.
		return Mathf.Sqrt(2 * targetJumpHeight * gravity);
	}

	/// <summary>
	/// -10 lies outside the jumpTimeout window, so the same press cannot jump again on the next
	/// grounded frame.
	/// </summary>
	public void DidJump ()
	{
		jumping = true;
		jumpingReachedApex = false;
		lastJumpTime = Time.time;
		lastJumpButtonTime = -10;
	}
}
/*************************************************************************************************************************END OF FILE****/
