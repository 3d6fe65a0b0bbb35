/*
 * Water status effect that slows the victim by slowDownRate for lifeSpan seconds, after a
 * half-second delay and once the victim is grounded. It runs on the victim's own client and then
 * removes itself on every client.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WaterEffect : ElementEffect {
	public float slowDownRate =1;
	
	public virtual IEnumerator Start(){
		movementController = (MovementController) root.GetComponentInChildren(typeof(MovementController));
		if (movementController.gameObject.networkView.isMine) {
			elementMarker = root.GetComponentInChildren<ElementMarker>();
            
			yield return new WaitForSeconds(0.5f);//wait half a second before the effect starts
			
			while (!movementController.IsGrounded ())
				yield return new WaitForSeconds(0.05f);
			
			
			movementController.SetWalkingSpeedModifier (-slowDownRate);
			
			
		
			yield return new WaitForSeconds(lifeSpan);
			
			// Setting the modifier back to 0 undoes the slow; OnTeleporting does the same before
			// destroying the effect locally.
			movementController.SetWalkingSpeedModifier (0);
			DestroyGameObject();
		}
	}
	
	public override void OnTeleporting(){
		movementController.SetWalkingSpeedModifier (0);
		base.OnTeleporting();
	}
	
	public void Main(){}
}
