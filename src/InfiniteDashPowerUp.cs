/*
 * Sets the pickup type to InfiniteDash before PowerUp.Start checks it for Idle.
 */
using System;
using UnityEngine;

[Serializable]
public class InfiniteDashPowerUp : PowerUp {

	protected override void Start () {
		currentPowerUpType	=	PowerUpType.InfiniteDash;
		base.Start ();
	}

	public override void Main () {}
}
