/*
 * Drives the player camera in two modes. Normal eases the local position toward (0, height,
 * -distance) and the field of view toward targetField. Bungee holds the world position from its
 * first frame and keeps looking at the owner. OnTeleporting switches to Bungee, and OnRespawn
 * resets the pitch to 35 degrees and returns to Normal.
 */
using UnityEngine;

[System.Serializable]
public class Camera_CameraRelative : MonoBehaviour
{
    public float height;
    public float distance;
    public float damping;
    public float cameraCollisionTolerance;
    public Transform target;
    public bool inputEnabled;
    public float mouseScrollWheel;
    private float yVelocity = 0.0F;
    private float zVelocity = 0.0F;
    private Transform t;
    public float targetField;
    public Camera playerCamera;
    public float viewVelocity;
    public float smoothTime = 0.15f;
    
    public GameObject ownerObject;
    
    public CameraState currentCameraState = CameraState.Normal;
    
    public Vector3 freezePosition;
    
    public virtual void Awake()
    {
        t = transform;
        // Uses the legacy camera shorthand, so a Camera must be on this same GameObject.
        playerCamera = gameObject.camera;
    }
    
    public virtual void LateUpdate ()
    {
        if(currentCameraState==CameraState.Normal) {
            // damping and smoothTime are SmoothDamp's approximate times to reach the target. The
            // velocity fields carry state between frames.
            t.localPosition = new Vector3 (0,
                             Mathf.SmoothDamp (t.localPosition.y, height, ref yVelocity, damping),
                             Mathf.SmoothDamp (t.localPosition.z, -1 * distance, ref zVelocity, damping));

            playerCamera.fieldOfView = Mathf.SmoothDamp(playerCamera.fieldOfView,targetField,ref viewVelocity,smoothTime);
        } else if (currentCameraState == CameraState.Bungee) {
            // Vector3.zero marks a position not yet captured. OnRespawn resets it so the next
            // Bungee phase captures a fresh position.
            if(freezePosition==Vector3.zero)
                freezePosition = t.position;
            t.position = freezePosition;
            t.transform.LookAt(ownerObject.transform);
        }
    }
    
    public virtual void OnTeleporting() 
    {
        currentCameraState = CameraState.Bungee;
    }
    
    public virtual void OnRespawn() 
    {
        Quaternion rotation = t.localRotation;
        Vector3 euler = rotation.eulerAngles;
        euler.x = 35;
        rotation.eulerAngles = euler;
        t.localRotation = rotation;
        freezePosition = Vector3.zero;
        currentCameraState = CameraState.Normal;
    }
    
    public virtual void SetTargetField(float targetField) {
        this.targetField = targetField;
    }
    
    public virtual void RestoreFov() 
    {
        // Normal mode then eases the field of view back toward 28.
        targetField = 28;
    }
}
