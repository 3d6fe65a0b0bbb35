using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class DoubleJumpPowerUp : PowerUp {

	/// <summary>
	/// Type is set before base.Start so its Idle check passes.
	/// </summary>
	protected override void Start () {
		currentPowerUpType	=	PowerUpType.DoubleJump;
		base.Start ();
	}
	

	public override void Main () {}
}
