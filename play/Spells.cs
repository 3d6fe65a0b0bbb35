// The spell, effect, orb and power-up prefabs (Spells.Build(), before Players.Build()). Prefab names
// for Host.Prefab(...) (Spells.T(name) gives the Transform) and the fields that take them:
//   "FireBall1".."FireBall4", "WaterBall1".."WaterBall4", "WoodTornado1".."WoodTornado4" → the controllers' elementPrefab[0..3]
//   "FireMine" → ControllerFire.fireMine; "ChargingEffect" → Controller.chargingEffect
//   "AimAssist", "TargetMarker", "WaterTag", "LittleWaterBullet" → ControllerWater.AimAssist, marker, waterTag, littleWaterBulletPrefab
//   "FireMark", "WaterMark", "WoodMark" → ElementMarker.elementPrefab; "FireEffect", "WaterEffect", "WoodEffect" → ElementMarker.elementEffect
//   "Orb" → OrbFactory.orbPrefab (its Orb); "LevelUpEffect" → PocoExperience.levelUpEffect; "Medal" → MedalSystem.medalComponent
//   "InfiniteDashPowerUp", "DoubleJumpPowerUp", "DoubleDamagePowerUp", "OrbPack" → PowerUpManager.powerUpPrefabs (Spells.PowerUps())
//   "InfiniteDashBuff", "DoubleJumpBuff", "DoubleDamageBuff" → Buff.effects[1..3] (Spells.BuffEffects())
//   ("WaterBomb" and "FireMineBlast" are taken by the spells themselves.)
// Spells.Equip(controller) and Spells.Equip(elementMarker) fill those fields with skillUpgradeStats (Spells.UpgradeStats)
// and hit sounds; Spells.ElementTextures, MarkerTextures and EmoticonTextures give the GUI pictures.
using System;
using UnityEngine;

namespace Play
{
	public static class Spells
	{
		static readonly string[] SpellNames = { "FireBall", "WaterBall", "WoodTornado" };
		static readonly string[] ElementNames = { "Fire", "Water", "Wood" };

		public static void Build() { Host.Assets(Define); }

