/*
 * Water projectile that falls under its own gravity through a CharacterController. When it hits
 * anything other than an object with the name it checks for, it leaves a water bomb carrying its
 * owner, local-player flag and upgrade stats, then destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class ElementWater : ElementBaseSpell {
	
	private float verticalSpeed = 0.0f;
	public float gravity = 10.0f;
	public Transform elementPrefab;
	
	public override void Update ()
	{
		// verticalSpeed accumulates over frames: with gravity 10, half a second gives about -5
		// units per second.
		ApplyGravity();
		
		CharacterController controller = (CharacterController)GetComponent(typeof(CharacterController));
		controller.Move(new Vector3(0, verticalSpeed, 0) * Time.deltaTime);
	}
	 
	public virtual void OnTriggerEnter (Collider other){}
	
	public virtual void OnCollisionEnter (Collision collisionInfo){
		
	}
	public virtual void OnControllerColliderHit (ControllerColliderHit hit){
		if (!hit.gameObject.name.Equals("ElementWaterScript"))//this grossly neccessary because either the controller is faulty or unity sucks badly
		{
			//Spawn an impact water element bomb
			if (isCurrentPlayer)
				SpawnWaterBomb(true);
			else
				SpawnWaterBomb(false);
			
			Destroy(gameObject);
		}
	
	}
	
	public virtual void  SpawnWaterBomb (bool isCurrentPlayer){
		Transform waterBomb = Instantiate(elementPrefab,transform.position,transform.rotation) as Transform;
		ElementBaseSpell elementBaseSpell = waterBomb.GetComponentInChildren<ElementBaseSpell>();
		// The bomb is given the projectile's owner, so the marks it makes are credited to the
		// caster.
		elementBaseSpell.SetupObject(ownerObject.name,isCurrentPlayer, upgradeStatModel);
	}
	
	public virtual void ApplyGravity(){
		verticalSpeed -= gravity * Time.deltaTime;	
	}
	public void Main(){}
}
