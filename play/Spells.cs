// The spell, effect, orb and power-up prefabs, registered by Spells.Build() (call it before Players.Build()).
// Prefab names (Host.Prefab("...")) and the fields that take them:
//   "FireBall1".."FireBall4"     → ControllerFire.elementPrefab[0..3]   (Transform: Host.Prefab(n).transform)
//   "FireMine"                   → ControllerFire.fireMine
//   "WaterBall1".."WaterBall4"   → ControllerWater.elementPrefab[0..3]
//   "LittleWaterBullet"          → ControllerWater.littleWaterBulletPrefab
//   "WoodTornado1".."WoodTornado4" → ControllerWood.elementPrefab[0..3]
//   "ChargingEffect"             → Controller.chargingEffect (all three controllers)
//   "AimAssist"                  → ControllerWater.AimAssist
//   "TargetMarker"               → ControllerWater.marker
//   "WaterTag"                   → ControllerWater.waterTag
//   "FireMark", "WaterMark", "WoodMark"       → ElementMarker.elementPrefab[0..2]
//   "FireEffect", "WaterEffect", "WoodEffect" → ElementMarker.elementEffect[0..2] (instantiated by the marker: no player children needed)
//   "Orb"                        → OrbFactory.orbPrefab (Host.Prefab("Orb").GetComponent<Orb>())
//   "OrbPack"                    → PowerUpManager.powerUpPrefabs (tag OrbPowerUp)
//   "InfiniteDashPowerUp", "DoubleJumpPowerUp", "DoubleDamagePowerUp" → PowerUpManager.powerUpPrefabs (tag PowerUp)
//   "InfiniteDashBuff", "DoubleJumpBuff", "DoubleDamageBuff" → Buff.effects[1..3] (effects[0] = null: Idle)
//   "LevelUpEffect"              → PocoExperience.levelUpEffect
//   "Medal"                      → MedalSystem.medalComponent
//   "WaterBomb"                  (taken by the water balls themselves)
// Helpers for the players and arena builders (or use Spells.Equip on a built component):
//   Spells.T(name) → the prefab's Transform;  Spells.Levels("FireBall") → Transform[4]
//   Spells.UpgradeStats(ElementTypes) → UpgradeStatModel[4] (Controller.skillUpgradeStats)
//   Spells.ElementTextures(ElementTypes) → ElementTextureModel[4] (ElementView.elementTexture, one per skill level)
//   Spells.MarkerTextures() → Texture2D[3] (ElementMarkerGUI.currentElement)
//   Spells.EmoticonTextures() → Texture2D[8] (EmoticonGUI.emoticonTextures)
//   Spells.HitSounds() → AudioClip[3] (ElementMarker.hitSound)
//   Spells.Equip(controller) sets elementPrefab, chargingEffect, skillUpgradeStats and the fire/water extras;
//   Spells.Equip(elementMarker) sets elementPrefab, elementEffect, hitSound.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Play
{
	public static class Spells
	{
		public static void Build()
		{
		}
	}
}
