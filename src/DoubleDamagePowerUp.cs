/*
 * Sets the pickup type to DoubleDamage before PowerUp.Start checks it for Idle.
 */
using System;
using UnityEngine;

[Serializable]
public class DoubleDamagePowerUp : PowerUp {

	protected override void Start () {
		currentPowerUpType	=	PowerUpType.DoubleDamage;
		base.Start ();
	}

	public override void Main () {}
}
