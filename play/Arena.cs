/*
 * Builds each arena map from code. Register queues, through Host.Assets, the one level-objective
 * texture that all maps share, and registers one builder per entry of Scenes.MapScenes; the host
 * then calls Build with that map's index. Build sizes the island by the index, creates the
 * managers, and wires every HUD script to the single PlayerStatus it makes. The static
 * levelObjective is set by the asset callback and read by every Build, so that callback has to run
 * before any map is built.
 */
using System;
using UnityEngine;

namespace Play
{
	/// The three arena maps of ConnectGui's list (Scenes.MapScenes), one layout: an island (bigger on each
	/// later map) with the sea along its east shore and a death platform under the other edges, spawn
	/// points, a spring coil, the managers and the HUD objects the scripts find by name. The first map
	/// has the Disconnect button.
	public static class Arena
	{
		/// InGameHUD.levelObjectiveTexture: the goal, shown over the arena when the level has loaded.
		static GameObject levelObjective;

		public static void Register()
		{
			Host.Assets(() =>
			{
				GUITexture goal = Pixels("LevelObjective", null, "level_objective", new Rect(-200, -60, 400, 120), typeof(FadeEffect));
				levelObjective = goal.gameObject;
			});
			for (int i = 0; i < Scenes.MapScenes.Length; i++)
			{
				// Copies the loop index for the lambda. A for loop keeps one variable for all
				// iterations, so capturing i itself would hand every builder the final value,
				// Scenes.MapScenes.Length.
				int map = i;
				Host.RegisterScene(Scenes.MapScenes[i], () => Build(map));
			}
		}

		/// A box collider sized by the transform's scale.
		static GameObject Box(string name, Vector3 center, Vector3 size, bool trigger, params Type[] scripts)
		{
			GameObject go = Scenes.Make(null, name, center, scripts);
			go.transform.localScale = size;
			go.AddComponent<BoxCollider>().isTrigger = trigger;
			return go;
		}

		/// A GUITexture sized in pixels only (scale zero), inset from its transform's viewport position.
		static GUITexture Pixels(string name, Transform parent, string texture, Rect inset, params Type[] scripts)
		{
			GameObject go = new GameObject(name, typeof(GUITexture));
			// The scripts are added before the parent, texture and inset are set. Unity runs Awake
			// inside AddComponent, so their Awake sees the object still unconfigured.
			foreach (Type s in scripts) go.AddComponent(s);
			go.transform.parent = parent;
			go.transform.localScale = Vector3.zero;
			go.guiTexture.texture = Scenes.Blank(texture);
			go.guiTexture.pixelInset = inset;
			return go.guiTexture;
		}

		/// <summary>
		/// Each bar starts at x = 347 with zero width and gets a maxPixel of 330. The experience
		/// boxes start at the same left edge, and the type's name becomes the object's name.
		/// </summary>
		static T Bar<T>(string texture, float y, float height, PlayerStatus status) where T : GuiBarGui
		{
			T bar = Pixels(typeof(T).Name, null, texture, new Rect(347, y, 0, height), typeof(T)).GetComponent<T>();
			bar.playerStatus = status;
			bar.maxPixel = 330;
			return bar;
		}

		static void Build(int map)
		{
			// Half the island's side: map 0 gives 12 (a 24 by 24 island), map 1 gives 15 and map 2
			// gives 18. Every position below scales with it.
			float half = 12 + 3 * map;

			// ---- the island: ground (top at y = 0), sea to the east, death platform under the other edges
			Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(2 * half, 1, 2 * half), false).tag = "Terrain";
			// Centred 10 past the shore with width 20, the water spans x from half to half + 20
			// (12 to 32 on map 0), with its top at y = -0.5. Its 2 * half + 40 in z reach 20 past
			// the island to the north and south. The death platform, centred at half / 2 - 50 with
			// width 100 + half, runs from x = -100 to x = half, meeting the water at the shore.
			Box("Water", new Vector3(half + 10, -20.5f, 0), new Vector3(20, 40, 2 * half + 40), true, typeof(WaterSensor))
				.GetComponent<WaterSensor>().waterSplashReference = Host.Prefab("WaterSplash");
			// Deeper than a player sinks in the water before the respawn (about 10), so a copy moving back from there to a spawn point never crosses it.
			Box("DeathPlatform", new Vector3(half / 2 - 50, -16, 0), new Vector3(100 + half, 2, 200), true, typeof(DeathPlatform));

