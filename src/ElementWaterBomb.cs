/*
 * Water blast that grows to the caster's radius stat and marks other players it touches with
 * water. The hit is applied on the caster's client and sent to the other clients.
 */
using UnityEngine;

[System.Serializable]
public class ElementWaterBomb : ElementBaseSpell {
	
	public float targetScale = 1.5f;
	public float smoothTime = 0.1f;
	private float yVelocity = 0.0f;
	
	public virtual void Awake(){
		spellElement = 1;
	}
	
	public override void Update ()
	{
		base.Update();
		
		float newScaleY = Mathf.SmoothDamp(transform.localScale.y, targetScale, ref yVelocity, smoothTime);
		transform.localScale = new Vector3(newScaleY, newScaleY, newScaleY);
	}

	public virtual void OnTriggerEnter (Collider other)
	{
		// A bomb spawned with isCurrentPlayer false, as the shield does, never marks anyone.
		if (ownerObject !=null && ownerObject.name != other.name && other.tag == "Player" && isCurrentPlayer)	
		{
			ElementMarker elementMarker = other.gameObject.GetComponentInChildren<ElementMarker>();
			elementMarker.AddElementMark ((int) ElementTypes.Water, transform.position, ownerObject.name);
			elementMarker.networkView.RPC("AddElementMark", RPCMode.Others, (int) ElementTypes.Water, transform.position, ownerObject.name);

		}
	}

	public override void SetupObject (string ownerName, bool isCurrentPlayer, UpgradeStatModel upgradeStatModel)
	{
		base.SetupObject (ownerName, isCurrentPlayer, upgradeStatModel);
		// The radius modifier becomes the final uniform scale, which Update reaches through
		// SmoothDamp.
		targetScale = upgradeStatModel.GetRadiusModifier();
	}
	
	public void Main(){}
}
