using System;
using System.IO;
using UnityEngine;

namespace Play
{
	/// The player prefabs, one per pet ("Pet0".."Pet2", index as in ConnectGui's pet list), and the
	/// player's own small prefabs: the name label ("PlayerLabel"), the teleport ("Teleport"), landing
	/// dust ("CollideDust") and water splash ("WaterSplash", WaterSensor.waterSplashReference) effects.
	/// The spell, orb, medal and buff prefabs come from Spells (built first).
	public static class Players
	{
		public static void Build()
		{
			Host.Assets(() =>
			{
				Host.AddPrefab(Effect("Teleport", 1f));
				Host.AddPrefab(Effect("CollideDust", 0.5f));
				Host.AddPrefab(Effect("WaterSplash", 1.5f));

				// Instantiated over a remote player; ObjectLabel is enabled once it has its target.
				GameObject label = new GameObject("PlayerLabel", typeof(GUIText), typeof(ObjectLabel));
				label.guiText.anchor = TextAnchor.LowerCenter;
				ObjectLabel objectLabel = label.GetComponent<ObjectLabel>();
				objectLabel.offset = new Vector3(0, 1.4f, 0);
				objectLabel.enabled = false;
				Host.AddPrefab(label);

				// Fox runs faster, Frog jumps higher, Owl sees farther.
				float[] speed = { 2.4f, 2f, 1.8f }, jump = { 0.5f, 0.5f, 0.8f }, view = { 14, 17, 14 };
				for (int i = 0; i < Scenes.PetNames.Length; i++) Host.AddPrefab(Pet(i, speed[i], jump[i], view[i], label.transform));
			});
		}

		/// An effect that plays where it is made and goes after a while.
		static GameObject Effect(string name, float lifeSpan)
		{
			GameObject effect = new GameObject(name, typeof(ParticleEmitter), typeof(ObjectWithLifeSpan));
			effect.GetComponent<ObjectWithLifeSpan>().lifeSpan = lifeSpan;
			return effect;
		}

		/// Its own NetworkView for the RPCs of the object's components, syncing the observed one (if any).
		static void View(GameObject go, Component observed)
		{
			NetworkView view = go.AddComponent<NetworkView>();
			view.observed = observed;
			if (observed == null) view.stateSynchronization = NetworkStateSynchronization.Off;
		}

		static T Sync<T>(GameObject go) where T : Component
		{
			T sync = go.AddComponent<T>();
			View(go, sync);
			return sync;
		}

		static AudioSource Sound(GameObject go, string clip, float length)
		{
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = new AudioClip(clip, length);
			return source;
		}

