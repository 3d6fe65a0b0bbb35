/*
 * Wood status effect that makes the victim dizzy for lifeSpan seconds, after a half-second delay
 * and once the victim is grounded. It runs only on the client that owns the victim's movement
 * controller.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WoodEffect : ElementEffect{
	public ElementHub elementHub;
	
	public virtual IEnumerator Start(){
		
		movementController = (MovementController) root.GetComponentInChildren(typeof(MovementController));
		
		// Other clients keep the effect object until the owning client's DestroyGameObject RPC
		// removes it.
		if (movementController.gameObject.networkView.isMine) {
			
			elementMarker = root.GetComponentInChildren<ElementMarker>();
            
			yield return new WaitForSeconds(0.5f);//wait half a second before the effect starts
			
			while (!movementController.IsGrounded ())
				yield return new WaitForSeconds(0.05f);
			
			movementController.SetIsDizzy(true);
			
		
			yield return new WaitForSeconds(lifeSpan);
			
			movementController.SetIsDizzy(false);
			DestroyGameObject();
		}
	}
	
	public override void OnTeleporting(){
		movementController.SetIsDizzy (false);
		base.OnTeleporting();
	}
	public void Main(){}
}
