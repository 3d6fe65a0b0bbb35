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
		bool canBeBumped= (Mathf.Abs(ownerY - attackerY) < 180);
		bool isAttackerYawGreater= ownerY < attackerY;
		
		float limited0= ownerY - 90;
		float limited360= ownerY + 90;
		
		// When the window falls below 0 it is shifted by 360, and the attacker's yaw is shifted
		// along with it, so the window test is made on one continuous range.
		if(limited0 < 0)
		{
			limited0+= 360;
			limited360+= 360;
			
			if(attackerY < limited0)
				attackerY+= 360;
		}
		
		bool isWest= attackerY > limited0;
		if(attackerY > limited0)
		{
			isWest= attackerY < limited360;
		}
		// A window reaching past 360 also holds the yaws just past 0.
		else if(limited360 > 360)
			isWest= attackerY + 360 < limited360;
		
		bool shouldRevert= !isWest;
		
		if(shouldRevert)
		{
			if(isAttackerYawGreater)
				rotationSpeed= canBeBumped ? 1 : -1;
			else
				rotationSpeed= canBeBumped ? -1 : 1;
		}
		else
		{
			if(isAttackerYawGreater)
				rotationSpeed= canBeBumped ? -1 : 1;
			else
				rotationSpeed= canBeBumped ? 1 : -1;
		}
		
		// Sign comes from the branches above; magnitude is bumpForce times spinPower degrees per
		// frame, decaying by slowDownRate each frame until below 0.1.
		rotationSpeed*= bumpForce * spinPower;
		isRotating= true;
	}
	
	public void SetRotationSpeed(float speed){rotationSpeed= speed;}
	public float GetRotationSpeed(){return rotationSpeed;}
}