		/// The player: scripts that SetUpPlayer enables for the owner start disabled.
		static GameObject Pet(int index, float walkingSpeed, float jumpHeight, float cameraDistance, Transform label)
		{
			GameObject root = new GameObject("Pet" + index, typeof(AudioSource), typeof(Player_CameraRelative), typeof(NetworkInit),
				typeof(NetworkInterpolatedTransform), typeof(MovementController), typeof(Taunt)) { tag = "Player", layer = 8 };
			CharacterController body = root.AddComponent<CharacterController>();
			body.center = new Vector3(0, 0.5f, 0); // the root stands on the ground
			body.height = 1;
			body.radius = 0.3f;
			View(root, root.GetComponent<NetworkInterpolatedTransform>());
			Sync<NetworkMovementControllerSync>(root);

			MovementController move = root.GetComponent<MovementController>();
			move.ownerObject = root;
			move.teleportEffectPrefab = Host.Prefab("Teleport");
			move.walkingSpeed = walkingSpeed;
			move.jumpHeight = jumpHeight;
			move.teleportSound = new AudioClip("fall_cliff", 1);
			move.drownSound = new AudioClip("fall_water", 1);
			move.jumpSound = new AudioClip("jump", 0.3f);
			move.inputEnabledOnGui = move.inputEnabled = true;
			move.enabled = false;

			GameObject playerObject = Scenes.Make(root, "PlayerComponent", Vector3.zero, typeof(Player));
			playerObject.GetComponent<Player>().enabled = false;
			Sync<NetworkPlayerSync>(playerObject);

			GameObject walletObject = Scenes.Make(root, "WalletComponent", Vector3.zero);
			Sound(walletObject, "orb_collect", 0.2f);
			Wallet wallet = walletObject.AddComponent<Wallet>();
			wallet.ownerObject = root;
			wallet.enabled = false;
			Sync<NetworkWalletSync>(walletObject);

			GameObject buffObject = Scenes.Make(root, "Buff", Vector3.zero); // no children of its own: they are the buff's effects
			Buff buff = buffObject.AddComponent<Buff>();
			buff.ownerObject = root;
			buff.effects = Spells.BuffEffects();
			Sync<NetworkBuffSync>(buffObject).buff = buff;

			// The camera first: the dash and the water aim change its field of view. The pivot follows the
			// player (its target) but turns only with the mouse: its parent drops the player's turns. The
			// rig is the last child, so it does so after every script that turns the player.
			GameObject rig = new GameObject("CameraRig", typeof(ObjectWithFixRotation));
			GameObject pivot = Scenes.Make(rig, "CameraPivot", new Vector3(0, 0.5f, 0), typeof(CameraPivot_CameraRelative));
			CameraPivot_CameraRelative pivotScript = pivot.GetComponent<CameraPivot_CameraRelative>();
			pivotScript.target = root.transform;
			pivotScript.offset = new Vector3(0, 0.5f, 0);
			pivotScript.horizontalRotationSpeed = 90;
			pivotScript.verticalRotationSpeed = 45;
			pivotScript.rotationLimit = new Vector2(40, -20); // pitch from 20 degrees up to 40 down: the camera looks down 15 to 75 degrees
			pivotScript.inputEnabled = true;
			pivotScript.specialGameLevels = new[] { "level_1_3" };
			pivotScript.enabled = false;
			// Looking down 35 degrees at the pivot from (0, 0.7 d, -d).
			GameObject cameraObject = Scenes.Make(pivot, "Main Camera", new Vector3(0, 0.7f * cameraDistance, -cameraDistance),
				typeof(Camera), typeof(Camera_CameraRelative), typeof(CameraShake), typeof(DepthOfField));
			cameraObject.tag = "MainCamera";
			cameraObject.transform.localRotation = Quaternion.Euler(35, 0, 0);
			cameraObject.camera.fieldOfView = 28;
			Camera_CameraRelative cameraScript = cameraObject.GetComponent<Camera_CameraRelative>();
			cameraScript.height = 0.7f * cameraDistance;
			cameraScript.distance = cameraDistance;
			cameraScript.damping = 0.3f;
			cameraScript.targetField = 28;
			cameraScript.target = root.transform;
			cameraScript.ownerObject = root;
			cameraScript.enabled = false;

			GameObject dashObject = Scenes.Make(root, "DashComponent", Vector3.zero);
			Sound(dashObject, "dash_loop", 1).loop = true;
			Dash dash = dashObject.AddComponent<Dash>();
			dash.ownerObject = root;
			dash.cameraScript = cameraScript;
			dash.inputEnabled = true;
			dash.enabled = false;
			Sync<NetworkDashSync>(dashObject);

			GameObject bumpObject = Scenes.Make(root, "BumpComponent", Vector3.zero);
			Bump bump = bumpObject.AddComponent<Bump>();
			bump.ownerObject = root;
			bump.bumpSound = Sound(bumpObject, "bump", 0.3f);
			View(bumpObject, null);

			GameObject pocoObject = Scenes.Make(root, "PocoBarComponent", Vector3.zero, typeof(PocoBar));
			pocoObject.GetComponent<PocoBar>().ownerObject = root;
			Sync<NetworkPocoBarSync>(pocoObject);

			GameObject experienceObject = Scenes.Make(root, "ExperienceComponent", Vector3.zero, typeof(PocoExperience));
			PocoExperience experience = experienceObject.GetComponent<PocoExperience>();
			experience.levelUpEffect = Spells.T("LevelUpEffect");
			experience.enabled = false;
			View(experienceObject, null);

			GameObject orbObject = Scenes.Make(root, "OrbFactory", Vector3.zero, typeof(OrbFactory));
			OrbFactory orbs = orbObject.GetComponent<OrbFactory>();
			orbs.ownerObject = root;
			orbs.orbPrefab = Host.Prefab("Orb").GetComponent<Orb>();
			View(orbObject, null);

			// One object each: an RPC runs on every component of its view's object that has the method.
			foreach (Type type in new[] { typeof(ControllerFire), typeof(ControllerWater), typeof(ControllerWood) })
			{
				GameObject controllerObject = Scenes.Make(root, type.Name, new Vector3(0, 0.5f, 0.5f), type);
				Controller controller = (Controller)controllerObject.GetComponent(type);
				controller.ownerObject = root;
				Spells.Equip(controller);
				if (controller is ControllerWater water) water.cameraScript = cameraScript;
				View(controllerObject, null);
			}

			GameObject medals = Scenes.Make(root, "MedalSystemComponent", Vector3.zero, typeof(MedalSystem));
			MedalSystem medalSystem = medals.GetComponent<MedalSystem>();
			medalSystem.ownerObject = root;
			medalSystem.medalComponent = Host.Prefab("Medal");
			medalSystem.filePath = Path.Combine(AppContext.BaseDirectory, "Data", "SideQuests.txt");
			for (int j = 1; j <= medalSystem.numberOfQuests; j++) Sync<NetworkQuestSync>(Scenes.Make(medals, "QuestComponent" + j, Vector3.zero));

			GameObject emoticonObject = Scenes.Make(root, "Emoticon", Vector3.zero, typeof(EmoticonGUI));
			EmoticonGUI emoticon = emoticonObject.GetComponent<EmoticonGUI>();
			emoticon.ownerObject = root;
			emoticon.emoticonTextures = Spells.EmoticonTextures();
			emoticon.emoticonAnimation = new GUIAnimatedItem();
			emoticon.animationDuration = 3;
			emoticon.offsetX = -32;
			emoticon.offsetY = -112;
			View(emoticonObject, null);

			GameObject dustObject = Scenes.Make(root, "Dust", Vector3.zero, typeof(NetworkView), typeof(Dust));
			dustObject.networkView.stateSynchronization = NetworkStateSynchronization.Off;
			Dust dust = dustObject.GetComponent<Dust>();
			dust.ownerObject = root;
			dust.walkingDustPrefab = Scenes.Make(dustObject, "WalkingDust", Vector3.zero, typeof(ParticleEmitter));
			dust.boostingDustPrefab = Scenes.Make(dustObject, "BoostingDust", Vector3.zero, typeof(ParticleEmitter));
			dust.walkingDustPrefab.particleEmitter.emit = dust.boostingDustPrefab.particleEmitter.emit = false;
			dust.collideDustPrefab = Host.Prefab("CollideDust");

			// The body: animation, flashing renderers and the rocket.
			GameObject model = Scenes.Make(root, "Model", Vector3.zero, typeof(Animation), typeof(MeshRenderer), typeof(CharacterAnimation), typeof(InvulrableEffect));
			Scenes.Make(model, "Body", new Vector3(0, 0.5f, 0), typeof(MeshRenderer));
			GameObject rocket = Scenes.Make(model, "Rocket", new Vector3(0, 0.5f, -0.3f), typeof(RocketEnabler));
			Scenes.Make(rocket, "Particle System", Vector3.zero, typeof(ParticleEmitter)).particleEmitter.emit = false;

			// After every other view: the mark it makes in Awake goes after the views that Network.Instantiate numbers.
			GameObject markerObject = Scenes.Make(root, "ElementMarker", new Vector3(0, 1.2f, 0), typeof(AudioSource), typeof(ElementMarker));
			ElementMarker marker = markerObject.GetComponent<ElementMarker>();
			Spells.Equip(marker);
			marker.ownerObject = root.transform;
			marker.offsetY = -0.7f;
			marker.camareShakeScript = cameraObject.GetComponent<CameraShake>();
			marker.wallet = wallet;
			marker.enabled = false;
			Sync<NetworkElementSync>(markerObject);
			rig.transform.parent = root.transform;

			Player_CameraRelative player = root.GetComponent<Player_CameraRelative>();
			player.ownerObject = root;
			player.objectLabelPrefab = label;
			player.thisTransform = root.transform;
			player.pivotTransform = pivot.transform;
			player.radarReference = rig.transform; // stands at the player on every map, north up
			player.mainCamera = cameraObject.camera;
			player.enabled = false;
			return root;
		}
	}
}
