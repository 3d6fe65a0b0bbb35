/*
 * Plays the owner's animations, dust effects and dash audio based on the Player state. Work
 * happens only on frames where the state changed. It first turns off the rocket, both dust effects
 * and the dash sound, then turns on what the new state needs and crossfades to that state's clip.
 */
using UnityEngine;

[System.Serializable]
public class CharacterAnimation : MonoBehaviour
{
    public GameObject ownerObject;
    public Player playerComponent;
    public MovementController movementController;
    public Dash dashComponent;
    public Dust dust;
    
    public PlayerState currentState;
    public PlayerState previousState;
    
    public virtual void Start ()
    {
        // The owner is the parent object, and every component is found among its children.
        ownerObject = gameObject.transform.parent.gameObject;
        playerComponent = (Player)ownerObject.GetComponentInChildren(typeof(Player));
        movementController = (MovementController)ownerObject.GetComponentInChildren(typeof(MovementController));
        dust = (Dust)ownerObject.GetComponentInChildren(typeof(Dust));
        dashComponent = (Dash)ownerObject.GetComponentInChildren(typeof(Dash));
    }
    
    public virtual void Update ()
    {
        currentState = playerComponent.GetCurrentPlayerState();
        if (currentState != previousState) {
            // BroadcastMessage reaches every component on the owner and its children. Turning the
            // rocket off before the branch ensures leaving Dash stops it.
            ownerObject.BroadcastMessage("activateRocket",false);
            dust.ActivateBoostingDust(false);
            dust.ActivateWalkingDust(false);
            dashComponent.audio.Stop();
		    if(currentState == PlayerState.Walk) {
                animation.CrossFade("walkcycle loop");
             } else if (currentState == PlayerState.Run) {
                animation.CrossFade("walkcycle loop");
                dust.ActivateWalkingDust(true);
            } else if (currentState == PlayerState.Idle) {
                animation.CrossFade("idle long");
            } else if (currentState == PlayerState.Dash) {
                ownerObject.BroadcastMessage("activateRocket",true);
		        animation.CrossFade("dash loop");
                dust.ActivateBoostingDust(true);
                dashComponent.audio.Play();
	        } else if(currentState == PlayerState.Dragged) {
	            animation.CrossFade("knockback");		
	        } else if (currentState == PlayerState.Dizzy) {
	            animation.CrossFade("idle long");		
            } 
            // States without a branch still update previousState, so the current clip keeps
            // playing.
            previousState = currentState;
        }    
    }
}
