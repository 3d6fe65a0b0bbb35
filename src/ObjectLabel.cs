using UnityEngine;
using System;
// The target marker.
// The position of the target marker will be calculated so it always will be above
// the target game object in the game window.

[Serializable]
public class ObjectLabel : MonoBehaviour 
{
	// Reference to the target game object.
	public Transform target;
	
	// Offset of the target marker in world space coordinates.
	public Vector3 offset=Vector3.up;
	
	// Clamp the target marker to the game window.
	public bool clampToScreen;
	
	// Clamp the target marker to the game window plus a border specified by this value.
	// Unit is viewport coordinates (0..1)
	public float clampBorderSize =0.05f;
	
	// Camera game object named Main Camera.
	public GameObject cameraGameObject;
	
	/// <summary>
	/// Set by the RPC SetTarget. A label that owns a sign is kept, not destroyed, when its target
	/// is gone.
	/// </summary>
	public bool isOwningSign=false;
	
	// The camera used to place the object label.
	private Camera cam;
	
	// Optimization: Transform component of this game object.
	private Transform thisTransform;
	
	// Optimization: Transform component of camera.
	private Transform camTransform;
	
	public virtual void Start()
	{
		thisTransform=transform;
	}
	
	// Lookup and cache certain components.
	public virtual void Update()
	{
		// If there is no specified target then destroy this target marker.
		if((target==null))
		{
			if((!isOwningSign))
			{
				UnityEngine.Object.Destroy(thisTransform.gameObject);
				return;
			}
			else
			{
				return;
			}
		}
		// The camera is found by name once and then cached. While no "Main Camera" exists, the
		// label is not moved.
		if((cameraGameObject==null))
		{
			// Find the game object with the main camera.
			cameraGameObject=GameObject.Find("Main Camera");
			if(cameraGameObject!=null)
			{
				cam=(Camera)cameraGameObject.GetComponent(typeof(Camera));
				camTransform=cam.transform;
			}
			else
			{
				return;
			}
		}
		if((thisTransform!=null))
		{
			if(clampToScreen)
			{
				Vector3 relativePosition = camTransform.InverseTransformPoint(target.position);
				// Keeps the point at least one unit in front of the camera, so targets behind it
				// still land on screen.
				relativePosition.z=Mathf.Max(relativePosition.z,1);
				// The result is in viewport coordinates (0..1), the space GUIText and GUITexture
				// positions use.
				thisTransform.position=cam.WorldToViewportPoint(camTransform.TransformPoint((relativePosition+offset)));
				// Example: with a border of 0.05, x 1.3 becomes 0.95 and y -0.2 becomes 0.05.
				thisTransform.position=new Vector3(Mathf.Clamp(thisTransform.position.x,clampBorderSize,(1-clampBorderSize)),Mathf.Clamp(thisTransform.position.y,clampBorderSize,(1-clampBorderSize)),thisTransform.position.z);
			}
			else
			{
				thisTransform.position=cam.WorldToViewportPoint((target.position+offset));
			}
		}
	}
	
	[RPC]
	public virtual void SetTarget(string targetName)
	{
		target=GameObject.Find(targetName).transform;
		// Only the owner relays the target name to other peers. Each peer then resolves the name
		// locally.
		if(networkView.isMine)
		{
			networkView.RPC("SetTarget",RPCMode.Others,new object[] {targetName});
		}
		// Owning a sign keeps this label alive when its target disappears.
		isOwningSign=true;
		enabled=true;
	}
	
	/// <summary>
	/// Local variant. It sets the target without an RPC and leaves isOwningSign and enabled
	/// unchanged.
	/// </summary>
	public	virtual void SetTarget(string targetName,bool dummy)
	{
		target=GameObject.Find(targetName).transform;
	}
}
