/*
 * Reacts when the owner's character controller hits something. The MovementController's inertia is
 * scaled down, reflected off the hit normal and written back, and hard hits turn the owner to face
 * the bounce. The owner keeps its height and is left turned only about the vertical axis.
 * Separately, Update runs a cooldown that restores isReady after getReadyInterval seconds once it
 * has been cleared. The remaining members are plain accessors for counters and the multiplier.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Bump : MonoBehaviour
{
    public GameObject ownerObject;
    public float inertiaPassingRate = 0.8f;
    public float inertiaPassingRateMultiplier= 1.0f;
    public float inertiaPassingLoss = 0.3f;
    public Vector3 normal;
    public float fieldOfHit = 90.0f;
    
    public float forceRequiredToBump = 2.0f;
    
    public AudioSource bumpSound;
    
    public float comboInterval = 3.5f;
    private float comboTimer = 0;
    private ArrayList comboCountHistory = new ArrayList();
    private bool isComboMode = false;
    
    private MovementController controller;
    
    public float getReadyTimer;
    public bool isReady = true;
    public float getReadyInterval = 1.5f;
    
    private int bumpCount;
    private int bumpComboCount;
    private int bumpCountInTime;
    private float bumpTimer;
    private float timeForBump;
    private UnityScript.Lang.Array bumpTimeList = new UnityScript.Lang.Array();
    
    public virtual void Awake()
    {
        // ownerObject must already be assigned in the inspector, because Awake reads it.
        controller = (MovementController)ownerObject.GetComponentInChildren(typeof(MovementController));
    }
    
    public virtual void Update()
    {
        if(!isReady) getReadyTimer+=Time.deltaTime;
        // The timer only advances while not ready, so readiness returns only after more than
        // getReadyInterval seconds spent not ready.
        if(getReadyTimer>getReadyInterval) {
            isReady = true;
            getReadyTimer=0;
        }
    }
    
    public virtual void HitObject(ControllerColliderHit hit)
    {
        Vector3 inertiaForce = controller.GetInertiaForce();
        // passingRatio is the share the owner keeps. With inertiaPassingRate 0.8, an inertia of
        // (10,0,0) hitting a wall with normal (-1,0,0) becomes (-2,0,0).
        float passingRatio = 1-inertiaPassingRate;
        Vector3 reflectVector = Vector3.Reflect(inertiaForce*passingRatio,hit.normal);
        controller.SetInertiaForce(reflectVector);
        float originalY =ownerObject.transform.position.y;
        
        // Only hits whose incoming inertia magnitude exceeds forceRequiredToBump (2 by default)
        // turn the owner along the reflected vector. Weaker hits keep the current heading.
        if(inertiaForce.magnitude > forceRequiredToBump) {
            ownerObject.transform.rotation = Quaternion.FromToRotation(Vector3.forward,reflectVector);
        }
        
        // The quaternion's x and then z components are zeroed, each written back before the next
        // read. This leaves only its y and w parts, a rotation about the vertical axis, which
        // removes any tilt FromToRotation added.
        Quaternion rotation = ownerObject.transform.rotation;
        rotation.x = 0;
        ownerObject.transform.rotation = rotation;
        rotation = ownerObject.transform.rotation;
        rotation.z = 0;
        ownerObject.transform.rotation = rotation;
        // The y captured before the hit is restored so a bump never changes the owner's height.
        Vector3 position = ownerObject.transform.position;
        position.y = originalY;
        ownerObject.transform.position = position;
    }
    
    public virtual void OnTriggerEnter(Collider other)
    {
    }
    
    [RPC]
    public virtual void PlayAudioSound()
    {
        // Plays this GameObject's own AudioSource. The [RPC] attribute lets peers invoke it
        // through a NetworkView.
        audio.Play();
    }
    
    public virtual void SetInertiaPassingRateMultiplier(float inertiaPassingRateMultiplier)
    {
        this.inertiaPassingRateMultiplier=inertiaPassingRateMultiplier;
    }
    
    public virtual float GetInertialPassingRateMultiPlier()
    {
        return inertiaPassingRateMultiplier;
    }
    
    public virtual void SetBumpCount(int amount) 
    {
        bumpCount = amount;   
    }
    
    public virtual int GetBumpCount() 
    {
        return bumpCount;
    }
    
    public virtual void SetBumpComboCount(int amount) 
    {
        bumpComboCount = amount;   
    }
    
    public virtual int GetBumpComboCount() 
    {
        return bumpComboCount;
    }
    
    public virtual void SetBumpCountInTime(int amount) 
    {
        bumpCountInTime = amount;   
    }
    
    public virtual int GetBumpCountInTime() 
    {
        return bumpCountInTime;
    }
    
    public virtual void SetTimeForBump(float timeForBump) 
    {
        this.timeForBump = timeForBump;   
    }
    
    public virtual float GetTimeForBump() 
    {
        return timeForBump;
    }
}
