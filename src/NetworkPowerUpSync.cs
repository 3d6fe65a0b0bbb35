using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class NetworkPowerUpSync : MonoBehaviour {

	/// <summary>
	/// The owner writes the power-up type as an int and other peers apply it, so every client shows
	/// the same type.
	/// </summary>
	public virtual void OnSerializeNetworkView ( BitStream stream , NetworkMessageInfo info ) {
		int syncValue	=	0;
		
		if ( stream.isWriting ) {
			syncValue	=	RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke( GetComponent ( typeof(PowerUp) ) , "GetCurrentPowerUpType" , new object[]{} , typeof(MonoBehaviour) ));
			stream.Serialize ( ref syncValue );
		} else {
			stream.Serialize ( ref syncValue );
			UnityRuntimeServices.Invoke( GetComponent ( typeof(PowerUp) ) , "SetCurrentPowerUpType" , new object[]{ syncValue } , typeof(MonoBehaviour) );
		}
	}

	public virtual void Main () {}
}