			// Six spawn points sit at 60 degree steps on a circle of radius 0.6 * half. On map 0
			// the radius is 7.2, so SpawnPoint1 is at (7.2, 0.25, 0) and SpawnPoint2 at (3.6,
			// 0.25, 6.24).
			for (int i = 0; i < 6; i++)
			{
				float a = i * Mathf.PI / 3;
				GameObject spawn = Scenes.Make(null, "SpawnPoint" + (i + 1), new Vector3(Mathf.Cos(a), 0, Mathf.Sin(a)) * half * 0.6f + Vector3.up * 0.25f, typeof(SpawnPoint), typeof(NetworkView));
				spawn.tag = "SpawnPoint";
			}
			// Power-up points sit at -0.4, 0 and 0.4 times half in x, and i % 2 moves the middle
			// one 0.3 * half north. On map 0 that gives (-4.8, 0.5, 0), (0, 0.5, 3.6) and (4.8,
			// 0.5, 0). Unlike player spawns, they get no NetworkView.
			for (int i = 0; i < 3; i++)
			{
				GameObject point = Scenes.Make(null, "PowerUpSpawnPoint" + (i + 1), new Vector3((i - 1) * half * 0.4f, 0.5f, (i % 2) * half * 0.3f), typeof(SpawnPoint));
				point.tag = "PowerUpSpawnPoint";
				point.GetComponent<SpawnPoint>().isPowerUp = true;
			}

			GameObject coil = Scenes.Make(null, "SpringCoil", new Vector3(-half / 2, 0.25f, -half / 2), typeof(SpringCoil), typeof(Animation));
			// No SphereCollider or AudioSource is added here, so these lines need the coil to have
			// both after Scenes.Make.
			coil.GetComponent<SphereCollider>().isTrigger = true;
			coil.GetComponent<SphereCollider>().radius = 0.75f;
			coil.audio.clip = new AudioClip("spring_coil", 0.5f);

			// ---- managers
			Scenes.Make(null, "GameManager", Vector3.zero, typeof(GameManager), typeof(NetworkGameManagerSync));
			Scenes.Make(null, "GameMessageManager", Vector3.zero, typeof(GameMessageManager));
			PowerUpManager powerUps = Scenes.Make(null, "PowerUpManager", Vector3.zero, typeof(PowerUpManager)).GetComponent<PowerUpManager>();
			powerUps.spawnInterval = 15;
			powerUps.powerUpPrefabs = Spells.PowerUps();
			if (map == 0) Scenes.Make(null, "Disconnect", Vector3.zero, typeof(Disconnect));

			// ---- HUD
			GameMessageViewer messages = Scenes.Make(null, "GameMessageViewer", Vector3.zero, typeof(GameMessageViewer)).GetComponent<GameMessageViewer>();
			messages.normalGuiSkin = Scenes.Skin("NormalMessageSkin");
			messages.notificationGuiSkin = Scenes.Skin("NotificationMessageSkin");
			messages.warningGuiSkin = Scenes.Skin("WarningMessageSkin");
			messages.notificationClip = new AudioClip("message_notification", 0.5f);
			messages.warningClip = new AudioClip("message_warning", 0.5f);

			// This one object carries the PlayerStatus, the HUD and a NetworkView. Its status is
			// the single instance given below to the hub, every element view, upgrade button,
			// marker and bar.
			GameObject statusObject = Scenes.Make(null, "PlayerStatusGUI", Vector3.zero, typeof(PlayerStatus), typeof(InGameHUD), typeof(NetworkView));
			PlayerStatus status = statusObject.GetComponent<PlayerStatus>();
			InGameHUD hud = statusObject.GetComponent<InGameHUD>();
			hud.enabled = false;
			hud.inputEnabled = true;
			hud.inGameHubSkin = Scenes.Skin("InGameHubSkin");
			hud.inGameMenuSkin = Scenes.Skin("InGameMenuSkin");
			hud.inGameMenuDynamicSkin = Scenes.Skin("InGameMenuDynamicSkin");
			hud.playerNameTexture = Scenes.Blank("icon_player_name");
			hud.orbCountTexture = Scenes.Blank("icon_orb_count");
			hud.crownTextureIcon = new[] { Scenes.Blank("crown_gold"), Scenes.Blank("crown_silver"), Scenes.Blank("crown_bronze") };
			hud.inGameMenuButton = Scenes.Blank("menu_button");
			hud.inGameMenuBox = Scenes.Blank("menu_box");
			hud.menuSelectionEffect = Scenes.Blank("menu_selection_effect");
			hud.arrowSelectionEffect = Scenes.Blank("arrow_selection_effect");
			hud.inGameMenuOptions = new[] { "Resume Game", "Settings", "Quit Game" };
			hud.inGameMenuSoundOptions = new[] { "Master Volume", "Music Volume" };
			hud.soundOptionTextSpacing = 10;
			hud.musicVolumeDataList = Scenes.VolumeTable();
			// Every map's HUD gets the transform of the same objective object made once in
			// Register.
			hud.levelObjectiveTexture = levelObjective.transform;
			// The menu button at the top left opens the Escape menu of the HUD at the root.
			Pixels("MenuButton", statusObject.transform, "menu_button", new Rect(10, 680, 40, 40), typeof(ExecutionButton));

