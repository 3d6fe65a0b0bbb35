using System;
using UnityEngine;

namespace Play
{
	/// The scenes the start builds in code, as a scene file would lay them out, with blank placeholder
	/// art: Boot (splash and the managers), Menu (main menu and lobby) and Lobby (the menu with the lobby open).
	public static class Scenes
	{
		/// The scene names of ConnectGui's three maps; their music ids are the soundtracks 1 to 3.
		public static readonly string[] MapScenes = { "level_1_1", "level_1_2", "level_1_3" };

		/// The pet at index i of ConnectGui's list spawns the player prefab named "Pet" + i.
		public static readonly string[] PetNames = { "Fox", "Owl", "Frog" };

		public static void Register()
		{
			Host.RegisterScene("Boot", Boot);
			Host.RegisterScene("Menu", Menu);
			Host.RegisterScene("Lobby", Lobby);
			// The arena maps (MapScenes) and the prefabs (Pet0..Pet2, spells, orbs ...) are registered here.
			Spells.Build();
			Players.Build();
			Arena.Register();
		}

		/// A blank texture: a name, no pixels.
		public static Texture2D Blank(string name) { return new Texture2D(1, 1) { name = name }; }

		public static Font NewFont(string name) { return new Font(name); }

		public static GUISkin Skin(string name)
		{
			GUISkin skin = ScriptableObject.CreateInstance<GUISkin>();
			skin.name = name;
			skin.font = NewFont(name + "Font");
			return skin;
		}

		/// The volume levels shared by the main menu and the in-game menu: saved index i means the same level in both.
		public static MusicVolumeData[] VolumeTable()
		{
			MusicVolumeData[] table = new MusicVolumeData[6];
			for (int i = 0; i < table.Length; i++)
				table[i] = new MusicVolumeData { displayText = i == 0 ? "Off" : i * 20 + "%", musicVolume = i * 0.2f };
			return table;
		}

		/// A new object with the components given, at a position local to its parent (none: a root object).
		public static GameObject Make(GameObject parent, string name, Vector3 at, params Type[] components)
		{
			GameObject go = new GameObject(name, components);
			go.transform.parent = parent == null ? null : parent.transform;
			go.transform.localPosition = at;
			return go;
		}

		static T Add<T>(string name, params Type[] more) where T : Component
		{
			GameObject go = new GameObject(name, more);
			return go.GetComponent<T>() ?? go.AddComponent<T>();
		}

		/// A full-screen GUITexture.
		static GUITexture Screenful(string name, Type script, Texture2D texture, Color color)
		{
			GameObject go = new GameObject(name, typeof(GUITexture), script);
			go.transform.position = new Vector3(0.5f, 0.5f, 0);
			GUITexture t = go.guiTexture;
			t.texture = texture;
			t.color = color;
			return t;
		}

		// ---------------------------------------------------------------- Boot

		static void Boot()
		{
			Screenful("SplashScreen", typeof(SplashScreen), Blank("splash"), Color.white).GetComponent<SplashScreen>().displayDuration = 4;
			Screenful("FadingTransitionEffect", typeof(FadingTransitionEffect), Blank("black"), Color.clear).gameObject.AddComponent<DoNotDestroy>();

			NetworkLevelLoad levelLoad = Add<NetworkLevelLoad>("NetworkLevelLoad");
			levelLoad.supportedNetworkLevels = (string[])MapScenes.Clone();
			levelLoad.currentLoadLevel = MapScenes[0];
			levelLoad.disconnectedLevel = "Lobby";

			// The managers the menus and the arena reach through their instance survive the scene
			// loads by the game's DoNotDestroy script; NetworkLevelLoad and MenuHistory keep themselves.
			Add<PlayerManager>("PlayerManager", typeof(DoNotDestroy));
			Add<SpawnManager>("SpawnManager", typeof(DoNotDestroy));
			Add<Limiter>("Limiter", typeof(DoNotDestroy));
			Add<MenuHistory>("MenuHistory");
			// The page calls back the object named after KongregateAPI's own.
			Add<KongregateAPI>("KongregateAPI", typeof(KongregateManager), typeof(DoNotDestroy));

			SoundManager sound = Add<SoundManager>("SoundManager", typeof(DoNotDestroy));
			sound.soundTracks = new AudioClip[]
			{
				new AudioClip("music_main_menu", 60), new AudioClip("music_meadow", 90), new AudioClip("music_beach", 90),
				new AudioClip("music_volcano", 90), new AudioClip("music_sudden_death", 60),
			};
			sound.victorySoundTrack = new AudioClip("jingle_victory", 6);
			sound.defeatSoundTrack = new AudioClip("jingle_defeat", 6);
			sound.suddenDeathSoundTrack = new AudioClip("jingle_sudden_death", 3);
			// The two music sources it crossfades between, children so they survive with it.
			sound.source1 = new GameObject("MusicSource1", typeof(AudioSource));
			sound.source2 = new GameObject("MusicSource2", typeof(AudioSource));
			sound.source1.transform.parent = sound.transform;
			sound.source2.transform.parent = sound.transform;
		}

