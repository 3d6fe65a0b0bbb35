using System;
using UnityEngine;

[Serializable]
public class MovementManager : MonoBehaviour
{	
	public GameObject ownerObject;
	public float slowDownRate= 0.1f;
	public float spinPower= 2.5f;
	
	private float rotationSpeed= 0;
	private bool isRotating= false;
	
	//Function after getting bump
	public void Update()
	{	
		if(isRotating == true)
		{
			if(Mathf.Abs(rotationSpeed) > 0.1f)
			{
				rotationSpeed*= (1 - slowDownRate);
				Quaternion rotation= ownerObject.transform.rotation;
				Vector3 angles= rotation.eulerAngles;
				angles.y += rotationSpeed;
				rotation.eulerAngles= angles;
				ownerObject.transform.rotation= rotation;
			}
			else
			{
				rotationSpeed= 0;
				isRotating= false;
			}
		}
	}
	
	public void StartRotating(GameObject attacker, float bumpForce)
	{
		float ownerY= ownerObject.transform.rotation.eulerAngles.y;
		float attackerY= attacker.transform.rotation.eulerAngles.y;
		
		// The difference of two yaw angles in [0, 360) decides the spin direction together with
		// whether the attacker lies within 90 degrees on either side of the owner's yaw.
		bool isYawDifferenceUnder180= (Mathf.Abs(ownerY - attackerY) < 180);
		bool isAttackerYawGreater= ownerY < attackerY;
		
		float windowStart= ownerY - 90;
		float windowEnd= ownerY + 90;
		
		// When the window falls below 0 it is shifted by 360, and the attacker's yaw is shifted
		// along with it, so the window test is made on one continuous range.
		if(windowStart < 0)
		{
			windowStart+= 360;
			windowEnd+= 360;
			
			if(attackerY < windowStart)
				attackerY+= 360;
		}
		
		bool isInWindow= attackerY > windowStart;
		if(attackerY > windowStart)
		{
			isInWindow= attackerY < windowEnd;
		}
		// A window reaching past 360 also holds the yaws just past 0.
		else if(windowEnd > 360)
			isInWindow= attackerY + 360 < windowEnd;
		
		bool shouldRevert= !isInWindow;
		
		if(shouldRevert)
		{
			if(isAttackerYawGreater)
				rotationSpeed= isYawDifferenceUnder180 ? 1 : -1;
			else
				rotationSpeed= isYawDifferenceUnder180 ? -1 : 1;
		}
		else
		{
			if(isAttackerYawGreater)
				rotationSpeed= isYawDifferenceUnder180 ? -1 : 1;
			else
				rotationSpeed= isYawDifferenceUnder180 ? 1 : -1;
		}
		
		// Sign comes from the branches above; magnitude is bumpForce times spinPower degrees per
		// frame, decaying by slowDownRate each frame until below 0.1.
		rotationSpeed*= bumpForce * spinPower;
		isRotating= true;
	}
	
	public void SetRotationSpeed(float speed){rotationSpeed= speed;}
	public float GetRotationSpeed(){return rotationSpeed;}
}
