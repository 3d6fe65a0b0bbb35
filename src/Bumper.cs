/*
 * Pushes rigidbodies hit by this object's character controller upward and along the move
 * direction. Only hits on objects tagged Player, and not Terrain, count, and at most one hit is
 * handled per second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Bumper : MonoBehaviour
{
    public float pushPower = 5.0f;
    public bool isEnter = false;
    
    public virtual void onControllerCollisionEnter (ControllerColliderHit hit)
    {
        if(hit.gameObject.tag=="Player") moveBody(hit);
    }
    
    public virtual void moveBody(ControllerColliderHit hit)
    {
        Rigidbody body = hit.collider.attachedRigidbody;
    
        if (body == null || body.isKinematic)
            return;
        
        // Hits moving steeply downward (y below -0.3) are ignored, so landing on a body does not
        // launch it.
        if (hit.moveDirection.y < -0.3f)
            return;
        
        // The vertical part is fixed at 1 before scaling. A move direction of (1,0,0) with
        // pushPower 5 gives a velocity of (5,5,0).
        body.velocity = new Vector3(hit.moveDirection.x, 1, hit.moveDirection.z) * pushPower;
    }
    
    public virtual void OnControllerColliderHit(ControllerColliderHit hit) 
    {
        if(hit.gameObject.tag!="Terrain" && !isEnter) {
            onControllerCollisionEnter(hit);
            StartCoroutine(startTimer());
        }
    }
    
    public virtual IEnumerator startTimer() 
    {
        // While isEnter is true, OnControllerColliderHit ignores all hits, for one second.
        isEnter = true;
        yield return new WaitForSeconds(1);
        isEnter = false;
    }
}
