/*
 * Moves a camera pivot to the target plus an offset each LateUpdate, then rotates it by mouse
 * input. Yaw turns around world up and pitch turns around the local right axis, and the pitch is
 * then clamped between two limit rotations built in Awake. When the loaded level is listed in
 * specialGameLevels, Start sets a fixed pitch and offset and disables a child DepthOfField
 * component.
 */
using UnityEngine;

[System.Serializable]
public class CameraPivot_CameraRelative : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;
    
    public float horizontalRotationSpeed;
    public float verticalRotationSpeed;
    public Vector2 rotationLimit;
    public bool invertY;
    public bool inputEnabled;
    
    public float axisMouseX  ;
    public float axisMouseY ;
    
    public string[] specialGameLevels;
    public int specialGameCameraAngle = 35;
    
    private Quaternion upperRotationLimit;
    private Quaternion lowerRotationLimit;
    private float rotationRange;
    private Transform t;

    public virtual void Awake ()
    {
        t = transform;
        // Both limits are measured from the pivot's starting local rotation. rotationLimit.y is
        // the lower limit and rotationLimit.x the upper, and rotationRange is their difference.
        lowerRotationLimit = t.localRotation * Quaternion.AngleAxis(rotationLimit.y, Vector3.right);
        upperRotationLimit = t.localRotation * Quaternion.AngleAxis(rotationLimit.x, Vector3.right);
        rotationRange = rotationLimit.x - rotationLimit.y;
    }
    
    public virtual void Start ()
    {
        // The first listed level that is loaded gets the special camera angle and offset.
        for(int i = 0, e=specialGameLevels.Length;i<e;i++) {
            if (Application.loadedLevelName.Equals(specialGameLevels[i])) {
                Quaternion rotation = t.localRotation;
                Vector3 euler = rotation.eulerAngles;
                euler.x = specialGameCameraAngle;
                rotation.eulerAngles = euler;
                t.localRotation = rotation;
                offset = new Vector3(0,4,-1.5f);
                gameObject.GetComponentInChildren<DepthOfField>().enabled = false;
                break;
            }    
        }
    }
    
    public virtual void LateUpdate ()
    {
        if (inputEnabled) {
            axisMouseX  = Input.GetAxis("Mouse X");
            // When input is disabled, the stored axis values are still applied each frame. Values
            // left from earlier input, or set on these public fields, keep rotating the pivot.
            axisMouseY = Input.GetAxis("Mouse Y");
        }
        t.position = target.position + offset;
        t.Rotate(0 , axisMouseX * horizontalRotationSpeed * Time.deltaTime , 0,Space.World );
        // invertY flips the sign of the pitch input.
        t.Rotate((!invertY ? 1 : -1 ) * axisMouseY * verticalRotationSpeed * Time.deltaTime , 0, 0);
        LimitRotation();

    }
    
    public virtual void LimitRotation()
    {
        Quaternion currentAngle = Quaternion.AngleAxis(t.localRotation.eulerAngles.x,Vector3.right);
        float angleToLower = Quaternion.Angle(currentAngle,lowerRotationLimit);
        float angleToUpper = Quaternion.Angle(currentAngle,upperRotationLimit);
        
        // Inside the limits, the angles to both limits add up to rotationRange. With limits 60 and
        // -10 (range 70), a pitch of 65 gives 75 to lower and 5 to upper, so it snaps to 60.
        if (angleToLower > rotationRange || angleToUpper > rotationRange) {
            Vector3 rotation = t.localRotation.eulerAngles;
            rotation.x = angleToLower <= angleToUpper ? lowerRotationLimit.eulerAngles.x : upperRotationLimit.eulerAngles.x;
            // Roll is zeroed whenever the pitch is clamped.
            rotation.z = 0;
            
            t.localEulerAngles = rotation;
        }
    }
}
