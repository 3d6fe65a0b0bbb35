/*
 * Fire status effect that inverts the victim's input for lifeSpan seconds. It starts half a second
 * after the hit, once the victim is grounded, and runs only on the victim's own client.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FireEffect : ElementEffect{
	
	public virtual IEnumerator Start(){
		movementController = (MovementController) root.GetComponentInChildren(typeof(MovementController));
			
		if (movementController.gameObject.networkView.isMine) {
			
			
			elementMarker = root.GetComponentInChildren<ElementMarker>();
            
			yield return new WaitForSeconds(0.5f);//wait half a second before the effect starts
			
			while (!movementController.IsGrounded ())
				yield return new WaitForSeconds(0.05f);
			

			movementController.SetRevertInput(true);
			
			
			yield return new WaitForSeconds(lifeSpan);
			
			
			movementController.SetRevertInput(false);
			DestroyGameObject();
		}
		
	}
    
	public override void OnTeleporting(){
		// Input is restored before the object is destroyed, so teleporting does not leave the
		// controls inverted.
		movementController.SetRevertInput (false);
		base.OnTeleporting();
	}
	
	public void Main(){}
}
