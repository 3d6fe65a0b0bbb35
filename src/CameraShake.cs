/*
 * Shakes the camera for shakeTime seconds by random offsets around the position it had when the
 * shake began. Setting shakeNow, directly or through SetShakeNow, starts the shake on the next
 * Update, which then clears the flag.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraShake : MonoBehaviour
{
    public bool shakeNow;
    private float shakeTime = 0.6f;
    public float shakeDist = 1.0f;
    public Vector3 neutralPos;
    public Transform cameraTransform;
	
    public virtual void Update () 
    {
        if (shakeNow) {
            shakeNow = false;
            StartCoroutine(Shake(shakeTime,shakeDist));    
        }
    }
    
    public virtual void Start ()
    {
        cameraTransform=transform;
    }
    
    public virtual IEnumerator Shake(float shakeTime, float shakeDistance) 
    {
        float startTime = Time.time;
        // If a shake starts while another is running, this captures the already displaced position
        // as the new center.
        neutralPos = cameraTransform.position;
        while (Time.time < startTime + shakeTime) 
        {
            // Each frame the position is replaced outright, so any other movement of the camera
            // during the shake is overwritten.
            cameraTransform.position = neutralPos + Random.insideUnitSphere * shakeDistance;
            yield return null;
        }
        cameraTransform.position = neutralPos;
    } 
    
    public virtual void SetShakeNow(bool shakeNow) 
    {
        this.shakeNow = shakeNow;
    }
}