			MiniMap miniMap = Scenes.Make(null, "MiniMap", Vector3.zero, typeof(MiniMap)).GetComponent<MiniMap>();
			miniMap.radarBG = Scenes.Blank("radar_background");
			miniMap.blip = Scenes.Blank("blip_player");
			miniMap.blipChasing = Scenes.Blank("blip_chasing");
			miniMap.selfBlip = Scenes.Blank("blip_self");
			miniMap.orbPackBlip = Scenes.Blank("blip_orb_pack");
			miniMap.enemyTag = "Player";
			miniMap.mapScale = 3;

			Chat chat = Scenes.Make(null, "Chat", Vector3.zero, typeof(Chat), typeof(AudioSource), typeof(NetworkView)).GetComponent<Chat>();
			chat.enabled = false;
			chat.chatGuiSkin = Scenes.Skin("ChatSkin");
			chat.chatGuiSkin.label.fontSize = 18;
			chat.chatGuiSkin.label.normal.textColor = Color.white;
			chat.chatSoundClip = new AudioClip("chat_message", 0.3f);

			// ---- elements: the hub, one view per element with its upgrade button, the selection ring, the marker
			GUITexture ring = Pixels("ElementSelectionRingGui", null, "element_selection_ring", new Rect(664, 0, 128, 128), typeof(ElementSelectionRingGui));
			// The ring is 128 wide at x = 664, so its centre (728) lands on the centre of the
			// first 96-wide view at 680. The step of 110 matches the views' spacing of 680 + 110 *
			// i.
			ring.GetComponent<ElementSelectionRingGui>().defaultStartX = 664;
			ring.GetComponent<ElementSelectionRingGui>().distanceBetweenElement = 110;

			ElementHub hub = Scenes.Make(null, "ElementHub", Vector3.zero, typeof(ElementHub)).GetComponent<ElementHub>();
			hub.inputEnabled = true;
			hub.playerStatus = status;
			hub.selectClip = new AudioClip("element_select", 0.3f);
			hub.errorClip = new AudioClip("element_error", 0.3f);
			string[] elements = { "Fire", "Water", "Wood" };
			Type[] viewTypes = { typeof(FireView), typeof(WaterView), typeof(WoodView) };
			for (int i = 0; i < 3; i++)
			{
				float x = 680 + 110 * i;
				string element = elements[i].ToLowerInvariant();
				ElementView view = (ElementView)Pixels(elements[i] + "ElementGui", hub.transform, element + "_level1", new Rect(x, 16, 96, 96), viewTypes[i]).GetComponent(viewTypes[i]);
				view.playerStatus = status;
				// The index is cast to ElementTypes, so elements and viewTypes must follow that
				// enum's order. The same cast sets the element textures and the upgrade button's
				// element.
				view.currentElement = (ElementTypes)i;
				view.buttonName = elements[i];
				view.defaultScale = 96;
				view.defaultOffSetX = x;
				view.defaultOffSetY = 16;
				// When selected, a view grows from 96 to 112 and moves 8 left and 8 down, keeping
				// its centre fixed. For the first view, 680 + 48 = 672 + 56 = 728, and 16 + 48 = 8
				// + 56 = 64.
				view.selectedScale = 112;
				view.selectedOffSetX = x - 8;
				view.selectedOffSetY = 8;
				view.elementTexture = Spells.ElementTextures((ElementTypes)i);
				view.elementMenuSoundFx = new AudioClip(element + "_cast", 0.3f);
				view.elementMenuDisabledSoundFx = new AudioClip("element_disabled", 0.3f);

				// The 32-pixel button is centred across the view (x + 32 to x + 64) with its
				// bottom at 112, the top of the view, which starts at y = 16 and is 96 high.
				GUITexture button = Pixels("UpgradeButton", view.transform, "upgrade_button", new Rect(x + 32, 112, 32, 32), typeof(UpgradeButton));
				button.tag = "UpgradeButton";
				button.enabled = false;
				UpgradeButton upgrade = button.GetComponent<UpgradeButton>();
				upgrade.playerStatus = status;
				upgrade.elementHub = hub;
				upgrade.elementControllerType = (ElementTypes)i;
				upgrade.upgradeButton = "Upgrade-" + elements[i];
				upgrade.offSetX = 32;
				upgrade.offSetY = 96;
				upgrade.offSetWidth = upgrade.offSetHeight = -64;
			}
			// These lookups find the views only because Pixels parented each view to hub.transform
			// in the loop.
			hub.fireView = hub.GetComponentInChildren<FireView>();
			hub.waterView = hub.GetComponentInChildren<WaterView>();
			hub.woodView = hub.GetComponentInChildren<WoodView>();

