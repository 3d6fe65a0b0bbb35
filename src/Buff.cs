/*
 * Tracks one timed power-up on the player and applies or reverts its effect on the owner's Dash
 * and MovementController. Each frame, Update first calls UpdateBuff. UpdateBuff reacts to any
 * difference between currentPowerUpState and previousPowerUpState: it clears the child effects,
 * undoes the old power-up and applies the new one. Only after that does Update copy the current
 * state into previousPowerUpState and reset the timer. When a non-Idle state has held for more
 * than buffInterval seconds, RemoveBuff sets the state to Idle, and the next UpdateBuff reverts
 * the effect.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Buff : MonoBehaviour
{
    public GameObject ownerObject;
    public MovementController moveController;
    
    public PowerUpType currentPowerUpState;
    public PowerUpType previousPowerUpState;
    
    public Dash dash;
    
    public float buffTimer;
    public float buffInterval = 10;
    
    public Transform[] effects;
    public Transform currentEffect;
    public Transform thisTransform;
    
    public virtual void Awake ()
    {
        thisTransform=transform;
    }
    
    public virtual void Start ()
    {
        // The owner is this object's parent, so Start needs a parent to exist. Dash and
        // MovementController are then looked up among the owner's children.
        ownerObject = gameObject.transform.parent.gameObject;
        moveController = (MovementController)ownerObject.GetComponentInChildren(typeof(MovementController));
        dash = (Dash)ownerObject.GetComponentInChildren(typeof(Dash));
    }

    public virtual void Update ()
    {
        UpdateBuff();
        // UpdateBuff has already compared these same two fields above. Syncing them here means
        // each change is handled in exactly one frame.
        if(currentPowerUpState != previousPowerUpState) {
            previousPowerUpState = currentPowerUpState;
            buffTimer = 0;
         } else {
            if(currentPowerUpState!=PowerUpType.Idle)
                buffTimer += Time.deltaTime;    
            // The timer only grows in non-Idle states. With buffInterval 10, a buff is removed on
            // the first frame after about ten seconds of steady state.
            if(buffTimer>buffInterval)
                RemoveBuff();
        }
    }
    
    public virtual void DestroyAllEffects() 
    {
        // Destroys every child of this transform. UpdateBuff parents each effect instance here.
        IEnumerator enumerator = thisTransform.GetEnumerator();
        while (enumerator.MoveNext ())		
        {
            Transform instance = (Transform)enumerator.Current;
            Destroy(instance.gameObject);
        }	
    }
    
    public virtual void UpdateBuff()
    {
        if(currentPowerUpState != previousPowerUpState) {
            DestroyAllEffects();
            if(previousPowerUpState == PowerUpType.InfiniteDash) {
                // Leaving InfiniteDash refills fuel to the real capacity, replacing the 999 that
                // was set when the buff was applied.
                dash.SetCurrentJetPackFuel(dash.GetFuelCapacity());
            } else if (previousPowerUpState == PowerUpType.DoubleJump) {
                // Leaving DoubleJump resets the jump height modifier to 0.
                moveController.SetJumpHeightModifier(0);
            }
            
            if(currentPowerUpState!=PowerUpType.Idle) {
                // effects is indexed by the power-up's enum value, so the array order must match
                // PowerUpType.
                currentEffect = (Transform)Instantiate(effects[(int)currentPowerUpState], thisTransform.position, thisTransform.rotation);
                currentEffect.transform.parent = thisTransform;    
            }
            
            if(currentPowerUpState == PowerUpType.InfiniteDash) {
                // An overheated jetpack is reset to Idle so the infinite fuel can be used at once.
                if(dash.GetCurrentJetPackState() == JetPackState.Overheated) {
                    dash.SetCurrentJetPackState(JetPackState.Idle);    
                }
                dash.SetCurrentJetPackFuel(999);
            } else if (currentPowerUpState == PowerUpType.DoubleJump) {
                // The modifier is set to twice the current jump height, for example 3 becomes 6.
                moveController.SetJumpHeightModifier(moveController.GetJumpHeight()*2);
            }
        }
    }
    
    public virtual void RemoveBuff()
    {
        currentPowerUpState = PowerUpType.Idle;    
    }
    
    public virtual void AddBuff(PowerUpType buff) 
    {
        currentPowerUpState = buff;
        buffTimer = 0;
    }
    
    public virtual PowerUpType GetCurrentPowerUpState() 
    {
        return currentPowerUpState;
    }
    
     public virtual void SetCurrentPowerUpState(PowerUpType currentPowerUpState) 
    {
        this.currentPowerUpState = currentPowerUpState;
    }
}
