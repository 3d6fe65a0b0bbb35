/*
 * The fire controller casts the base spell and, at max level, also spawns a fire mine whose setup
 * is delayed by fireMineDelay. It also keeps an attack count that callers raise, lower or set.
 */
using UnityEngine;
using System.Collections;

public class ControllerFire : Controller {

	public Transform fireMine;   // fire mine transform
	
	public float fireMineDelay = 2;  // lifetime of fire mine

	private int attackCount; // attack count
	
	[RPC]
	public override IEnumerator CastElementSpell (string ownerName)
	{

		// The base spell runs as its own coroutine, so its 0.5 s wait does not hold up the mine
		// below.
		StartCoroutine (base.CastElementSpell (ownerName));

		// The mine spawns at once, before the base spell appears.
		if (currentSkillLevel == maxSkillLevel) {
			Transform fireMineObject = (Transform)Instantiate (fireMine, transform.position, transform.rotation);
				
			ElementBaseSpell elementBaseSpell = (ElementBaseSpell)fireMineObject.GetComponentInChildren (typeof(ElementBaseSpell));
				
			if (networkView.isMine)
				elementBaseSpell.StartCoroutine (elementBaseSpell.SetupObject (ownerName, true, currentSkillUpgradeStat, fireMineDelay));
			else
				elementBaseSpell.StartCoroutine (elementBaseSpell.SetupObject (ownerName,false, currentSkillUpgradeStat, fireMineDelay));
		}

		// With no yield here, the body runs as soon as the method is called, and this empty
		// enumerator lets StartCoroutine finish immediately.
		return new object[0].GetEnumerator ();
	}

	public virtual void AddAttackCount (int amount)
	{
		attackCount += amount;
	}

	public virtual void ReduceAttackCount (int amount)
	{
		attackCount -= amount;
	}

	public virtual void SetAttackCount (int attackCount)
	{
		this.attackCount = attackCount;
	}

	public virtual int GetAttackCount ()
	{
		return attackCount;
	}

	#region Motherfucking junk
	public override void Main ()
	{}
	#endregion
}