			ElementMarkerGUI marker = Pixels("ElementMarkerGUI", null, "mark_fire", new Rect(620, 40, 48, 48), typeof(ElementMarkerGUI)).GetComponent<ElementMarkerGUI>();
			marker.playerStatus = status;
			marker.currentElement = Spells.MarkerTextures();

			// ---- bars (bottom centre, the orb bar at the top) and the experience boxes with the level
			Bar<OrbBarGui>("orb_bar", 720, 20, status);
			Bar<PocoBarGui>("poco_bar", 56, 14, status);
			Bar<DashBarGui>("dash_bar", 38, 14, status);
			Bar<ExperienceBarGui>("experience_bar", 20, 10, status);
			ExpBarGui boxes = Scenes.Make(null, "ExpBarGui", Vector3.zero, typeof(ExpBarGui)).GetComponent<ExpBarGui>();
			boxes.playerStatus = status;
			// The array is sized by the maxBarCount the new ExpBarGui starts with, and gets one
			// disabled box per slot. Box i spans x 347 + 42 * i to 385 + 42 * i, so box 1 covers
			// 347 to 385 and box 2 starts at 389.
			boxes.expBars = new GameObject[boxes.maxBarCount];
			for (int i = 0; i < boxes.expBars.Length; i++)
			{
				GUITexture box = Pixels("ExpBox" + (i + 1), boxes.transform, "experience_box", new Rect(347 + 42 * i, 76, 38, 12));
				box.enabled = false;
				boxes.expBars[i] = box.gameObject;
			}
			// A GUIText is placed at its transform's viewport position, so (0.33, 0.107) is a
			// fraction of the screen. With MiddleRight, the text's right edge ends there.
			GameObject level = Scenes.Make(null, "PlayerLevelText", new Vector3(0.33f, 0.107f, 0), typeof(GUIText));
			level.transform.parent = boxes.transform;
			level.guiText.anchor = TextAnchor.MiddleRight;
			boxes.playerLevelText = level.guiText;

			Scenes.Make(null, "ComboOrbGUI", Vector3.zero, typeof(ComboOrbGUI)).GetComponent<ComboOrbGUI>().comboOrbGuiSkin = Scenes.Skin("ComboOrbSkin");
			Scenes.Make(null, "MedalSystemGUI", Vector3.zero, typeof(MedalSystemGUI));
			Scenes.Make(null, "TooltipsManager", Vector3.zero, typeof(TooltipsManager)).GetComponent<TooltipsManager>().tooltipsImage = Scenes.Blank("tooltips");
			CustomMouseCursor cursor = Scenes.Make(null, "CustomMouseCursor", Vector3.zero, typeof(CustomMouseCursor)).GetComponent<CustomMouseCursor>();
			cursor.CursorNormal = new GUIStyle { normal = { background = Scenes.Blank("cursor_normal") } };
			cursor.CursorPressed = new GUIStyle { normal = { background = Scenes.Blank("cursor_pressed") } };
			cursor.GroundStyle = new GUIStyle();
			GameObject fps = Scenes.Make(null, "FPS", new Vector3(0.5f, 0.995f, 0), typeof(GUIText), typeof(ShowFramePerSecond));
			fps.guiText.anchor = TextAnchor.UpperCenter;
		}
	}
}