		static void Define()
		{
			for (int level = 1; level <= 4; level++)
			{
				// Fire: a blast around the caster that swells to the level's radius.
				Blast(Spell<ElementFire>(Prefab("FireBall" + level), 0.1f, 0.6f + 0.1f * level));
				// Wood: a spinning tornado on the caster (the spell's parent is hung on the owner);
				// it bursts water balls. The holder goes when the spell is over.
				GameObject holder = Prefab("WoodTornado" + level, typeof(ObjectWithLifeSpan));
				ElementWood wood = Spell<ElementWood>(Scenes.Make(holder, "Tornado", Vector3.zero), 1, 0.9f + 0.1f * level);
				holder.GetComponent<ObjectWithLifeSpan>().lifeSpan = wood.lifeSpan + 0.1f;
				wood.gameObject.AddComponent<WaterBallShield>().rotationSpeed = 720;
				BoxCollider box = wood.gameObject.AddComponent<BoxCollider>();
				box.isTrigger = true;
				box.size = new Vector3(2, 2, 2);
			}

			// The top-level fire mine: tiny until its delay is over, then it blasts.
			GameObject blast = Prefab("FireMineBlast", typeof(ParticleEmitter), typeof(ObjectWithEmitterLifeSpan));
			Fade(blast, 0.5f);
			ElementFire mine = Spell<ElementFire>(Prefab("FireMine"), 0.01f, 1);
			mine.targetScale = 2.5f;
			mine.visualPrefab = blast.transform;
			mine.audio.clip = new AudioClip("fire_mine_blast", 1);
			Blast(mine);

			// Water: a ball that falls on the aimed point and bursts into a bomb there. The ball
			// (named as ElementWater expects: balls ignore each other) hangs under a holder that the
			// top-level side bullets are hung on too.
			ElementWaterBomb bomb = Spell<ElementWaterBomb>(Prefab("WaterBomb"), 0.1f, 1);
			Blast(bomb);
			for (int level = 1; level <= 4; level++) WaterBall("WaterBall" + level, bomb);
			WaterBall("LittleWaterBullet", bomb);

			Prefab("ChargingEffect", typeof(ParticleEmitter), typeof(ObjectWithLifeSpan)).GetComponent<ObjectWithLifeSpan>().lifeSpan = 0.5f;
			Prefab("AimAssist", typeof(MeshRenderer));
			Prefab("TargetMarker", typeof(MeshRenderer), typeof(Marker));
			Prefab("WaterTag", typeof(MeshRenderer), typeof(ObjectWithLifeSpan)).GetComponent<ObjectWithLifeSpan>().lifeSpan = 1.5f;

			// Element marks above the player and the hit effects; an effect waits disabled until ElementMarker activates it.
			Type[] effects = { typeof(FireEffect), typeof(WaterEffect), typeof(WoodEffect) };
			for (int e = 0; e < 3; e++)
			{
				Prefab(ElementNames[e] + "Mark", typeof(MeshRenderer), typeof(ObjectWithFixRotation));
				ElementEffect effect = (ElementEffect)Prefab(ElementNames[e] + "Effect", typeof(ParticleEmitter)).AddComponent(effects[e]);
				effect.currentElementType = (ElementTypes)e;
				effect.enabled = false;
			}

			// An orb homes in at a steady speed: a step of 1/6 unit a frame cannot jump over the
			// 0.1 catch distance twice, while a growing one can leave it circling its receiver.
			GameObject orb = Prefab("Orb", typeof(MeshRenderer), typeof(Orb));
			orb.GetComponent<Orb>().moveAcceleration = 0;
			orb.transform.localScale = Vector3.one * 0.2f;

			// The orb pack falls to the ground with its controller and is picked up through its trigger.
			GameObject pack = Prefab("OrbPack", typeof(NetworkView), typeof(CharacterController), typeof(OrbPowerUp), typeof(MeshRenderer));
			pack.tag = "OrbPowerUp";
			pack.networkView.stateSynchronization = NetworkStateSynchronization.Off;
			pack.GetComponent<OrbPowerUp>().quantity = 5;
			pack.GetComponent<CharacterController>().height = 1;
			pack.AddComponent<SphereCollider>().isTrigger = true;
			pack.transform.localScale = Vector3.one * 0.3f;

			Type[] powerUps = { typeof(InfiniteDashPowerUp), typeof(DoubleJumpPowerUp), typeof(DoubleDamagePowerUp) };
			foreach (Type type in powerUps)
			{
				GameObject powerUp = Prefab(type.Name, type, typeof(NetworkView), typeof(NetworkPowerUpSync), typeof(AudioSource), typeof(MeshRenderer));
				powerUp.tag = "PowerUp";
				powerUp.networkView.observed = powerUp.GetComponent<NetworkPowerUpSync>();
				powerUp.audio.clip = new AudioClip("powerup_pickup", 0.5f);
				powerUp.AddComponent<SphereCollider>().isTrigger = true;
				Prefab(type.Name.Replace("PowerUp", "Buff"), typeof(ParticleEmitter));
			}

			Fade(Prefab("LevelUpEffect", typeof(ParticleEmitter), typeof(ObjectWithEmitterLifeSpan)), 1);
			Prefab("Medal", typeof(Medal));
		}

		static GameObject Prefab(string name, params Type[] components)
		{
			GameObject go = new GameObject(name, components);
			Host.AddPrefab(go);
			return go;
		}

		/// A spell: tagged as an attack, disabled until SetupObject, gone after its life span.
		static T Spell<T>(GameObject go, float scale, float lifeSpan) where T : ElementBaseSpell
		{
			T spell = go.AddComponent<T>();
			spell.enabled = false;
			spell.lifeSpan = lifeSpan;
			go.tag = "ElementAttack";
			go.transform.localScale = Vector3.one * scale;
			return spell;
		}

		/// A trigger ball whose radius is the spell's scale (the skill's radius modifier).
		static void Blast(ElementBaseSpell spell)
		{
			SphereCollider ball = spell.gameObject.AddComponent<SphereCollider>();
			ball.isTrigger = true;
			ball.radius = 1;
		}

		static void WaterBall(string name, ElementWaterBomb bomb)
		{
			GameObject holder = Prefab(name, typeof(ObjectWithLifeSpan));
			holder.GetComponent<ObjectWithLifeSpan>().lifeSpan = 3;
			ElementWater ball = Spell<ElementWater>(Scenes.Make(holder, "ElementWaterScript", Vector3.zero), 1, 0);
			ball.elementPrefab = bomb.transform;
			CharacterController body = ball.gameObject.AddComponent<CharacterController>();
			body.radius = 0.15f;
			body.height = 0.3f;
		}