		// ---------------------------------------------------------------- Menu and Lobby

		static void Menu()
		{
			MainMenuGUI mainMenu = Add<MainMenuGUI>("MainMenuGUI");
			mainMenu.menuFont = NewFont("MenuFont");
			mainMenu.musicVolumeDataList = VolumeTable();

			// Apart from MainMenuGUI: its "< Back" sends SetEnabled(true) to the MainMenuGUI object.
			ConnectGui lobby = Add<ConnectGui>("ConnectGui", typeof(AudioSource));
			lobby.enabled = false;
			lobby.audio.clip = new AudioClip("button_click", 0.2f);
			lobby.lobbySkin = Skin("LobbySkin");
			lobby.dynamicTextSkin = Skin("DynamicTextSkin");
			lobby.lobbySelectionEffect = Blank("lobby_selection_effect");
			lobby.lobbyGameListBox = Blank("lobby_game_list_box");
			lobby.gameSelectionEffect = Blank("game_selection_effect");
			lobby.petSelectionListBox = Blank("pet_selection_list_box");
			lobby.petSelectionEffect = Blank("pet_selection_effect");
			lobby.petDescriptionBox = Blank("pet_description_box");
			lobby.gameModeSelectionEffect = Blank("game_mode_selection_effect");
			lobby.passwordInputBox = Blank("password_input_box");
			lobby.mapSelectionListBox = Blank("map_selection_list_box");
			lobby.mapSelectionHoverEffect = Blank("map_selection_hover_effect");
			lobby.mapSelectionEffect = Blank("map_selection_effect");
			lobby.mapDisplayImageBox = Blank("map_display_image_box");
			lobby.mapDescriptionBox = Blank("map_description_box");
			lobby.lobbyTitleList = new[] { "Lobby", "Choose Your Pet", "Create Game" };
			lobby.lobbyTitleBox = new[] { Blank("title_box_lobby"), Blank("title_box_pet"), Blank("title_box_create") };
			lobby.createGameOptionList = new[] { "Game Mode", "Playground", "Password" };
			lobby.gameModeIconList = new[] { Blank("mode_free_for_all"), Blank("mode_team_match") };

			string[] petText =
			{
				"Quick on its feet and hard to catch. Dashes in, grabs the orbs and is gone.",
				"Calm and watchful. Sees the whole playground and strikes from afar.",
				"Springy and stubborn. Jumps high and keeps bouncing back into the fight.",
			};
			lobby.petDataList = new ConnectGui.PetData[PetNames.Length];
			for (int i = 0; i < PetNames.Length; i++)
				lobby.petDataList[i] = new ConnectGui.PetData
				{
					displayName = PetNames[i], description = petText[i],
					displayImage = Blank("pet_" + PetNames[i].ToLowerInvariant()), prefabReference = Host.Prefab("Pet" + i),
				};

			string[] mapNames = { "Green Meadow", "Sunny Beach", "Volcano Peak" };
			lobby.mapDataList = new ConnectGui.MapData[MapScenes.Length];
			for (int i = 0; i < MapScenes.Length; i++)
				lobby.mapDataList[i] = new ConnectGui.MapData
				{
					displayName = mapNames[i], sceneName = MapScenes[i], musicId = i + 1,
					suggestedMinimumPlayers = 2, suggestedMaximumPlayers = 4 + 2 * i, freeForAll = true, teamMatch = i > 0,
					thumbnailImage = Blank("map_thumb_" + MapScenes[i]), displayImage = Blank("map_image_" + MapScenes[i]),
				};
		}

		/// The menu scene, left by a player who quit a game: the marker makes MainMenuGUI open the lobby at once.
		static void Lobby()
		{
			Menu();
			new GameObject("ShowConnectGui");
		}
	}
}
