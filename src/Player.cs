/*
 * Derives one PlayerState from the movement controller and dash each frame. Dash takes priority
 * over dragging, dragging over dizziness, and the movement state decides otherwise, with Walking
 * and Running both mapping to Run and Teleporting to Idle.
 */
using System;
using UnityEngine;

[Serializable]
public class Player : MonoBehaviour
{
	public GameObject ownerObject;
	public MovementController movementController;
	public Dash dashComponent;
	public float runSpeed= 1;
	public PlayerState currentPlayerState= PlayerState.Idle;
	
	public void Awake()
	{
		// The component must sit on a child of the player object; the controller and dash are
		// looked up in the parent's hierarchy.
		ownerObject= gameObject.transform.parent.gameObject;
		movementController= (MovementController) ownerObject.GetComponentInChildren(typeof(MovementController));
		dashComponent= (Dash) ownerObject.GetComponentInChildren(typeof(Dash));
	}
	
	public void Update()
	{	
		if(dashComponent.GetCurrentJetPackState()== JetPackState.Opened)
			currentPlayerState= PlayerState.Dash;
		else if(movementController.GetCurrentMovementState()== MovementState.Dragging)
			currentPlayerState= PlayerState.Dragged;
		else if(movementController.GetIsDizzy())
			currentPlayerState= PlayerState.Dizzy;
		else
		{
			// A movement state other than the four listed leaves the previous PlayerState
			// unchanged.
			if(movementController.GetCurrentMovementState()== MovementState.Idle)
				currentPlayerState= PlayerState.Idle;
			else if(movementController.GetCurrentMovementState()== MovementState.Walking)
				currentPlayerState= PlayerState.Run;
			else if(movementController.GetCurrentMovementState()== MovementState.Running)
				currentPlayerState= PlayerState.Run;
			else if(movementController.GetCurrentMovementState()== MovementState.Teleporting)
				currentPlayerState= PlayerState.Idle;
		}
	}
	
	public PlayerState GetCurrentPlayerState(){return currentPlayerState;}
	public void SetCurrentPlayerState(PlayerState currentPlayerState){this.currentPlayerState= currentPlayerState;}
}