		/// Emits for the given time, then fades out and goes.
		static void Fade(GameObject go, float seconds)
		{
			ObjectWithEmitterLifeSpan life = go.GetComponent<ObjectWithEmitterLifeSpan>();
			life.emitters = new[] { go.particleEmitter };
			life.lifeSpan = seconds;
			life.secondsBeforeDestroy = 0.5f;
		}

		// ---------------------------------------------------------------- for the player and arena builders

		public static Transform T(string name) { return Host.Prefab(name).transform; }

		public static Transform[] Levels(string prefix) { return new[] { T(prefix + 1), T(prefix + 2), T(prefix + 3), T(prefix + 4) }; }

		/// PowerUpManager.powerUpPrefabs: the three power-ups and the orb pack.
		public static Transform[] PowerUps() { return new[] { T("InfiniteDashPowerUp"), T("DoubleJumpPowerUp"), T("DoubleDamagePowerUp"), T("OrbPack") }; }

		/// Buff.effects, indexed by PowerUpType (Idle has none).
		public static Transform[] BuffEffects() { return new[] { null, T("InfiniteDashBuff"), T("DoubleJumpBuff"), T("DoubleDamageBuff") }; }

		/// Skill levels 1 to 4: radius (fire blast, water aim field and bomb, tornado width), poco
		/// cost, effect seconds, knockback, extra orbs.
		public static UpgradeStatModel[] UpgradeStats(ElementTypes element)
		{
			float[] radius = { 1.5f, 1.75f, 2, 2.5f }, knockBack = { 1.5f, 1.8f, 2.1f, 2.5f };
			float wide = element == ElementTypes.Water ? 0.25f : 0, push = element == ElementTypes.Wood ? 0.3f : 0;
			UpgradeStatModel[] stats = new UpgradeStatModel[4];
			for (int i = 0; i < 4; i++)
				stats[i] = new UpgradeStatModel
				{
					radiusModifier = radius[i] + wide, manaConsumptionModifier = element == ElementTypes.Fire ? 20 : 25,
					effectModifier = 3 + i, knockBackModifier = knockBack[i] + push, damageModifier = i * 0.5f,
				};
			return stats;
		}

		/// The view icons per skill level, normal and grey.
		public static ElementTextureModel[] ElementTextures(ElementTypes element)
		{
			ElementTextureModel[] icons = new ElementTextureModel[4];
			string name = ElementNames[(int)element].ToLowerInvariant();
			for (int i = 0; i < 4; i++)
				icons[i] = new ElementTextureModel { normalElementTexture = Scenes.Blank(name + "_level" + (i + 1)), greyElementTexture = Scenes.Blank(name + "_level" + (i + 1) + "_grey") };
			return icons;
		}

		public static Texture2D[] MarkerTextures() { return Array.ConvertAll(ElementNames, e => Scenes.Blank("mark_" + e.ToLowerInvariant())); }

		/// In the order of EmoticonGUI's face keys.
		public static Texture2D[] EmoticonTextures()
		{
			string[] faces = { "smile", "cry", "contempt", "angry", "shock", "love", "ray", "dumbass" };
			return Array.ConvertAll(faces, f => Scenes.Blank("emoticon_" + f));
		}

		public static void Equip(Controller controller)
		{
			ElementTypes element = controller is ControllerWater ? ElementTypes.Water : controller is ControllerWood ? ElementTypes.Wood : ElementTypes.Fire;
			controller.elementPrefab = Levels(SpellNames[(int)element]);
			controller.chargingEffect = T("ChargingEffect");
			controller.skillUpgradeStats = UpgradeStats(element);
			if (controller is ControllerFire fire) fire.fireMine = T("FireMine");
			if (controller is ControllerWater water)
			{
				water.AimAssist = T("AimAssist");
				water.marker = T("TargetMarker");
				water.waterTag = T("WaterTag");
				water.littleWaterBulletPrefab = T("LittleWaterBullet");
			}
		}

		public static void Equip(ElementMarker marker)
		{
			marker.elementPrefab = Array.ConvertAll(ElementNames, e => T(e + "Mark"));
			marker.elementEffect = Array.ConvertAll(ElementNames, e => T(e + "Effect"));
			marker.hitSound = Array.ConvertAll(ElementNames, e => new AudioClip("hit_" + e.ToLowerInvariant(), 0.5f));
		}
	}
}
