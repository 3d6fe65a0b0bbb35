/*
 * Wood spell that attaches to its caster and marks other players it touches with wood, applying
 * the hit only on the caster's client.
 */
using UnityEngine;

[System.Serializable]
public class ElementWood : ElementBaseSpell {
	
	public virtual void Awake()
	{
		spellElement = 2;
	}
	 
	public override void  SetupObject (string ownerName, bool isCurrentPlayer, UpgradeStatModel upgradeStatModel){
		
		// Sets the same fields as the base setup instead of calling it, then moves this object's
		// parent under the owner so the spell travels with the caster.
		ownerObject = GameObject.Find(ownerName);
		this.isCurrentPlayer = isCurrentPlayer;
		this. upgradeStatModel = upgradeStatModel;
		transform.parent.parent = ownerObject.transform;
		transform.localPosition = new Vector3(0,0,0);
		transform.localScale = new Vector3(upgradeStatModel.GetRadiusModifier(),1,1);// set up the width of the tornado;
		enabled = true;
	}

	public virtual void OnTriggerEnter (Collider other)
	{
		if (ownerObject !=null && ownerObject.name != other.name && other.tag == "Player" && isCurrentPlayer) 
		{
			ElementMarker elementMarker = (ElementMarker) other.gameObject.GetComponentInChildren(typeof(ElementMarker));
			elementMarker.AddElementMark ((int) ElementTypes.Wood, transform.position, ownerObject.name);
			elementMarker.networkView.RPC("AddElementMark", RPCMode.Others, (int) ElementTypes.Wood, transform.position, ownerObject.name);
		}
	}
	public void Main(){}
}
