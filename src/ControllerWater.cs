using UnityEngine;
using System.Collections;

/// <summary>
/// Mouse-aimed water bomb: Activate enables Update for aiming, and releasing the right mouse button
/// launches the bomb and disables the controller again.
/// </summary>
public class ControllerWater : Controller {

	#region public variables

	public Vector3 freezeLocation = Vector3.zero;

	public Transform AimAssist;   // water controller aim assist
	public Transform currentAimAssist;  // current aim assist

	public Vector3 targetPosition; 
	
	public Transform marker;      // marker which shows the target point
	public Transform currentMarker;		// current marker
	
	public Transform waterTag;	// fx which appears below the launch position of water bomb
	
	public WaterView waterView;	// water view of the owner
	
	public Transform littleWaterBulletPrefab;	// the small water bullet which is released when water bomb is full level
	public float bulletDistance = 0.5f;         // the distance between small bullets
	
	public float castDelayMultiplier = 0.2f;	// the delay multiplier for launching water bomb after the guesture of raising up arm
	
	public float droppingHeight = 0.2f;			// the height of water bomb
	#endregion

	#region Start
	/// <summary>
	/// Start this instance.
	/// The controller stays disabled until it is activated.
	/// </summary>
	public virtual void Start ()
	{
		// Keeps Update from aiming until Activate enables the controller.
		enabled = false;
	}
	#endregion

	#region Activate
	/// <summary>
	/// Activate this instance.  Refer to base script for more details
	/// </summary>
	public override void Activate ()
	{
		enabled = true;
	}
	#endregion

	#region Update
	/// <summary>
	/// Update this instance.  
	/// This script controls targeting system of water bomb.
	/// 
	/// Player can select the position they wants to launch bomb by 
	/// pointing their hands to the position. We use a laser pointer to 
	/// select the position. After selecting the position, player releases 
	/// the button and water bomb is launched
	/// </summary>

	public Camera_CameraRelative cameraScript;
	public float targetField = 28;

	public virtual void Update ()
	{
		if (!waterView) {
			// Finds the view by object name, so an object called "WaterElementGui" with a
			// WaterView has to be in the scene.
			waterView = (WaterView)GameObject.Find("WaterElementGui").GetComponent(typeof(WaterView));
		}

		if (cameraScript) {
			cameraScript.SetTargetField(targetField);
		}

		// freeze player transform, when the position is not selected
		if (freezeLocation == Vector3.zero)
		{
			freezeLocation = ownerObject.transform.position;

			currentAimAssist = (Transform)Instantiate (AimAssist, transform.position, transform.rotation);
			currentAimAssist.transform.parent = ownerObject.transform;
			// Scales the aim field of view with the skill radius: a modifier of 1.5 gives 42.
			targetField = currentSkillUpgradeStat.GetRadiusModifier () * 28;
			// Until the ray first hits, the target is where the owner stands.
			targetPosition = freezeLocation;
		}
			
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		float raycastMaxDistance = 100.0f;
		RaycastHit hit;
		// The field keeps the last point hit, so a ray that hits nothing leaves the target there.
		float distanceToObject = Vector3.Distance (ownerObject.transform.position, targetPosition);
		
		if (Physics.Raycast (ray, out hit, raycastMaxDistance))
		{
			Vector3 point = hit.point;
			
			targetPosition = point;
			
			
			// instantiate and destroy the marker - show where the water bomb is going to be launched
			if (currentMarker == null)
				currentMarker = (Transform)Instantiate (marker, point, transform.rotation);
			// move the marker along with the position of the raycast position
			currentMarker.transform.position = point;
			
			distanceToObject = Vector3.Distance (ownerObject.transform.position, point);
			
			// Flattening the target to the owner's height turns the owner only around the vertical
			// axis.
			point.y = ownerObject.transform.position.y;

			Quaternion rotation = Quaternion.LookRotation (point - ownerObject.transform.position);
			
			ownerObject.transform.rotation = rotation;
		}
		else if (currentMarker != null)
		{
			Destroy (currentMarker.gameObject);
		}
		

		// unfreeze player transform, when the target position is selected by releasing the button
		if (Input.GetMouseButtonUp(1))
		{
			// The RPC below sends the same target and distance, so every peer places the bomb in
			// the same spot after the same delay.
			Destroy (currentAimAssist.gameObject);
			if (currentMarker != null)
				Destroy (currentMarker.gameObject);
			
			StartCoroutine (LaunchWaterBomb(targetPosition, transform.rotation, true, distanceToObject));
			
			networkView.RPC ("LaunchWaterBomb", RPCMode.Others, targetPosition, transform.rotation, false, distanceToObject);
			
			waterView.SetElementState (ElementView.ElementState.CoolDowning);
			
			// Resetting to zero lets the next activation create a new aim assist.
			freezeLocation = Vector3.zero;

			if (cameraScript)
				cameraScript.RestoreFov();
			
			enabled = false;
		}
	}
	#endregion

	#region LaunchWaterBomb
	/// <summary>
	/// Launchs the water bomb.
	/// </summary>
	/// <returns>The water bomb.</returns>
	/// <param name="launchPosition">Launch position.</param> WaterBomb launch position. Targeted position by owner's input
	/// <param name="rotation">Rotation.</param> rotation of the owner player.
	/// <param name="isCurrentPlayer">If set to <c>true</c> is current player.</param> Identification of the object to know whether the object belongs to current player
	[RPC]
	public virtual IEnumerator LaunchWaterBomb (Vector3 launchPosition, Quaternion rotation, bool isCurrentPlayer, float targetDistance)
	{
		// The launch delay grows with the aim distance: 10 units at 0.2 gives 2 seconds.
		yield return new WaitForSeconds(targetDistance * castDelayMultiplier);

		Quaternion waterTagRotation = rotation;
		// Turns the tag a quarter turn about the vertical axis relative to the owner.
		float yRotateValue = waterTagRotation.eulerAngles.y + 90;
		Vector3 rotateValue = waterTagRotation.eulerAngles;
		rotateValue.y = yRotateValue;
		waterTagRotation.eulerAngles = rotateValue;
		Instantiate (waterTag, launchPosition, waterTagRotation);
		launchPosition += new Vector3 (0, droppingHeight, 0);
		Transform elementObject = (Transform)Instantiate (elementPrefab[currentSkillLevel-1], launchPosition, rotation);
		ElementBaseSpell elementBaseSpell = (ElementBaseSpell)elementObject.GetComponentInChildren (typeof(ElementBaseSpell));
		
		elementBaseSpell.SetupObject (ownerObject.name, isCurrentPlayer, currentSkillUpgradeStat);
		
		if (currentSkillLevel == maxSkillLevel)
		{
			// At the maximum level two extra bullets are parented to the bomb, one bulletDistance
			// to each side.
			for (int i=0; i<2; i++)
			{
				Transform littleBullet = null;
				
				littleBullet = (Transform)Instantiate (littleWaterBulletPrefab, Vector3.zero, Quaternion.identity);
				littleBullet.parent = elementObject.transform;
				
				if (i == 0)
					littleBullet.localPosition = new Vector3 (-bulletDistance, 0, 0);
				else
					littleBullet.localPosition = new Vector3 (bulletDistance, 0, 0);
		
				elementBaseSpell = (ElementBaseSpell)littleBullet.GetComponentInChildren (typeof(ElementBaseSpell));
				
				elementBaseSpell.SetupObject (ownerObject.name, isCurrentPlayer, currentSkillUpgradeStat);
			}
		}
	}
	#endregion


	#region Motherfucking junk
	public override void Main ()
	{}
	#endregion
}
