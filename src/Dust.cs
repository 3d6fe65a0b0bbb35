/*
 * Switches emission on the walking and boosting dust emitters, and spawns a collision dust at this
 * object's position on every peer through an RPC.
 */
using UnityEngine;

[RequireComponent(typeof(NetworkView))]
public class Dust : MonoBehaviour {

	// public variables

	public GameObject ownerObject;
	public GameObject walkingDustPrefab;
	public GameObject boostingDustPrefab;
	public GameObject collideDustPrefab;
	// private variables

	private GameObject collideDust;
	
	#region ActivateWalkingDust
	public virtual void ActivateWalkingDust (bool activate)
	{
		
		((ParticleEmitter)walkingDustPrefab.GetComponent(typeof(ParticleEmitter))).emit = activate;
		
	}
	#endregion
	
	#region ActivateBoostingDust
	public virtual void ActivateBoostingDust (bool activate)
	{
		((ParticleEmitter)boostingDustPrefab.GetComponent(typeof(ParticleEmitter))).emit = activate;
	}
	#endregion
	
	#region PlayCollideDust
	public virtual void PlayCollideDust ()
	{
		// RPCMode.All includes the sender, so the local copy spawns through the same
		// InstantiateDust path as the other peers.
		networkView.RPC ("InstantiateDust", RPCMode.All, gameObject.transform.position);
	}
	#endregion
	
	#region InstantiateDust
	[RPC]
	public virtual void InstantiateDust (Vector3 position)
	{	
		// Every call leaves a new instance, and nothing here removes it.
		Object.Instantiate(collideDustPrefab, position, Quaternion.identity);
	}
	#endregion
	
	#region Motherfucking junk
	public virtual void Main ()
	{}
	#endregion

}
