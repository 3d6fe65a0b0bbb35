/*
 * Fire spell that grows to a radius set by the caster's upgrade stats. When it touches another
 * player, it marks that player with fire and credits the caster's fire controller with an attack.
 */
using UnityEngine;

[System.Serializable]
public class ElementFire : ElementBaseSpell {
	
	public float targetScale = 1.5f;
	public float smoothTime = 0.1f;
	private float yVelocity = 0.0f;
	
	public virtual void Awake(){
		spellElement = 0;
	}
	
	public override void Update ()
	{
		base.Update();
		
		// SmoothDamp eases the scale toward targetScale and carries yVelocity between frames; only
		// the y axis is read because all three axes are kept equal.
		float newScaleY = Mathf.SmoothDamp(transform.localScale.y, targetScale, ref yVelocity, smoothTime);
		transform.localScale = new Vector3(newScaleY, newScaleY, newScaleY);
	}

	public virtual void OnTriggerEnter (Collider other)
	{
		// Only the caster's own client has isCurrentPlayer set, so the hit is applied there and
		// sent by RPC to the others instead of each client's copy applying it.
		if (ownerObject !=null && ownerObject.name != other.name && other.CompareTag("Player") && isCurrentPlayer) 
		{
			ElementMarker elementMarker = (ElementMarker) other.gameObject.GetComponentInChildren(typeof(ElementMarker));
			elementMarker.AddElementMark ((int) ElementTypes.Fire, transform.position, ownerObject.name);
			elementMarker.networkView.RPC("AddElementMark", RPCMode.Others, (int) ElementTypes.Fire, transform.position, ownerObject.name);
			
			((ControllerFire) ownerObject.GetComponentInChildren(typeof(ControllerFire))).AddAttackCount(1);
		}
	}

	public override void SetupObject (string ownerName, bool isCurrentPlayer, UpgradeStatModel upgradeStatModel)
	{
		base.SetupObject (ownerName, isCurrentPlayer, upgradeStatModel);
		targetScale = upgradeStatModel.GetRadiusModifier();
	}

	
	public void Main(){}
}
