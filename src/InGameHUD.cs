/*
 * Draws the in-match heads-up display with Unity's immediate-mode GUI: a top-three chart every
 * frame, a full player table while Tab is held or after the game ends, an Escape menu with volume
 * selectors, a quit confirmation and a disconnect error box. Start waits until SetCurrentPlayer
 * supplies the local player, caches that player's input components, then loops forever, raising
 * timeToRefresh every refreshInterval seconds. GetPlayerData rebuilds the shared playerData list
 * only while that flag is set, so both windows draw from one snapshot. The host also pushes each
 * player's ping to clients by buffered RPC into playerPingsCache. Escape handling in Update and
 * the menu buttons share escapeBtnPressed and quitGameMode, and EnablePlayerInput passes the menu
 * state on to movement, element and dash input.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class InGameHUD : MonoBehaviour {
	/// <summary>
	/// These rectangles are computed once from the screen size at Start. They are not updated if
	/// the resolution changes later.
	/// </summary>
	private Rect topChartWindow;
	private Rect disconnectRect;


	/// <summary>
	/// playerObjects holds the tagged GameObjects found at the last refresh; playerData holds one
	/// PlayerModel per object and is sorted in place by both windows.
	/// </summary>
	public Array playerObjects = new Array();
	public Array playerData = new Array();

	/// <summary>
	/// DrawAttackLogWindow prints these entries, one label per entry, using ToString.
	/// </summary>
	public Array attackLogMessage = new Array();
	public int maxAttackMessage = 5;

	/// <summary>
	/// While true, the next GetPlayerData call rebuilds the player list. It starts true so the
	/// first drawn frame fills the list.
	/// </summary>
	public bool timeToRefresh = true;

	public GUISkin inGameHubSkin;

	/// <summary>
	/// Seconds between the refresh flags raised by the endless loop at the end of Start.
	/// </summary>
	public float refreshInterval = 30f;
	public string ownerPlayerName;
	public Texture2D playerNameTexture;
	public Texture2D orbCountTexture;
	public Texture2D[] crownTextureIcon;
	
	/// <summary>
	/// True while the Escape menu (or its quit confirmation) is shown. Player input is always set
	/// to the opposite of this flag.
	/// </summary>
	public bool escapeBtnPressed = false;
	/// <summary>
	/// While false, the next Update turns this component off, which stops both Update and OnGUI
	/// until something re-enables it.
	/// </summary>
	public bool inputEnabled = false;
	/// <summary>
	/// Keeps the player table on screen without Tab; set two seconds after OnGameEnded and cleared
	/// by OnGameReset.
	/// </summary>
	public bool forceTab = false;

	/// <summary>
	/// Replaces the menu with the Yes/No quit box while escapeBtnPressed is also true.
	/// </summary>
	public bool quitGameMode = false;

	public GUISkin inGameMenuSkin;
	
	public Texture2D inGameMenuButton;
	public Texture2D inGameMenuBox;
	
	/// <summary>
	/// DrawInGameMenuGUI reads indices 0 to 2. Entry 0 resumes play, entry 1 is drawn greyed with
	/// no button, and entry 2 opens the quit confirmation.
	/// </summary>
	public string[] inGameMenuOptions = new string[3];
	public int menuTextSize = 18;
	
	public Color menuTextColor = new Color(0.451f, 0.8431f, 0.7843f, 1);
	public Color disabledMenuTextColor = new Color(0.5f, 0.5f, 0.5f, 1);
	public float menuShadowOffset = 2;
	public Color menuShadowColor = new Color(0.1176f, 0.1176f, 0.1176f, 1);
	public float menuTextSpacing = 5;
	
	public Texture2D menuSelectionEffect;
	public Texture2D arrowSelectionEffect;
	
	public int menuTitleSize = 48;
	
	/// <summary>
	/// Two row captions, master volume first and music second, matching the two arrow rows.
	/// </summary>
	public string[] inGameMenuSoundOptions = new string[2];
	public int soundOptionTextSize = 14;
	public float soundOptionTextSpacing;
	
	private Rect inGameMenuBoxRect;
	private Rect quitGameModeBoxRect;
	
	private GUIStyle inGameMenuButtonStyle;
	private GUIStyle arrowStyle;
	
	public GUISkin inGameMenuDynamicSkin;
	public int errorTextSize = 16;
	public Color errorTextColor = new Color(0.451f, 0.8431f, 0.7843f, 1);
	
	/// <summary>
	/// Both indices point into musicVolumeDataList. They are loaded from PlayerManager in Start,
	/// and the arrow buttons keep them within 0..Length-1.
	/// </summary>
	private int masterSoundIndex;
	private int musicSoundIndex;
	
	/// <summary>
	/// Volume steps. Each entry supplies the text shown between the arrows and the volume applied.
	/// The list must be non-empty for the menu to draw.
	/// </summary>
	public MusicVolumeData[] musicVolumeDataList;
	public float optionBoxWidth = 250;

	private Rect tabWindow;
	/// <summary>
	/// Player name to ping, filled on clients by the host's AddPlayerPingToHashTable RPC. Players
	/// with the same name share one entry.
	/// </summary>
	private Hashtable playerPingsCache = new Hashtable();
	private bool justTab;
	/// <summary>
	/// SetJustTab holds its argument for this many seconds, then stores the opposite value.
	/// </summary>
	private int justTabInterval = 10;

	public GameObject currentPlayer;

	private MovementController movementController;
	private ElementHub elementHub;
	private Dash dash;

	public void OnNetworkLoadedLevel() {
		// The spawned instance is kept so an unplanned disconnect can destroy it before the error
		// box appears.
		levelObjectiveObject = Instantiate(levelObjectiveTexture, new Vector3(0.5f, 0.5f, 100), Quaternion.identity) as Transform;
	}

	public IEnumerator Start() {
		// Example on 1280x720: the chart sits at x 980, y 0, and the tab window at (340, 210) with
		// size 600x300.
		topChartWindow = new Rect((Screen.width-300), 0, 300, 100);
		disconnectRect = new Rect(Screen.width*0.5f-200, Screen.height*0.5f-150, 400, 300);
		tabWindow = new Rect(Screen.width/2-300, Screen.height/2-150, 600, 300);
		// Polls every 0.1 s. The component lookups below, and EnablePlayerInput later, need the
		// player to exist.
		while(currentPlayer == null)
			yield return new WaitForSeconds(0.1f);

		movementController = (MovementController)currentPlayer.GetComponentInChildren(typeof(MovementController));
		// The scene must contain an object named ElementHub; GameObject.Find returns null
		// otherwise and this line throws.
		elementHub = (ElementHub)GameObject.Find("ElementHub").GetComponent(typeof(ElementHub));
		dash = (Dash)currentPlayer.GetComponentInChildren(typeof(Dash));
		ownerPlayerName = PocoGame.GetPlayerName(currentPlayer);
		// The registered names match the handler methods OnGameEnded and OnGameReset below.
		NotificationCenter.DefaultCenter().AddObserver(this, "OnGameEnded");
		NotificationCenter.DefaultCenter().AddObserver(this, "OnGameReset");

		masterSoundIndex = PlayerManager.instance.GetMasterVolumeSelectionIndex();
		musicSoundIndex = PlayerManager.instance.GetMusicVolumeSelectionIndex();

		// Buttons use empty text with the shadow colour. The visible caption is drawn on top by
		// ShowLabel, and hovering shows menuSelectionEffect behind it.
		inGameMenuButtonStyle = new GUIStyle();
        inGameMenuButtonStyle.font = inGameMenuSkin.font;
        inGameMenuButtonStyle.fontSize = menuTextSize;
		inGameMenuButtonStyle.alignment = TextAnchor.MiddleCenter;
        inGameMenuButtonStyle.normal.textColor = menuShadowColor;
        inGameMenuButtonStyle.hover.textColor = menuShadowColor;
		inGameMenuButtonStyle.hover.background = menuSelectionEffect;
		
		arrowStyle = new GUIStyle();
        arrowStyle.font = inGameMenuSkin.font;
        arrowStyle.fontSize = soundOptionTextSize;
		arrowStyle.alignment = TextAnchor.MiddleCenter;
        arrowStyle.normal.textColor = menuShadowColor;
        arrowStyle.hover.textColor = menuShadowColor;
		arrowStyle.hover.background = arrowSelectionEffect;
		
		float boxWidth = 349.05f;
		float boxHeight = 364;
		// Both boxes are centred. On 1280x720 the menu box lands at (465.475, 178) and the quit
		// box at (425.2, 248).
		inGameMenuBoxRect = new Rect((Screen.width-boxWidth)*0.5f, (Screen.height-boxHeight)*0.5f, boxWidth, boxHeight);
		
		boxWidth = 429.6f;
		boxHeight = 224;
		quitGameModeBoxRect = new Rect((Screen.width-boxWidth)*0.5f, (Screen.height-boxHeight)*0.5f, boxWidth, boxHeight);

		// Keeps this coroutine alive for the object's lifetime so the player list is rebuilt at
		// least every refreshInterval seconds.
		while(true) {
			timeToRefresh = true;
			yield return new WaitForSeconds(refreshInterval);
		}
	}

	public IEnumerator OnGameEnded(Notification notification) {
		// The two-second delay passes before the final standings are forced on screen.
		yield return new WaitForSeconds(2);
		forceTab = true;
	}

	public void OnGameReset(Notification notification) {
		forceTab = false;
	}

	public void Update() {
		// Once the disconnect error is up, Escape does nothing; only the OK button leaves.
		if (hasError) return;
		if (inputEnabled) {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				// Escape first backs out of the quit confirmation to the menu. Otherwise it
				// toggles the menu and sets player input to the opposite state.
				if (quitGameMode)
					quitGameMode = false;
				else {
					escapeBtnPressed = !escapeBtnPressed;
					EnablePlayerInput(!escapeBtnPressed);
				}
			}

			
		} else
			this.enabled = false;
	}

	public IEnumerator SetJustTab(bool justTab) {
		this.justTab = justTab;
		yield return new WaitForSeconds(justTabInterval);
		this.justTab = !justTab;
	}

	/// <summary>
	/// Draws the menu in screen coordinates. Nested BeginGroup calls shift the origin, so each
	/// EndGroup must pair with its Begin for later elements to land correctly.
	/// </summary>
	public void DrawInGameMenuGUI() {
		GUI.BeginGroup(new Rect(inGameMenuBoxRect.x, inGameMenuBoxRect.y, Screen.width, Screen.height));
		
		GUI.DrawTexture(new Rect(0, 0, inGameMenuBoxRect.width, inGameMenuBoxRect.height), inGameMenuBox);

		GUI.EndGroup();
		
		// For three options with menuTextSize 18 and spacing 5: height 108, innerSpacing 10, so on
		// a 720-high screen the rows start at (720-118)/2 = 301, then 241 after the -60 group.
		int n = inGameMenuOptions.Length;
		int height = n*menuTextSize*2;
		float innerSpacing = (n-1)*menuTextSpacing;
		float x = 0;
		float y = 0;
		
		float labelButtonWidth = 300;
		float labelButtonHeight = menuTextSize*2;
		float heightWithSpacing = labelButtonHeight + menuTextSpacing;
		float xPosStart = (Screen.width-labelButtonWidth)*0.5f;
		
		GUI.BeginGroup(new Rect(0, -60, Screen.width, Screen.height));
		GUI.BeginGroup(new Rect(0, ((Screen.height-height) - innerSpacing)*0.5f, Screen.width, Screen.height));
		
		x = xPosStart;
		y = -menuShadowOffset;
		GUI.BeginGroup(new Rect(x, y, Screen.width, Screen.height));
		// Resume restores player input and closes the menu in the same click.
		if(GUI.Button(new Rect(0, 0, labelButtonWidth, labelButtonHeight), "", inGameMenuButtonStyle)) {
			EnablePlayerInput(true);
			escapeBtnPressed = false;
		}
		GUI.BeginGroup(new Rect(0, 0, Screen.width, Screen.height));
		GUISystemJS.ShowLabel(Screen.width, Screen.height, inGameMenuOptions[0], menuTextSize, labelButtonWidth, inGameMenuSkin.font, TextAnchor.MiddleCenter, menuTextColor, menuShadowColor, menuShadowOffset);
		GUI.EndGroup();
		GUI.EndGroup();
		
		y += heightWithSpacing;
		// The second option is only a label in the disabled colour; there is no button under it.
		GUI.BeginGroup(new Rect(x, y, Screen.width, Screen.height));
		GUI.BeginGroup(new Rect(0, 0, Screen.width, Screen.height));
		GUISystemJS.ShowLabel(Screen.width, Screen.height, inGameMenuOptions[1], menuTextSize, labelButtonWidth, inGameMenuSkin.font, TextAnchor.MiddleCenter, disabledMenuTextColor, menuShadowColor, menuShadowOffset);
		GUI.EndGroup();
		GUI.EndGroup();
		
		y += heightWithSpacing;
		GUI.BeginGroup(new Rect(x, y, Screen.width, Screen.height));
		// The confirmation replaces this menu from the next OnGUI pass.
		if(GUI.Button(new Rect(0, 0, labelButtonWidth, labelButtonHeight), "", inGameMenuButtonStyle))
			quitGameMode = true;
			
		GUI.BeginGroup(new Rect(0, 0, Screen.width, Screen.height));
		GUISystemJS.ShowLabel(Screen.width, Screen.height, inGameMenuOptions[2], menuTextSize, labelButtonWidth, inGameMenuSkin.font, TextAnchor.MiddleCenter, menuTextColor, menuShadowColor, menuShadowOffset);
		GUI.EndGroup();
		GUI.EndGroup();

		GUI.EndGroup();
		GUI.EndGroup();
		
		GUI.BeginGroup(new Rect(3, 120, Screen.width, Screen.height));
		GUISystemJS.ShowListOfLabels(Screen.width*0.65f, Screen.height, inGameMenuSoundOptions, soundOptionTextSize, soundOptionTextSpacing, 300, inGameMenuSkin.font, TextAnchor.UpperRight, menuTextColor, menuShadowColor, menuShadowOffset);
		GUI.EndGroup();
		
		
		// The same centring is recomputed for the two sound rows. With size 14, height becomes 56
		// and innerSpacing equals one soundOptionTextSpacing.
		n = inGameMenuSoundOptions.Length;
		
		height = n*soundOptionTextSize*2;
		innerSpacing = (n-1)*soundOptionTextSpacing;
		x = 0;
		y = 0;
		
		float soundOptionLabelButtonWidth = 50;
		float soundOptionLabelButtonHeight = soundOptionTextSize*2;
		float optionHeightWithSpacing = soundOptionLabelButtonHeight + soundOptionTextSpacing;
		
		/* LEFT ARROW */
		GUI.BeginGroup(new Rect(22, 110, Screen.width, Screen.height));
		string[] arrowLabel = new string[] {"<", "<"};
		GUI.BeginGroup(new Rect(0, ((Screen.height-height) - innerSpacing)*0.5f, Screen.width, Screen.height));
		
		x = (Screen.width*0.5f);
		y = 0;
		// Decrements stop at 0, so the index never goes below the first volume step.
		if(GUI.Button(new Rect(x, y, soundOptionLabelButtonWidth, soundOptionLabelButtonHeight), arrowLabel[0], arrowStyle))
			if (masterSoundIndex > 0) {
				masterSoundIndex -= 1;
				UpdateMasterSoundVolume();
			}
			
			
		y += optionHeightWithSpacing;
		if(GUI.Button(new Rect(x, y, soundOptionLabelButtonWidth, soundOptionLabelButtonHeight), arrowLabel[1], arrowStyle))
			if (musicSoundIndex > 0) {
				musicSoundIndex -= 1;
				UpdateMusicVolume();
			}
			
		GUI.EndGroup();
		

		// Arrow glyphs are drawn again as shadowed labels over the arrow buttons.
		GUI.BeginGroup(new Rect(Screen.width*0.5f, 0, Screen.width, Screen.height));
		GUISystemJS.ShowListOfLabels(soundOptionLabelButtonWidth, Screen.height, arrowLabel, soundOptionTextSize, soundOptionTextSpacing, soundOptionLabelButtonWidth, inGameMenuSkin.font, TextAnchor.MiddleCenter, menuTextColor, menuShadowColor, menuShadowOffset);
		GUI.EndGroup();
		
		string[] volumeTexts = new string[] {"", ""};
		// The indices must be valid for musicVolumeDataList. The saved values from PlayerManager
		// are not range-checked here.
		volumeTexts[0] = musicVolumeDataList[masterSoundIndex].displayText;
		volumeTexts[1] = musicVolumeDataList[musicSoundIndex].displayText;

		GUI.BeginGroup(new Rect((Screen.width+soundOptionLabelButtonWidth)*0.5f, 0, Screen.width, Screen.height));
		GUISystemJS.ShowListOfLabels(optionBoxWidth, Screen.height, volumeTexts, soundOptionTextSize, soundOptionTextSpacing, optionBoxWidth, inGameMenuSkin.font, TextAnchor.MiddleCenter, menuTextColor, menuShadowColor, menuShadowOffset);
		GUI.EndGroup();
		

		/* RIGHT ARROW */
		arrowLabel = new string[] {">", ">"};
		GUI.BeginGroup(new Rect(0, ((Screen.height-height) - innerSpacing)*0.5f, Screen.width, Screen.height));
		
		// The right arrows sit one option box to the right. On a 1280 screen that is 640 + 250 =
		// 890 within the offset group.
		x = (Screen.width*0.5f) + optionBoxWidth;
		y = 0;
		if(GUI.Button(new Rect(x, y, soundOptionLabelButtonWidth, soundOptionLabelButtonHeight), arrowLabel[0], arrowStyle))
			if (masterSoundIndex < musicVolumeDataList.Length-1) {
				masterSoundIndex += 1;
				UpdateMasterSoundVolume();
			}
			
			
		y += optionHeightWithSpacing;
		if(GUI.Button(new Rect(x, y, soundOptionLabelButtonWidth, soundOptionLabelButtonHeight), arrowLabel[1], arrowStyle))
			if (musicSoundIndex < musicVolumeDataList.Length-1) {
				musicSoundIndex += 1;
				UpdateMusicVolume();
			}
			
		GUI.EndGroup();
		

		GUI.BeginGroup(new Rect((Screen.width*0.5f) + optionBoxWidth, 0, Screen.width, Screen.height));
		GUISystemJS.ShowListOfLabels(soundOptionLabelButtonWidth, Screen.height, arrowLabel, soundOptionTextSize, soundOptionTextSpacing, soundOptionLabelButtonWidth, inGameMenuSkin.font, TextAnchor.MiddleCenter, menuTextColor, menuShadowColor, menuShadowOffset);
		GUI.EndGroup();
		
		
		GUI.EndGroup();
		
	}

	private void UpdateMasterSoundVolume() {
		// AudioListener.volume scales all audio globally, and the chosen index is saved through
		// PlayerManager.
		AudioListener.volume = musicVolumeDataList[masterSoundIndex].musicVolume;
		PlayerManager.instance.SetMasterVolumeSelectionIndex(masterSoundIndex);
	}

	private void UpdateMusicVolume() {
		// Music volume goes through SoundManager rather than the listener, so the two selectors
		// act independently.
		SoundManager.instance.SetSoundVolumeRate(musicVolumeDataList[musicSoundIndex].musicVolume);
		PlayerManager.instance.SetMusicVolumeSelectionIndex(musicSoundIndex);
	}

	public void DrawQuitGameModeGUI() {
		GUI.BeginGroup(new Rect(quitGameModeBoxRect.x, quitGameModeBoxRect.y, Screen.width, Screen.height));
		
		GUI.DrawTexture(new Rect(0, 0, quitGameModeBoxRect.width, quitGameModeBoxRect.height), inGameMenuBox);

		GUI.BeginGroup(new Rect(0, 140, Screen.width, Screen.height));
		
		GUI.BeginGroup(new Rect(60, 0, Screen.width, Screen.height));
		if(GUI.Button(new Rect(0, 0, 140, menuTextSize*2), "", inGameMenuButtonStyle)) {
            // Set before disconnecting so that OnDisconnectedFromServer sends this player to the
            // lobby instead of showing the error box.
            isProperQuitGame = true;
			Network.Disconnect();
			// Removes this game from the master server's host list.
			MasterServer.UnregisterHost();
		}

		GUISystemJS.ShowLabel(Screen.width, Screen.height, "Yes", menuTextSize, 140, inGameMenuSkin.font, TextAnchor.MiddleCenter, menuTextColor, menuShadowColor, menuShadowOffset);
		GUI.EndGroup();
		
		GUI.BeginGroup(new Rect(220, 0, Screen.width, Screen.height));
		if(GUI.Button(new Rect(0, 0, 140, menuTextSize*2), "", inGameMenuButtonStyle))
			quitGameMode = false;
			
		GUISystemJS.ShowLabel(Screen.width, Screen.height, "No", menuTextSize, 140, inGameMenuSkin.font, TextAnchor.MiddleCenter, menuTextColor, menuShadowColor, menuShadowOffset);
		GUI.EndGroup();
		GUI.EndGroup();
		

		GUI.EndGroup();
		
		// The caption is positioned in absolute screen coordinates, not relative to the quit box.
		GUI.BeginGroup(new Rect(250, 210, Screen.width, Screen.height));
		GUISystemJS.ShowLabel(Screen.width, Screen.height, "Quit Game?", menuTextSize, 300, inGameMenuSkin.font, TextAnchor.MiddleCenter, menuTextColor, menuShadowColor, menuShadowOffset);
		GUI.EndGroup();
	}

	public void OnGUI() {
		GUI.skin = inGameHubSkin;
		// Window IDs 4 and 5 must differ from any other GUILayout window. Assigning the result
		// back keeps each window's position between frames.
		topChartWindow = GUILayout.Window(4, topChartWindow, DrawTopChartWindow, "");

		// "Tab" must be defined as a button in the Input Manager, or Input.GetButton throws.
		if (Input.GetButton("Tab") || forceTab)
			tabWindow = GUILayout.Window(5, tabWindow, DrawTabWindow, "");
		
		if(escapeBtnPressed)
			if (quitGameMode)
				DrawQuitGameModeGUI();
			else
				DrawInGameMenuGUI();

		// The error box is drawn last so it sits over the other GUI.
		if(hasError)
			DrawErrorMessageBoxGUI();
	}

	/// <summary>
	/// Performs the same toggle as Escape in Update for callers outside this class.
	/// </summary>
	public void ExecutionButtonActivated() {
		escapeBtnPressed = !escapeBtnPressed;
		EnablePlayerInput(!escapeBtnPressed);
	}

	public Array GetPlayerData() {
		if (timeToRefresh) {
			playerData.Clear();
			playerObjects.Clear();

			// Objects tagged Player and InvuPlayer are both counted as players in the tables.
			playerObjects.AddRange(GameObject.FindGameObjectsWithTag("Player"));
			playerObjects.AddRange(GameObject.FindGameObjectsWithTag("InvuPlayer"));
			
			// When no players are found, the flag stays set so the next frame tries again.
			if (playerObjects.length == 0) {
				timeToRefresh = true;
			} else {
				// The host's pings buffered at the last refresh give way to the new ones.
				if (Network.isServer)
					Network.RemoveRPCs(networkView.viewID);
				for(int i = 0; i < playerObjects.length; i++) {
					PlayerModel playerModel = new PlayerModel();
					
					Player_CameraRelative playerCameraRelative = (Player_CameraRelative)((GameObject)playerObjects[i]).GetComponent(typeof(Player_CameraRelative));
					Wallet playerWallet = (Wallet)((GameObject)playerObjects[i]).GetComponentInChildren(typeof(Wallet));
					string playerName = playerCameraRelative.GetPlayerName();
					
					playerModel.SetPlayerName(playerName);
					playerModel.SetPlayerWallet(playerWallet);
					playerModel.SetPlayerCameraRelative(playerCameraRelative);

					NetworkPlayer owner = ((GameObject)playerObjects[i]).networkView.owner;
					
					
					if (Network.isServer) {
						// The host measures each ping directly. OthersBuffered replays these calls
						// to clients that join later.
						int ping = Network.GetAveragePing(owner);
						playerModel.SetPlayerPing(ping);
						networkView.RPC("AddPlayerPingToHashTable", RPCMode.OthersBuffered, playerName, ping);
					} else if (Network.isClient) {
						int ping = 0;

						try {
							// The client's own row stays at 0.
							if (owner != Network.player) {
								// On a client, connections[0] is the server, so only the host's
								// player is measured directly. Other players rely on the cache.
								if (owner == Network.connections[0])
									ping = Network.GetAveragePing(owner);
	
								// A missing key yields null, which fails the int test. A cached 0
								// is ignored, leaving any directly measured ping.
								if (playerPingsCache.Count > 0 && playerPingsCache[playerName] is int && (int)playerPingsCache[playerName] != 0)
									ping = (int)playerPingsCache[playerName];	
							}
						} catch (System.Exception exception) {
							// Any failure is only logged, and the row keeps whatever ping was
							// reached before it.
							Debug.Log(exception);
						}

						playerModel.SetPlayerPing(ping);
						
					}
		
					playerData.Add(playerModel);
					
				}
				// Cleared only after a successful rebuild, so one snapshot serves both windows
				// until the next refresh.
				timeToRefresh = false;
			}
		}
		
		return playerData;
	}

	[RPC]
	public void AddPlayerPingToHashTable(string playerName, int playerPing) {
		// Later pings for the same name replace earlier ones.
		if (playerPingsCache.ContainsKey(playerName))
			playerPingsCache[playerName] = playerPing;
		else
			playerPingsCache.Add(playerName, playerPing);
	}
	
	public void DrawTabWindow(int windowID) {
		playerData = GetPlayerData();
		// The sort order comes from PlayerModel's comparison. The list is sorted in place each
		// frame it is drawn.
		playerData.Sort();
		
		GUILayout.BeginVertical();
		
		DrawTabLabel();
		
		for(int i = 0; i < playerData.length; i++) {
			GUILayout.BeginHorizontal();
			
			GUIStyle style;
			// Rows are highlighted by matching names, so another player with the owner's name
			// would also be highlighted.
			if (((PlayerModel)playerData[i]).GetPlayerName() == ownerPlayerName)
				style = GUI.skin.GetStyle("Owner Tab Content");
			else
				style = GUI.skin.GetStyle("Tab Content");

			GUILayout.Label(((PlayerModel)playerData[i]).GetPlayerName(), style);
			GUILayout.Label(((PlayerModel)playerData[i]).GetPlayerWallet().GetCurrentOrb().ToString(), style);
			GUILayout.Label(((PlayerModel)playerData[i]).GetPlayerCameraRelative().GetWinCount().ToString(), style);
			GUILayout.Label(((PlayerModel)playerData[i]).GetPlayerPing().ToString(), style);

			
			
			GUILayout.EndHorizontal();
			
		}	
		GUILayout.EndVertical();
	}
	
	/// <summary>
	/// The style names used here and in the windows must exist in inGameHubSkin.
	/// </summary>
	public void DrawTabLabel() {
		GUIContent playerLabel = new GUIContent("Player Name", playerNameTexture, "Show player name here");
		GUIContent orbLabel = new GUIContent("Orb Count", orbCountTexture, "Show player orb count");
		GUIContent winLabel = new GUIContent("Win Count", orbCountTexture, "Win how many times");
		GUIContent pingLabel = new GUIContent("Ping", orbCountTexture, "Ping");
		
		
		
		GUILayout.BeginHorizontal();
		GUILayout.Label(playerLabel, GUI.skin.GetStyle("Colored Label"));
		GUILayout.Label(orbLabel, GUI.skin.GetStyle("Colored Label"));
		GUILayout.Label(winLabel, GUI.skin.GetStyle("Colored Label"));
		GUILayout.Label(pingLabel, GUI.skin.GetStyle("Colored Label"));
		GUILayout.EndHorizontal();
	}
	
	public void DrawTopChartWindow(int windowID) {
		int topTierAmount = 3;

		playerData = GetPlayerData();
		playerData.Sort();

		// With two players, topTierAmount drops to 2. crownTextureIcon needs at least three
		// entries for a full chart.
		if (topTierAmount > playerData.length)
			topTierAmount = playerData.length;
		
		GUILayout.BeginVertical();
		
		for(int i = 0; i < topTierAmount; i++) {
			GUILayout.BeginHorizontal();
			
			string patternName;
			if (((PlayerModel)playerData[i]).GetPlayerName() == ownerPlayerName)
				patternName = "Top Chart Owner";
			else
				patternName = "Top Chart";
			
			// The style name is built by appending a suffix. For the owner it gives "Top Chart
			// Owner Picture Content".
			GUILayout.Label(crownTextureIcon[i], GUI.skin.GetStyle(patternName + " Picture Content"));
			GUILayout.Label(((PlayerModel)playerData[i]).GetPlayerName(), GUI.skin.GetStyle(patternName + " String Content"));
			GUILayout.Label(((PlayerModel)playerData[i]).GetPlayerWallet().GetCurrentOrb().ToString(), GUI.skin.GetStyle(patternName + " Digit Content"));
			
			GUILayout.EndHorizontal();
			
		}	
		GUILayout.EndVertical();
	}
	
	public void DrawAttackLogWindow() {
		GUILayout.BeginVertical();
		
		for (int i = 0; i < attackLogMessage.length; i++) {
			GUILayout.Label(attackLogMessage[i].ToString());
			
		}
		
		GUILayout.EndVertical();
	}
	
	private bool hasError;
	private bool isProperQuitGame;
	private string[] gameErrorMessages;
	public Transform levelObjectiveTexture;
	private Transform levelObjectiveObject;

	public void DrawErrorMessageBoxGUI() {
		// The box reuses the quit box's rectangle and background.
		GUI.BeginGroup(new Rect(quitGameModeBoxRect.x, quitGameModeBoxRect.y, Screen.width, Screen.height));
		
		GUI.DrawTexture(new Rect(0, 0, quitGameModeBoxRect.width, quitGameModeBoxRect.height), inGameMenuBox);

		GUI.BeginGroup(new Rect(0, 130, Screen.width, Screen.height));
		
		GUI.BeginGroup(new Rect(140, 0, Screen.width, Screen.height));
		if(GUI.Button(new Rect(0, 0, 140, menuTextSize*2), "", inGameMenuButtonStyle)) {
			// OK is the only way out of this state, since Update ignores Escape while hasError is
			// set.
			GameManager.instance.GoToGameLobby();
		}

		GUISystemJS.ShowLabel(Screen.width, Screen.height, "OK", menuTextSize, 140, inGameMenuSkin.font, TextAnchor.MiddleCenter, menuTextColor, menuShadowColor, menuShadowOffset);
		GUI.EndGroup();

		GUI.EndGroup();

		GUI.EndGroup();
		
		GUI.BeginGroup(new Rect(0, -40, Screen.width, Screen.height));
		// Lines come from gameErrorMessages, which is set together with hasError in
		// OnDisconnectedFromServer.
		GUISystemJS.ShowListOfLabels(Screen.width, Screen.height, gameErrorMessages, errorTextSize, -15, 400, inGameMenuDynamicSkin.font, TextAnchor.MiddleCenter, errorTextColor, menuShadowColor, menuShadowOffset);
		GUI.EndGroup();
	}

	public void OnDisconnectedFromServer(NetworkDisconnection info) {
		// The host always returns to the lobby. A client does too when it chose Quit; otherwise it
		// shows the error box and locks input.
		if (Network.isServer) {
			GameManager.instance.GoToGameLobby();
		} else {
			if (isProperQuitGame) {
				GameManager.instance.GoToGameLobby();
			} else {
				hasError = true;
				quitGameMode = false;
				escapeBtnPressed = false;
				EnablePlayerInput(false);
				// Unity's implicit bool test on a Transform is false for both null and destroyed
				// objects.
				if (levelObjectiveObject)
					Destroy(levelObjectiveObject.gameObject);
				gameErrorMessages = new string[] {"Disconnected from game.", "Returning to lobby."};
			}
		}
	}

	public IEnumerator OnPlayerDisconnected(NetworkPlayer player) {
		// After five seconds, both this peer and every other peer rebuild their player lists.
		yield return new WaitForSeconds(5);
		SetTimeToRefresh(true);
		networkView.RPC("SetTimeToRefresh", RPCMode.Others, true);
	}

	public IEnumerator OnPlayerConnected(NetworkPlayer player) {
		// Uses the same five-second delay and broadcast refresh as a disconnect.
		yield return new WaitForSeconds(5);
		SetTimeToRefresh(true);
		networkView.RPC("SetTimeToRefresh", RPCMode.Others, true);
	}

	[RPC]
	public void SetTimeToRefresh(bool timeToRefresh) {
		this.timeToRefresh = timeToRefresh;
	}

	public void SetCurrentPlayer(GameObject currentPlayer) {
		this.currentPlayer = currentPlayer;
	}

	/// <summary>
	/// Needs the components cached by Start. OffEngine runs on every call, whether input is being
	/// enabled or disabled.
	/// </summary>
	public void EnablePlayerInput(bool isEnabled) {
		movementController.SetInputEnabledOnGui(isEnabled);
		elementHub.SetInputEnabled(isEnabled);
		dash.SetInputEnabled(isEnabled);
		dash.OffEngine();
	}
}
