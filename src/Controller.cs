/*
 * Base controller for element spells. Awake binds the owner's transform, starts on the first
 * upgrade stat and listens for OnGameReset. Activate runs CastElementSpell locally and sends it by
 * RPC to the other peers. Each copy shows a charging effect, waits 0.5 s, then spawns the spell
 * prefab for the current level. Levels start at 1 and index both skillUpgradeStats and
 * elementPrefab as level minus one.
 */
using UnityEngine;
using System.Collections;

public class Controller : MonoBehaviour {

	#region public variables

	public GameObject ownerObject;
	public Transform chargingEffect;

	public float offsetX;
	public float offsetY;
	public float offsetZ;
	public Transform[] elementPrefab;
	protected Transform playerTransform;
	
	public int maxSkillLevel = 4;		// maximum level of skill
	public int currentSkillLevel = 1;   // current skill level
	public UpgradeStatModel[] skillUpgradeStats;	// an array of UpgradeStatModels for skill level upgrades
	public UpgradeStatModel currentSkillUpgradeStat;    // current skill upgrade stat

	#endregion
	
	#region initialise
	/// <summary>
	/// Awake this instance.
	/// This script is instantiated so have to initialise inside the Awake fuction, rather than the constructor.
	/// </summary>
	public virtual void Awake ()
	{
		playerTransform = ownerObject.transform;
		
		// Index 0 pairs with level 1, the same level-minus-one mapping that UpgradeSkillLevel
		// uses.
		currentSkillUpgradeStat = skillUpgradeStats[0];
		
		NotificationCenter.DefaultCenter().AddObserver(this, "OnGameReset");
	}
	#endregion

	public virtual int GetCurrentSkillLevel ()
	{
		return currentSkillLevel;
	}

	public virtual void OnGameReset (Notification notification)
	{
		// Setting the level to zero and then upgrading once lands on level 1 with
		// skillUpgradeStats[0].
		currentSkillLevel = 0;
		UpgradeSkillLevel();
	}

		public virtual UpgradeStatModel GetCurrentSkillUpgradeStat ()
		{
				return currentSkillUpgradeStat;
		}

		public virtual float GetPocoRequiredToCast ()
		{
				return currentSkillUpgradeStat.GetManaConsumptionModifier ();
		}
	#region Activate
	/// <summary>
	/// Activates the controller - casts the element spell.
	/// </summary>
	public virtual void Activate ()
	{
		StartCoroutine (CastElementSpell(ownerObject.name));
		// The other peers get the same owner name, so their copies spawn the spell and set it up
		// as not belonging to them.
		networkView.RPC ("CastElementSpell", RPCMode.Others, ownerObject.name);
	}

		public virtual bool IsUpgradeAble ()
		{
				return currentSkillLevel < maxSkillLevel ? true : false;
		}

		[RPC]
		public virtual void UpgradeSkillLevel ()
		{
				// At maxSkillLevel the level stays where it is and the stat is read again. For
				// example, level 3 with a max of 4 becomes 4 and picks skillUpgradeStats[3].
				if (currentSkillLevel < maxSkillLevel) {
						currentSkillLevel += 1;
				} 

				currentSkillUpgradeStat = skillUpgradeStats [currentSkillLevel-1];
		}
	#endregion

	[RPC]
	public virtual IEnumerator CastElementSpell (string ownerName)
	{
		 instantiateCastingEffect();
		yield return new WaitForSeconds(0.5f);
		// The prefab is chosen by level the same way as the stat, so elementPrefab needs
		// maxSkillLevel entries.
		Transform elementObject = (Transform)Instantiate (elementPrefab [currentSkillLevel - 1], transform.position, transform.rotation);
		ElementBaseSpell elementBaseSpell = (ElementBaseSpell)elementObject.GetComponentInChildren (typeof(ElementBaseSpell));
		// isMine tells SetupObject whether this copy belongs to the local player.
		if (networkView.isMine)
			elementBaseSpell.SetupObject (ownerName, true, currentSkillUpgradeStat);
		else
			elementBaseSpell.SetupObject (ownerName, false, currentSkillUpgradeStat);
	}

	[RPC]
	public virtual void instantiateCastingEffect()
	{
		Transform fx = (Transform)Instantiate(chargingEffect, transform.position + new Vector3(offsetX,offsetY,offsetZ), transform.rotation);
		// Parenting keeps the effect moving with the controller.
		fx.transform.parent = transform;
	}
	public virtual void Main ()
	{}
}
