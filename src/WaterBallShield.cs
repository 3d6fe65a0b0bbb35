/*
 * Spinning shield that turns about the y axis by rotationSpeed degrees per second. It stops water
 * projectiles tagged ElementAttack and leaves a water bomb in their place.
 */
using UnityEngine;

[System.Serializable]
public class WaterBallShield : MonoBehaviour {
	 //Code to rotate a skill
	 private Transform thisTransform;
	 public float rotationSpeed=1;
	 public float totalRotation = 0;
	 public Transform parent;
     
     public virtual void Awake(){
		thisTransform = transform;
     }
	 
	 public virtual void OnTriggerEnter (Collider other)
	{
		if (other.CompareTag("ElementAttack"))	
				{
					ElementWater elementDestroyer = (ElementWater) other.gameObject.GetComponentInChildren(typeof(ElementWater));
					
					if (elementDestroyer){
						// Passing false makes the bomb harmless, because its trigger marks players
						// only when isCurrentPlayer is set.
						elementDestroyer.SpawnWaterBomb (false);
						Destroy(elementDestroyer.gameObject);
					}
				}
	}
	

     
     public virtual void Update(){
			Vector3 currentRotation = thisTransform.eulerAngles;
			currentRotation.y = totalRotation;		
			thisTransform.eulerAngles = currentRotation;
			totalRotation += rotationSpeed * Time.deltaTime;
			
     }

	 public void Main(){}
}
