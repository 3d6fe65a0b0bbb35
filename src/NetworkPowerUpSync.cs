/*
 * Keeps a networked pickup's PowerUp type in step: the writing side sends it as an int, and
 * receivers cast it back onto their sibling PowerUp.
 */
using System;
using UnityEngine;

[Serializable]
public class NetworkPowerUpSync : MonoBehaviour {

	public virtual void OnSerializeNetworkView ( BitStream stream , NetworkMessageInfo info ) {
		int syncValue	=	0;
		
		if ( stream.isWriting ) {
			syncValue	=	(int)GetComponent<PowerUp>().GetCurrentPowerUpType();
			stream.Serialize ( ref syncValue );
		} else {
			stream.Serialize ( ref syncValue );
			GetComponent<PowerUp>().SetCurrentPowerUpType( syncValue );
		}
	}

	public virtual void Main () {}
}
