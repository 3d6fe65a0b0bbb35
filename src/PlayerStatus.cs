/*
 * Holds the player object that the HUD bar scripts read through GetOwnerObject.
 */
using UnityEngine;
using System;
[Serializable]
public class PlayerStatus : MonoBehaviour {

	public GameObject ownerObject;
	
	public PlayerStatus()
	{}
	
	public	virtual GameObject GetOwnerObject()
	{
		return ownerObject;
	}
}
