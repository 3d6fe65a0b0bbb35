/*
 * Draws a four-screen multiplayer lobby with Unity's immediate-mode GUI and drives Unity's legacy
 * Network and MasterServer APIs. OnGUI picks one draw method from currentGUIState, and buttons
 * inside those methods change that state, so a screen switch shows on the next GUI pass. The lobby
 * screen polls the master server's host list, pings each host in a coroutine, lists rooms and
 * joins one through Network.Connect. The create screen starts a server and registers it with a
 * comment string "musicId,mapIndex"; the lobby reads that string back through GetCommentField,
 * taking field 0 for music and field 1 for the hover preview. Start must run before the first
 * OnGUI, because it builds every GUIStyle, restores the pet and map choices from PlayerManager and
 * registers pet prefabs with SpawnManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ConnectGui : MonoBehaviour
{
    /// <summary>
    /// Starts far in the past, so on the first lobby pass realtimeSinceStartup exceeds -1000 +
    /// hostListRefreshTimeout and a host list request goes out at once.
    /// </summary>
    private float lastHostListRequest = -1000f;
    /// <summary>
    /// Seconds between automatic host list requests; with 10, a request made at t = 40 is repeated
    /// once realtimeSinceStartup passes 50.
    /// </summary>
    private float hostListRefreshTimeout = 10f;
    /// <summary>
    /// Longest time "Loading ..." stays up after a request: a manual refresh at t = 100 hides it
    /// once t passes 101.
    /// </summary>
    private float hostListLoadingTime = 1f;
    /// <summary>
    /// When true, hosts whose useNat flag is set get no row in the room list.
    /// </summary>
    private bool filterNATHosts  = false;
    private bool ableToUseNAT  = true;
    /// <summary>
    /// Listen port passed to Network.InitializeServer when this player hosts a game.
    /// </summary>
    public int serverPort  = 22000;
    private bool hasPlayerName  = false;
    /// <summary>
    /// Selects which screen OnGUI draws; a value outside the four handled states draws nothing.
    /// </summary>
    public GUIState currentGUIState  = GUIState.Lobby;
    public GUISkin lobbySkin ;
    public int lobbyTitleSize  = 60;
    public int lobbyTextSize  = 18;
    public Color lobbyTextColor  = new Color(0.4510f, 0.8431f, 0.7843f, 1);
    public float lobbyShadowOffset  = 2f;
    public Color lobbyShadowColor  = new Color(0.1176f, 0.1176f, 0.1176f, 1);
    public float lobbyTextSpacing  = 20f;
    public int lobbyInputTextSize  = 18;
    public Color lobbyInputTextColor  = new Color(0.8627f, 1, 1, 1);
    public Texture2D lobbySelectionEffect ;
    public int lobbyButtonTextSize  = 28;
    public int lobbyButtonTextSize2  = 42;
    public int lobbyControlButtonSize  = 36;
    public Color lobbyDynamicTextColor  = new Color(0.8627f, 1, 1, 1);
    public int lobbyDynamicTextSize  = 18;
    public Color lobbyTabTextColor  = new Color(0.8627f, 1, 1, 1);
    public int lobbyConnectTextSize  = 22;
    public string[] lobbyTitleList  = new string[3];
    public Texture2D[] lobbyTitleBox  = new Texture2D[3];
    public Texture2D lobbyGameListBox ;
    public int lobbyErrorMessageTextSize  = 32;
    public Color lobbyErrorMessageTextColor  = new Color(1.0f, 0, 0, 1);
    public float lobbyErrorMessageDuration  = 5f;
    public float lobbyErrorMessageFadeDuration  = 1f;
    public GUISkin dynamicTextSkin ;
    /// <summary>
    /// Replaced in Start by the name stored in PlayerManager; it is written back as the player name
    /// and prefixes the registered room name.
    /// </summary>
    public string petName  = "My Pet";
    /// <summary>
    /// Used both to register a hosted game and to request the host list, so the lobby only lists
    /// games registered under the same type string.
    /// </summary>
    public string gameTypeName  = "Poco Poco Cheeroco";
    public string gameName  = "Poco Poco Cheeroco";
    public string connectionIpAddress  = "192.168.1.1";
    public Texture2D gameSelectionEffect ;
    /// <summary>
    /// Indexed by the pet type stored in PlayerManager, so that stored value must be a valid index;
    /// its length also sizes SpawnManager's prefab list and the selection grid.
    /// </summary>
    public PetData[] petDataList  = new PetData[6];
    public Texture2D petSelectionListBox ;
    public Texture2D petSelectionEffect ;
    public Texture2D petDescriptionBox ;
    public int petDisplayNameTextSize  = 28;
    public int petDescriptionTextSize  = 16;
    public float petDescriptionShadowOffset  = 1.5f;
    /// <summary>
    /// Entries 0 and 1 label the game mode row and the map row on the create screen, so at least
    /// two entries are needed.
    /// </summary>
    public string[] createGameOptionList  = new string[3];
    public int createGameTextSize  = 36;
    /// <summary>
    /// Null entries are skipped; the icon at index 1 is drawn but gets no button, so it cannot be
    /// picked.
    /// </summary>
    public Texture2D[] gameModeIconList  = new Texture2D[2];
    public Texture2D gameModeSelectionEffect ;
    public float gameModeIconWidth  = 150f;
    public float gameModeIconHeight  = 90f;
    public Texture2D passwordInputBox ;
    public int passwordTextSize  = 20;
    public Color passwordTextColor  = new Color(0.8627f, 1, 1, 1);
    /// <summary>
    /// An index into this array is saved as the last created map, sent as field 1 of the host
    /// comment and read back for the hover preview.
    /// </summary>
    public MapData[] mapDataList  = new MapData[9];
    public Texture2D mapSelectionListBox ;
    public Texture2D mapSelectionHoverEffect ;
    public Texture2D mapSelectionEffect ;
    public Texture2D mapDisplayImageBox ;
    public Texture2D mapDescriptionBox ;
    public int mapDisplayNameTextSize  = 24;
    public int mapDisplayNameTextSpacing  = 42;
    public int mapDescriptionTextSize  = 20;
    /// <summary>
    /// Maximum number of characters of a room name drawn before " ..." is appended.
    /// </summary>
    public int displayGameNameLength  = 18;
    private GUIStyle inputTextStyle ;
    private GUIStyle buttonStyle ;
    private GUIStyle buttonStyle2 ;
    private GUIStyle controlButtonStyle ;
    private GUIStyle connectButtonStyle ;
    private GUIStyle petSelectionStyle ;
    private GUIStyle gameModeSelectionStyle ;
    private GUIStyle passwordInputStyle ;
    private GUIStyle mapSelectionStyle ;
    private Vector2 scrollPosition ;
    private bool isLoadingHostList  = false;
    private bool isGettingPing  = false;
    /// <summary>
    /// Row of the highlighted host, or -1 for none; each pass resets it and finds it again by
    /// matching selectedGameId.
    /// </summary>
    private int selectedGameIndex ;
    /// <summary>
    /// Holds the chosen host as gameName + " : " + MD5 of its first IP, so the selection can be
    /// found again after the host array is polled anew and its order changes.
    /// </summary>
    private string selectedGameId ;
    /// <summary>
    /// Display images copied from petDataList in the same order, used as the content of the pet
    /// selection grid.
    /// </summary>
    private Texture2D[] petFigureList ;
    private float petFigureWidth ;
    private float petFigureHeight ;
    /// <summary>
    /// Index into petDataList; the lobby preview and the pet screen both read it, and it reaches
    /// PlayerManager only through Confirm.
    /// </summary>
    private int petSelectionIndex ;
    private int gameModeIndex ;
    private float mapSelectionListBoxWidth ;
    private float mapSelectionListBoxHeight ;
    /// <summary>
    /// Entry highlighted on the map screen; it becomes confirmedMapSelectionIndex only through
    /// Confirm or a double click.
    /// </summary>
    private int mapSelectionIndex ;
    /// <summary>
    /// Map that hosting will use; Back on the map screen leaves it unchanged.
    /// </summary>
    private int confirmedMapSelectionIndex ;
    private float mapDisplayImageWidth ;
    private float mapDisplayImageHeight ;
    private float mapDescriptionBoxWidth ;
    private float mapDescriptionBoxHeight ;
    private string lobbyErrorMessage ;
    /// <summary>
    /// Message opacity: 1 while steady, dropping to 0 during the fade.
    /// </summary>
    private float lobbyErrorMessageTextAlpha ;
    /// <summary>
    /// Time the current phase began: when the message was set, then when the fade started.
    /// </summary>
    private float lobbyErrorMessageLastTime ;
    /// <summary>
    /// Alpha lost per second while fading, computed as 1 / lobbyErrorMessageFadeDuration when the
    /// fade starts.
    /// </summary>
    private float lobbyErrorMessageFadeSpeed ;
    private bool isLobbyErrorMessageFading ;
    private bool hasLobbyErrorMessage ;
    private string gameRoomPassword ;
    /// <summary>
    /// Ping time per host, at the same index as the polled host array; a length that differs from
    /// the host count makes the lobby start a new ping pass.
    /// </summary>
    private float[] pingToHostList ;
    /// <summary>
    /// Shared by the host list and the map list for double clicks: a second click on the same index
    /// within 0.3 s counts as a double click.
    /// </summary>
    private float lastClickTime ;
    private int lastClickIndex ;
    
    public virtual void Start()
    {
        // Styles are built once here from the two skins and colour fields, so lobbySkin,
        // dynamicTextSkin and the textures they reference must be assigned before the component
        // starts.
        inputTextStyle = new GUIStyle();
        inputTextStyle.font = dynamicTextSkin.font;
        inputTextStyle.fontSize = lobbyInputTextSize;
        inputTextStyle.alignment = TextAnchor.UpperRight;
        inputTextStyle.wordWrap = false;
        inputTextStyle.normal.textColor = lobbyInputTextColor;
        buttonStyle = new GUIStyle();
        buttonStyle.font = lobbySkin.font;
        buttonStyle.fontSize = lobbyButtonTextSize;
        buttonStyle.alignment = TextAnchor.MiddleCenter;
        buttonStyle.normal.textColor = lobbyShadowColor;
        buttonStyle.hover.textColor = lobbyShadowColor;
        buttonStyle.hover.background = lobbySelectionEffect;
        buttonStyle2 = new GUIStyle();
        buttonStyle2.font = lobbySkin.font;
        buttonStyle2.fontSize = lobbyButtonTextSize2;
        buttonStyle2.alignment = TextAnchor.MiddleCenter;
        buttonStyle2.normal.textColor = lobbyShadowColor;
        buttonStyle2.hover.textColor = lobbyShadowColor;
        buttonStyle2.hover.background = lobbySelectionEffect;
        controlButtonStyle = new GUIStyle();
        controlButtonStyle.font = lobbySkin.font;
        controlButtonStyle.fontSize = lobbyControlButtonSize;
        controlButtonStyle.alignment = TextAnchor.MiddleCenter;
        controlButtonStyle.normal.textColor = lobbyShadowColor;
        controlButtonStyle.hover.textColor = lobbyShadowColor;
        controlButtonStyle.hover.background = lobbySelectionEffect;
        connectButtonStyle = new GUIStyle();
        connectButtonStyle.font = lobbySkin.font;
        connectButtonStyle.fontSize = lobbyConnectTextSize;
        connectButtonStyle.alignment = TextAnchor.MiddleCenter;
        connectButtonStyle.normal.textColor = lobbyShadowColor;
        connectButtonStyle.hover.textColor = lobbyShadowColor;
        connectButtonStyle.hover.background = lobbySelectionEffect;
        petSelectionStyle = new GUIStyle();
        petSelectionStyle.margin = new RectOffset(0, 50, 15, 0);
        gameModeSelectionStyle = new GUIStyle();
        gameModeSelectionStyle.fixedWidth = gameModeIconWidth;
        gameModeSelectionStyle.fixedHeight = gameModeIconHeight;
        passwordInputStyle = new GUIStyle();
        passwordInputStyle.font = dynamicTextSkin.font;
        passwordInputStyle.fontSize = passwordTextSize;
        passwordInputStyle.alignment = TextAnchor.UpperLeft;
        passwordInputStyle.wordWrap = false;
        passwordInputStyle.normal.textColor = passwordTextColor;
        mapSelectionStyle = new GUIStyle();
        mapSelectionStyle.font = lobbySkin.font;
        mapSelectionStyle.fontSize = lobbyControlButtonSize;
        mapSelectionStyle.alignment = TextAnchor.MiddleCenter;
        mapSelectionStyle.normal.textColor = lobbyShadowColor;
        mapSelectionStyle.hover.textColor = lobbyShadowColor;
        mapSelectionStyle.hover.background = mapSelectionHoverEffect;
        scrollPosition = Vector2.zero;
        isLoadingHostList = false;
        isGettingPing = false;
        // Restores the stored player name into the editable pet name.
        petName = PlayerManager.instance.GetName();
        // Makes the stored pet name match the display name of the stored pet type, so both agree
        // before any screen is shown.
        PlayerManager.instance.SetPetName(petDataList[PlayerManager.instance.GetPetType()].displayName);
        // SpawnManager's list is sized first so the loop below can fill each index.
        SpawnManager.instance.SetCharacterPrefabListLength(petDataList.Length);
        petFigureList = new Texture2D[petDataList.Length];
        // Each pet's image goes to the grid and its prefab to SpawnManager at the same index, so a
        // grid index is also a spawn index.
        for (int petIndex = 0; petIndex < petDataList.Length; petIndex++)
        {
            PetData petData = petDataList[petIndex];
            petFigureList[petIndex] = petData.displayImage;
            SpawnManager.instance.SetCharacterPrefabIntoList(petIndex, petData.prefabReference);
        }
        selectedGameIndex = 0;
        // Size of one pet image, also used by the pet screen's highlight arithmetic.
        petFigureWidth = 180f;
        petFigureHeight = 150f;
        petSelectionIndex = PlayerManager.instance.GetPetType();
        gameModeIndex = 0;
        gameRoomPassword = string.Empty;
        // An empty array means the first non-empty host list has a different length and starts a
        // ping pass.
        pingToHostList = new float[0];
        // Fixed pixel sizes for the map screen's boxes and preview image.
        mapSelectionListBoxWidth = 355.5f;
        mapSelectionListBoxHeight = 424.8f;
        mapDisplayImageWidth = 357.5f;
        mapDisplayImageHeight = 240.5f;
        mapDescriptionBoxWidth = 385f;
        mapDescriptionBoxHeight = 200f;
        // Restores the last hosted map; the stored id must be a valid index into mapDataList,
        // since the create screen indexes it directly.
        confirmedMapSelectionIndex = PlayerManager.instance.GetLastCreatedMapId();
        mapSelectionIndex = confirmedMapSelectionIndex;
        // Starting the click clock at load time means a first click never counts as a double
        // click.
        lastClickTime = Time.time;
    }
    
    /// <summary>
    /// Unity may call OnGUI several times per frame, once per GUI event, so each draw method must
    /// keep its BeginGroup and EndGroup calls balanced on every path.
    /// </summary>
    public virtual void OnGUI()
    {
        if (currentGUIState == GUIState.Lobby)
        {
            DrawLobbyGUI();
        }
        else
        {
            if (currentGUIState == GUIState.ChoosePet)
            {
                DrawPetSelectionWindow();
            }
            else
            {
                if (currentGUIState == GUIState.CreateGame)
                {
                    DrawGameCreationGUI();
                }
                else
                {
                    if (currentGUIState == GUIState.SelectMap)
                    {
                        DrawMapSelectionGUI();
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Turning the component off stops Unity from calling OnGUI on it, which hides this whole menu;
    /// the lobby's Back button calls the same method name on the main menu object through
    /// SendMessage.
    /// </summary>
    public virtual void SetEnabled(bool enabled)
    {
        this.enabled = enabled;
    }
    
    public virtual void DrawLobbyGUI()
    {
        // Sets the caret and selection colours of the shared GUI skin before any text field is
        // drawn.
        GUI.skin.settings.cursorColor = Color.white;
        GUI.skin.settings.selectionColor = new Color(0.3f, 0.3f, 0.3f, 0.5f);
        GUI.BeginGroup(new Rect(25, 0, Screen.width, Screen.height));
        GUISystemJS.ShowLabel(Screen.width, Screen.height, "Lobby", lobbyTitleSize, 200, lobbySkin.font, TextAnchor.UpperLeft, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(0, 130, Screen.width, Screen.height));
        // Buttons here have empty text; the ShowLabel that follows inside the same group draws the
        // shadowed caption over them, so the button only provides the click area and the hover
        // background.
        if (GUI.Button(new Rect(-5, 0, 300, lobbyButtonTextSize2 * 2), string.Empty, buttonStyle2))
        {
            audio.Play();
            // Saves the edited name before leaving the lobby.
            SetPlayerInfo();
            currentGUIState = GUIState.CreateGame;
        }
        GUISystemJS.ShowLabel(Screen.width, Screen.height, "Create Game", lobbyButtonTextSize2, 300, lobbySkin.font, TextAnchor.MiddleCenter, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
        // Clicking the pet image area opens the pet screen.
        if (GUI.Button(new Rect(32, 260, 240, 220), string.Empty, buttonStyle))
        {
            audio.Play();
            currentGUIState = GUIState.ChoosePet;
        }
        GUI.BeginGroup(new Rect(60, 270, Screen.width, Screen.height));
        // Shows the currently selected pet, which the pet screen updates.
        GUI.DrawTexture(new Rect(0, 0, 180, 150), petDataList[petSelectionIndex].displayImage);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(0, 430, Screen.width, Screen.height));
        GUISystemJS.ShowLabel(Screen.width, Screen.height, "Choose Your Pet", lobbyButtonTextSize, 300, lobbySkin.font, TextAnchor.MiddleCenter, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(-80, Screen.height - (lobbyControlButtonSize * 2 + 5), Screen.width, Screen.height));
        // Clears the selected room, turns this menu off and turns on the object named MainMenuGUI,
        // which must exist or Find returns null.
        if (GUI.Button(new Rect(50, 0, 200, lobbyControlButtonSize * 2), "< Back", controlButtonStyle))
        {
            selectedGameId = string.Empty;
            audio.Play();
            enabled = false;
            GameObject.Find("MainMenuGUI").SendMessage("SetEnabled", true);
        }
        GUISystemJS.ShowLabel(Screen.width, Screen.height, "< Back", lobbyControlButtonSize, 300, lobbySkin.font, TextAnchor.MiddleCenter, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(Screen.width * 0.38f, 20, Screen.width, Screen.height));
        GUI.DrawTexture(new Rect(0, 0, 455.76f, 480.24f), lobbyGameListBox);
        GUI.EndGroup();
        DrawGameListWindow();
        // The fade empties the message when it ends, which stops this call.
        if (lobbyErrorMessage != string.Empty)
        {
            DrawLobbyGameMessage();
        }
    }
    
    /// <summary>
    /// Pings the hosts one after another, checking every 0.1 s, so a full pass takes at least the
    /// sum of the individual ping times.
    /// </summary>
    public virtual System.Collections.IEnumerator WaitToGetPing(HostData[] hostDataList)
    {
        isGettingPing = true;
        // Allocated before the first yield, so the array matches the host count as soon as the
        // coroutine starts; hosts not yet pinged show 0.
        pingToHostList = new float[hostDataList.Length];
        for (int i = 0; i < hostDataList.Length; i++)
        {
            // Only the first listed IP of each host is pinged.
            Ping pingResult = new Ping(hostDataList[i].ip[0]);
            while (!pingResult.isDone)
            {
                yield return new WaitForSeconds(0.1f);
            }

            // Ping.time is the round trip in milliseconds, shown in the "Ping (ms)" column.
            pingToHostList[i] = pingResult.time;
        }

        isGettingPing = false;
    }
    
    /// <summary>
    /// Handles requests and polling of the host list, restarts pinging when the list changes, then
    /// draws the room table, the map preview for the hovered row and the Join button.
    /// </summary>
    public virtual void DrawGameListWindow()
    {
        GUI.BeginGroup(new Rect(Screen.width * 0.38f + 25, 30, Screen.width, Screen.height));
        bool forceUpdateHostList = false;
        // Clearing the cached list makes PollHostList return nothing until the reply arrives, and
        // the loading flag shows "Loading ..." meanwhile.
        if (GUI.Button(new Rect(0, 0, 400, lobbyButtonTextSize * 2), "Refresh Game List", buttonStyle))
        {
            audio.Play();
            MasterServer.ClearHostList();
            forceUpdateHostList = true;
            isLoadingHostList = true;
        }
        // Automatic refreshes also clear the loading flag, so they update the list without showing
        // "Loading ...".
        if (Time.realtimeSinceStartup > lastHostListRequest + hostListRefreshTimeout)
        {
            forceUpdateHostList = true;
            isLoadingHostList = false;
        }
        if (forceUpdateHostList)
        {
            // Records the request time that drives both the loading timeout and the next automatic
            // refresh: a request at t = 100 hides "Loading ..." after 101 and repeats after 110.
            MasterServer.RequestHostList(gameTypeName);
            lastHostListRequest = Time.realtimeSinceStartup;
        }
        if (Time.realtimeSinceStartup > lastHostListRequest + hostListLoadingTime)
        {
            isLoadingHostList = false;
        }
        if (isLoadingHostList)
        {
            GUI.BeginGroup(new Rect(0, 60, Screen.width, Screen.height));
            GUISystemJS.ShowLabel(Screen.width, Screen.height, "Loading ...", 28, 400, dynamicTextSkin.font, TextAnchor.MiddleCenter, lobbyDynamicTextColor, lobbyShadowColor, lobbyShadowOffset);
            GUI.EndGroup();
        }
        GUISystemJS.ShowLabel(Screen.width, Screen.height, "Refresh Game List", lobbyButtonTextSize, 400, lobbySkin.font, TextAnchor.MiddleCenter, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        // Returns the hosts from the last master server reply, empty until a reply has arrived.
        HostData[] getHostDataList = MasterServer.PollHostList();
        int hostDataIndex;
        // With no hosts, only a hint is drawn, and only when not loading; the outer group is
        // closed before returning to keep Begin and End calls paired.
        if (getHostDataList.Length == 0)
        {
            if (!isLoadingHostList)
            {
                GUI.BeginGroup(new Rect(0, 60, Screen.width, Screen.height));
                GUISystemJS.ShowLabel(Screen.width, Screen.height, "No room found, would you", 28, 400, dynamicTextSkin.font, TextAnchor.UpperLeft, lobbyDynamicTextColor, lobbyShadowColor, lobbyShadowOffset);
                GUI.EndGroup();
                GUI.BeginGroup(new Rect(0, 95, Screen.width, Screen.height));
                GUISystemJS.ShowLabel(Screen.width, Screen.height, "like to create one?", 28, 400, dynamicTextSkin.font, TextAnchor.UpperLeft, lobbyDynamicTextColor, lobbyShadowColor, lobbyShadowOffset);
                GUI.EndGroup();
            }
            GUI.EndGroup();
            return;
        }
        if (forceUpdateHostList || getHostDataList.Length != pingToHostList.Length)
        {
            // A pass still waiting on hosts of the old list is stopped first.
            StopCoroutine("WaitToGetPing");
            // Unity runs a started coroutine up to its first yield at once, so pingToHostList
            // already has the new host count when this method goes on.
            StartCoroutine("WaitToGetPing", getHostDataList);
            if (forceUpdateHostList)
            {
                forceUpdateHostList = false;
            }
            if (getHostDataList.Length != pingToHostList.Length)
            {
                GUI.EndGroup();
                return;
            }
        }
        // Closes the header group; the table is drawn in its own groups below.
        GUI.EndGroup();
        // The table is hidden while "Loading ..." shows.
        if (isLoadingHostList)
        {
            return;
        }
        GUI.BeginGroup(new Rect(Screen.width * 0.38f, 90, Screen.width, Screen.height));
        GUI.BeginGroup(new Rect(15, 0, Screen.width, Screen.height));
        GUI.BeginGroup(new Rect(0, 0, Screen.width, Screen.height));
        GUISystemJS.ShowLabel(Screen.width, Screen.height, "Game Room Name", lobbyDynamicTextSize, 400, dynamicTextSkin.font, TextAnchor.UpperLeft, lobbyTabTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(250, 0, Screen.width, Screen.height));
        GUISystemJS.ShowLabel(Screen.width, Screen.height, "Players", lobbyDynamicTextSize, 400, dynamicTextSkin.font, TextAnchor.UpperLeft, lobbyTabTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(335, 0, Screen.width, Screen.height));
        GUISystemJS.ShowLabel(Screen.width, Screen.height, "Ping (ms)", lobbyDynamicTextSize, 400, dynamicTextSkin.font, TextAnchor.UpperLeft, lobbyTabTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
        GUI.EndGroup();
        // Content height is 30 px per host: 12 hosts give 360 px, more than the 350 px view, so
        // the list scrolls.
        scrollPosition = GUI.BeginScrollView(new Rect(0, 30, 450, 350), scrollPosition, new Rect(0, 0, 430, getHostDataList.Length * 30));
        if (selectedGameIndex != -1)
        {
            // Highlight uses the index found on the previous pass: with index 2 and text size 18
            // it sits at y = 65 and is 36 px high.
            GUI.DrawTexture(new Rect(-50, selectedGameIndex * 30 + 5, 520, lobbyDynamicTextSize * 2), gameSelectionEffect);
        }
        GUI.BeginGroup(new Rect(15, 10, Screen.width, Screen.height));
        int drawnRowCount = 0;
        int hoverRow = -1;
        HostData hostDataToShow = null;
        // Cleared so that only the tooltip buttons in this table can set it during this pass.
        GUI.tooltip = string.Empty;
        // Reset so a host that has left the list is no longer highlighted; the id match below sets
        // it again.
        selectedGameIndex = -1;
        for (hostDataIndex = 0; hostDataIndex < getHostDataList.Length; hostDataIndex++)
        {
            HostData currentHostData = getHostDataList[hostDataIndex];
            // With filterNATHosts set, rows for NAT hosts are left out. drawnRowCount then sets the
            // drawn row position, while hostDataIndex stays the index into the host and ping
            // arrays.
            if (!filterNATHosts || !currentHostData.useNat)
            {
                // Records whether a tooltip was already set before this row. hoverRow below is set
                // only for the row where GUI.tooltip first becomes non-empty, which is the row
                // under the pointer.
                bool tooltipWasSet = GUI.tooltip != string.Empty;
                float posY = drawnRowCount * 30;
                GUI.BeginGroup(new Rect(0, posY, Screen.width, Screen.height));
                // Invisible button with an empty style over the row; a click selects the host, and
                // a second click on the same host within 0.3 s joins it directly.
                if (GUI.Button(new Rect(0, 0, 415, lobbyDynamicTextSize * 1.5f), string.Empty, new GUIStyle()))
                {
                    selectedGameIndex = hostDataIndex;
                    selectedGameId = currentHostData.gameName + " : " + Md5Functions.Md5Sum(currentHostData.ip[0]);
                    if (Time.time - lastClickTime < 0.3f && lastClickIndex == selectedGameIndex)
                    {
                        JoinSelectedGameRoom(currentHostData);
                    }
                    lastClickTime = Time.time;
                    lastClickIndex = selectedGameIndex;
                }
                // A second invisible button over the same area carries field 1 of the host comment
                // as its tooltip, so hovering the row puts the map index into GUI.tooltip.
                GUI.Button(new Rect(0, 0, 415, lobbyDynamicTextSize * 1.5f), new GUIContent(string.Empty, GetCommentField(currentHostData.comment, 1)), new GUIStyle());
                if (!tooltipWasSet && GUI.tooltip != string.Empty)
                {
                    hoverRow = hostDataIndex;
                }
                // Compares with the same id format built on click, so the selection follows the
                // host even if its array index changes.
                if (selectedGameId == currentHostData.gameName + " : " + Md5Functions.Md5Sum(currentHostData.ip[0]))
                {
                    selectedGameIndex = hostDataIndex;
                    hostDataToShow = currentHostData;
                }
                // Copies at most displayGameNameLength characters and then always appends " ...":
                // with 18, a 25-character name keeps 18 characters, and "Arena" becomes "Arena
                // ...".
                string displayNameStr = string.Empty;
                {
                    int charIndex = 0;
                    for (; charIndex < currentHostData.gameName.Length && charIndex < displayGameNameLength; charIndex++)
                    {
                        displayNameStr = displayNameStr + currentHostData.gameName[charIndex];
                    }
                }
                displayNameStr = displayNameStr + " ...";
                GUISystemJS.ShowLabel(Screen.width, Screen.height, displayNameStr, lobbyDynamicTextSize, 235, dynamicTextSkin.font, TextAnchor.UpperLeft, lobbyDynamicTextColor, lobbyShadowColor, lobbyShadowOffset);
                GUI.EndGroup();
                GUI.BeginGroup(new Rect(233, posY, Screen.width, Screen.height));
                // Shows occupancy such as "2 / 4" from the host data.
                GUISystemJS.ShowLabel(Screen.width, Screen.height, currentHostData.connectedPlayers + " / " + currentHostData.playerLimit, lobbyDynamicTextSize, 100, dynamicTextSkin.font, TextAnchor.UpperCenter, lobbyDynamicTextColor, lobbyShadowColor, lobbyShadowOffset);
                GUI.EndGroup();
                GUI.BeginGroup(new Rect(320, posY, Screen.width, Screen.height));
                // Uses the host array index, not the drawn row, because pingToHostList follows the
                // host array.
                GUISystemJS.ShowLabel(Screen.width, Screen.height, pingToHostList[hostDataIndex].ToString(), lobbyDynamicTextSize, 100, dynamicTextSkin.font, TextAnchor.UpperCenter, lobbyDynamicTextColor, lobbyShadowColor, lobbyShadowOffset);
                GUI.EndGroup();
                drawnRowCount = drawnRowCount + 1;
            }
        }
        int tooltipMapIndex;
        // A preview is drawn only when a row was hovered and its tooltip parses as an index inside
        // mapDataList; a host comment without a valid field 1 shows nothing.
        if (hoverRow != -1 && GUI.tooltip != string.Empty)
        {
            if (int.TryParse(GUI.tooltip, out tooltipMapIndex) && tooltipMapIndex >= 0 && tooltipMapIndex < mapDataList.Length)
            {
                // The preview is placed just below the hovered row. For example, with hoverRow = 2
                // it is drawn at y = 2 * 30 + 25 = 85.
                GUI.DrawTexture(new Rect(50, hoverRow * 30 + 25, 220, 148), mapDataList[tooltipMapIndex].displayImage);
            }
            // Cleared so the hover text does not carry over into later GUI passes.
            GUI.tooltip = string.Empty;
        }
        GUI.EndGroup();
        GUI.EndScrollView();
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(Screen.width - 375, Screen.height - 100, Screen.width, Screen.height));
        // hostDataToShow is null when no listed host matches selectedGameId, and then joining only
        // plays the click sound.
        if (GUI.Button(new Rect(0, 0, 220, lobbyConnectTextSize * 2), "Join Game", connectButtonStyle))
        {
            JoinSelectedGameRoom(hostDataToShow);
        }
        GUISystemJS.ShowLabel(Screen.width, Screen.height, "Join Game", lobbyConnectTextSize, 220, lobbySkin.font, TextAnchor.MiddleCenter, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
    }
    
    /// <summary>
    /// Uses the host data from the last poll, so the player count checked here can be out of date;
    /// a failed connection is reported later through OnFailedToConnect.
    /// </summary>
    public virtual void JoinSelectedGameRoom(HostData selectedHostData)
    {
        audio.Play();
        // A null host does nothing beyond the click sound.
        if (selectedHostData != null)
        {
            // A full room shows a message and no connection is attempted.
            if (selectedHostData.connectedPlayers < selectedHostData.playerLimit)
            {
                SetPlayerInfo();
                int selectedMapMusicId;
                // Field 0 of the host comment is the music id; if it does not parse, the music
                // selection is left as it was.
                if (int.TryParse(GetCommentField(selectedHostData.comment, 0), out selectedMapMusicId))
                {
                    SoundManager.instance.SetSelectedMapMusicId(selectedMapMusicId);
                }
                ableToUseNAT = true;
                if (ableToUseNAT)
                {
                    print("Using Nat punchthrough to connect");
                }
                else
                {
                    print("Connecting directly to host");
                }
                // Connects through the host's GUID as reported by the master server.
                Network.Connect(selectedHostData.guid);
                // Shown until a failure callback replaces it or its timer runs out.
                SetLobbyErrorMessage("Connecting...please wait...");
                return;
            }
            SetLobbyErrorMessage("The game room is already full.");
        }
    }
    
    /// <summary>
    /// Runs in two phases: steady at full alpha for lobbyErrorMessageDuration seconds, then fading
    /// for lobbyErrorMessageFadeDuration seconds; with 5 and 1, a message set at t = 10 starts
    /// fading at 15 and is removed at 16.
    /// </summary>
    public virtual void DrawLobbyGameMessage()
    {
        if (isLobbyErrorMessageFading)
        {
            // Ending the fade empties the message, so the lobby stops calling this method.
            if (Time.time - lobbyErrorMessageLastTime < lobbyErrorMessageFadeDuration)
            {
                // Alpha goes from 1 to 0 with the time since the fade started, however often
                // OnGUI runs.
                lobbyErrorMessageTextAlpha = 1 - (Time.time - lobbyErrorMessageLastTime) * lobbyErrorMessageFadeSpeed;
            }
            else
            {
                lobbyErrorMessageTextAlpha = 0f;
                lobbyErrorMessage = string.Empty;
            }

        }
        else
        {
            // Moving into the fade restarts the phase clock from now.
            if (Time.time - lobbyErrorMessageLastTime >= lobbyErrorMessageDuration)
            {
                // The speed is 1 / fadeDuration a second: 1.0 with the default of 1 s.
                lobbyErrorMessageFadeSpeed = 1f / lobbyErrorMessageFadeDuration;
                lobbyErrorMessageLastTime = Time.time;
                isLobbyErrorMessageFading = true;
            }
        }
        GUI.BeginGroup(new Rect(320, 470, Screen.width, Screen.height));
        // A copy of the configured colour gets the current alpha, so the field itself keeps full
        // opacity.
        Color color = lobbyErrorMessageTextColor;
        color.a = lobbyErrorMessageTextAlpha;
        GUISystemJS.ShowLabel(Screen.width, Screen.height, lobbyErrorMessage, lobbyErrorMessageTextSize, 400, dynamicTextSkin.font, TextAnchor.UpperLeft, color, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
    }
    
    /// <summary>
    /// Starts showing a message and restarts its timers; a newer message replaces the one shown,
    /// so "Connecting..." followed by a failure callback shows the failure.
    /// </summary>
    public virtual void SetLobbyErrorMessage(string errorMessage)
    {
        hasLobbyErrorMessage = true;
        lobbyErrorMessageTextAlpha = 1f;
        lobbyErrorMessage = errorMessage;
        isLobbyErrorMessageFading = false;
        lobbyErrorMessageLastTime = Time.time;
    }
    
    /// <summary>
    /// Shows the pets in a 3-column grid with the chosen pet's name and description; leaving the
    /// screen only happens through Confirm.
    /// </summary>
    public virtual void DrawPetSelectionWindow()
    {
        GUI.BeginGroup(new Rect(25, 0, Screen.width, Screen.height));
        GUISystemJS.ShowLabel(Screen.width, Screen.height, "Choose Your Pet", lobbyTitleSize, 600, lobbySkin.font, TextAnchor.UpperLeft, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(20, 90, Screen.width, Screen.height));
        GUI.DrawTexture(new Rect(0, 0, 760, 289.3f), petSelectionListBox);
        // Places the highlight from the grid index: index 4 is column 1, row 1, so x = 1 * (180 +
        // 32) + 68 = 280 and y = 1 * (150 - 20) = 130.
        GUI.DrawTexture(new Rect(petSelectionIndex % 3 * (petFigureWidth + 32) + 68, Mathf.Floor((float)(petSelectionIndex / 3)) * (petFigureHeight - 20), 180, 180), petSelectionEffect);
        // SelectionGrid returns the clicked index, or the current one if nothing was clicked.
        petSelectionIndex = GUI.SelectionGrid(new Rect(85, 10, 600, 270), petSelectionIndex, petFigureList, 3, petSelectionStyle);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(21, 90, Screen.width, Screen.height));
        GUI.DrawTexture(new Rect(0, 300, 760, 136.8f), petDescriptionBox);
        GUI.BeginGroup(new Rect(35, 305, Screen.width, Screen.height));
        // Name and description follow the highlighted pet at once, before it is confirmed.
        GUISystemJS.ShowLabel(Screen.width, Screen.height, petDataList[petSelectionIndex].displayName, petDisplayNameTextSize, 600, lobbySkin.font, TextAnchor.UpperLeft, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(35, 348, Screen.width, Screen.height));
        GUISystemJS.ShowLabel(Screen.width, Screen.height, petDataList[petSelectionIndex].description, petDescriptionTextSize, 685, dynamicTextSkin.font, TextAnchor.UpperLeft, lobbyDynamicTextColor, lobbyShadowColor, petDescriptionShadowOffset, true);
        GUI.EndGroup();
        GUI.EndGroup();
        GUI.BeginGroup(new Rect((Screen.width - 180) * 0.5f, Screen.height - (lobbyControlButtonSize * 2 + 10), Screen.width, Screen.height));
        // Saves the pet type and its display name to PlayerManager, then returns to the lobby.
        if (GUI.Button(new Rect(0, 0, 180, lobbyControlButtonSize * 2), "Confirm", controlButtonStyle))
        {
            audio.Play();
            PlayerManager.instance.SetPetType(petSelectionIndex);
            PlayerManager.instance.SetPetName(petDataList[petSelectionIndex].displayName);
            currentGUIState = GUIState.Lobby;
        }
        GUISystemJS.ShowLabel(Screen.width, Screen.height, "Confirm", lobbyControlButtonSize, 180, lobbySkin.font, TextAnchor.MiddleCenter, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
    }
    
    /// <summary>
    /// Shows the game mode icons, a thumbnail of the confirmed map that opens the map screen, and
    /// Back and Start buttons; Start is what begins hosting.
    /// </summary>
    public virtual void DrawGameCreationGUI()
    {
        GUI.BeginGroup(new Rect(25, 0, Screen.width, Screen.height));
        GUISystemJS.ShowLabel(Screen.width, Screen.height, "Create Game", lobbyTitleSize, 600, lobbySkin.font, TextAnchor.UpperLeft, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(0, 100, Screen.width, Screen.height));
        GUI.BeginGroup(new Rect(20, 75, Screen.width, Screen.height));
        GUISystemJS.ShowLabel(Screen.width, Screen.height, createGameOptionList[0], createGameTextSize, 300, lobbySkin.font, TextAnchor.UpperRight, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(Screen.width * 0.45f, 0, Screen.width, Screen.height));
        // Highlight moves 160 px per mode index, matching the spacing of the icons.
        GUI.DrawTexture(new Rect(gameModeIndex * 160, 0, 200, 200), gameModeSelectionEffect);
        for (int i = 0; i < gameModeIconList.Length; i++)
        {
            if (gameModeIconList[i] != null)
            {
                if (i != 1)
                {
                    if (GUI.Button(new Rect(i * 160 + 25, 50, 150, 90), string.Empty, gameModeSelectionStyle))
                    {
                        gameModeIndex = i;
                    }
                }
                GUI.DrawTexture(new Rect(i * 160 + 25, 50, 150, 90), gameModeIconList[i]);
            }
        }
        GUI.EndGroup();
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(0, 270, Screen.width, Screen.height));
        GUI.BeginGroup(new Rect(20, 90, Screen.width, Screen.height));
        GUISystemJS.ShowLabel(Screen.width, Screen.height, createGameOptionList[1], createGameTextSize, 300, lobbySkin.font, TextAnchor.UpperRight, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(Screen.width * 0.45f, 0, Screen.width, Screen.height));
        // Opens the map screen with its highlight set to the confirmed map, so a choice left
        // unconfirmed earlier is not shown.
        if (GUI.Button(new Rect(25, 50, 200, 130), string.Empty, controlButtonStyle))
        {
            audio.Play();
            mapSelectionIndex = confirmedMapSelectionIndex;
            currentGUIState = GUIState.SelectMap;
        }
        // The thumbnail is drawn after the invisible button, so it appears on top of it.
        GUI.DrawTexture(new Rect(25, 50, 200, 130), mapDataList[confirmedMapSelectionIndex].thumbnailImage);
        GUI.EndGroup();
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(0, Screen.height - (lobbyControlButtonSize * 2 + 5), Screen.width, Screen.height));
        GUI.BeginGroup(new Rect(-80, 0, Screen.width, Screen.height));
        if (GUI.Button(new Rect(50, 0, 200, lobbyControlButtonSize * 2), "< Back", controlButtonStyle))
        {
            audio.Play();
            currentGUIState = GUIState.Lobby;
        }
        GUISystemJS.ShowLabel(Screen.width, Screen.height, "< Back", lobbyControlButtonSize, 300, lobbySkin.font, TextAnchor.MiddleCenter, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(Screen.width - 250, 0, Screen.width, Screen.height));
        // Starting a game runs in order: store the name, apply a password if one is set, save the
        // map, set the music, name the scene to load, start the server, register with the master
        // server.
        if (GUI.Button(new Rect(50, 0, 200, lobbyControlButtonSize * 2), "Start >", controlButtonStyle))
        {
            audio.Play();
            SetPlayerInfo();
            if (gameRoomPassword.Length > 0)
            {
                Network.incomingPassword = gameRoomPassword;
            }
            PlayerManager.instance.SetLastCreatedMapId(confirmedMapSelectionIndex);
            MapData selectedMapData = mapDataList[confirmedMapSelectionIndex];
            SoundManager.instance.SetSelectedMapMusicId(selectedMapData.musicId);
            ((NetworkLevelLoad)GameObject.Find("NetworkLevelLoad").GetComponent(typeof(NetworkLevelLoad))).SetCurrentLoadLevel(selectedMapData.sceneName);
            // The host is one of the players, so a map suggesting at most 4 players allows 3
            // incoming connections.
            Network.InitializeServer(selectedMapData.suggestedMaximumPlayers - 1, serverPort, ableToUseNAT);
            // Registers the room as petName + " - " + map name, with the comment
            // "musicId,mapIndex", for example "2,5"; the lobby reads field 0 when joining and
            // field 1 for the preview.
            MasterServer.RegisterHost(gameTypeName, petName + " - " + selectedMapData.displayName, selectedMapData.musicId + "," + confirmedMapSelectionIndex);
        }
        GUISystemJS.ShowLabel(Screen.width, Screen.height, "Start >", lobbyControlButtonSize, 300, lobbySkin.font, TextAnchor.MiddleCenter, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
        GUI.EndGroup();
    }
    
    /// <summary>
    /// Lists every map in a scroll view with the highlighted map's image, player range and
    /// suggested modes; a single click highlights, and a double click or Confirm commits the
    /// choice.
    /// </summary>
    public virtual void DrawMapSelectionGUI()
    {
        // Details show the highlighted map, not the confirmed one.
        MapData selectedMapData = mapDataList[mapSelectionIndex];
        GUI.BeginGroup(new Rect(25, 0, Screen.width, Screen.height));
        GUISystemJS.ShowLabel(Screen.width, Screen.height, "Choose Your Playground", lobbyTitleSize, 750, lobbySkin.font, TextAnchor.UpperLeft, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(0, 90, Screen.width, Screen.height));
        GUI.DrawTexture(new Rect(20, 0, mapSelectionListBoxWidth, mapSelectionListBoxHeight), mapSelectionListBox);
        GUI.DrawTexture(new Rect(380, 0, mapDisplayImageWidth, mapDisplayImageHeight), mapDisplayImageBox);
        GUI.DrawTexture(new Rect(380, 3, mapDisplayImageWidth, mapDisplayImageHeight), selectedMapData.displayImage);
        GUI.BeginGroup(new Rect(368, 245, Screen.width, Screen.height));
        GUI.DrawTexture(new Rect(0, 0, mapDescriptionBoxWidth, mapDescriptionBoxHeight), mapDescriptionBox);
        GUI.BeginGroup(new Rect(30, 13, Screen.width, Screen.height));
        GUISystemJS.ShowLabel(Screen.width, Screen.height, "Suggested Players:", mapDescriptionTextSize, 250, lobbySkin.font, TextAnchor.UpperLeft, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(30, 43, Screen.width, Screen.height));
        GUISystemJS.ShowLabel(Screen.width, Screen.height, selectedMapData.suggestedMinimumPlayers + " - " + selectedMapData.suggestedMaximumPlayers + " players", mapDescriptionTextSize, 250, dynamicTextSkin.font, TextAnchor.UpperLeft, lobbyDynamicTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(30, 78, Screen.width, Screen.height));
        GUISystemJS.ShowLabel(Screen.width, Screen.height, "Suggested Game Modes:", mapDescriptionTextSize, 250, lobbySkin.font, TextAnchor.UpperLeft, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
        // Collects up to two mode labels from the map's flags; a map with neither flag shows an
        // empty list.
        UnityScript.Lang.Array suggestedGameModeList = new UnityScript.Lang.Array();
        if (selectedMapData.freeForAll)
        {
            suggestedGameModeList.Push("Free For All");
        }
        if (selectedMapData.teamMatch)
        {
            suggestedGameModeList.Push("Team Match");
        }
        {
            int i = 0;
            for (; i < suggestedGameModeList.length; i++)
            {
                // Each mode label sits 30 px below the previous one, starting at 108.
                GUI.BeginGroup(new Rect(30, 108 + i * 30, Screen.width, Screen.height));
                GUISystemJS.ShowLabel(Screen.width, Screen.height, (string)suggestedGameModeList[i], mapDescriptionTextSize, 250, dynamicTextSkin.font, TextAnchor.UpperLeft, lobbyDynamicTextColor, lobbyShadowColor, lobbyShadowOffset);
                GUI.EndGroup();
            }
        }
        GUI.EndGroup();
        GUI.EndGroup();
        // The scroll position is shared with the lobby's host list; content height is maps times
        // spacing, for example 9 * 42 = 378 px in a 380 px view.
        scrollPosition = GUI.BeginScrollView(new Rect(30, 112, 340, 380), scrollPosition, new Rect(0, 0, 300, mapDataList.Length * mapDisplayNameTextSpacing));
        GUI.DrawTexture(new Rect(-10, mapSelectionIndex * mapDisplayNameTextSpacing, 360, mapDisplayNameTextSpacing), mapSelectionEffect);
        {
            int i = 0;
            for (; i < mapDataList.Length; i++)
            {
                GUI.BeginGroup(new Rect(0, i * mapDisplayNameTextSpacing, Screen.width, Screen.height));
                // A click highlights the map; a second click on the same map within 0.3 s confirms
                // it and returns to the create screen, just as Confirm does.
                if (GUI.Button(new Rect(-10, 0, 360, mapDisplayNameTextSpacing), string.Empty, mapSelectionStyle))
                {
                    mapSelectionIndex = i;
                    if (Time.time - lastClickTime < 0.3f && lastClickIndex == mapSelectionIndex)
                    {
                        audio.Play();
                        confirmedMapSelectionIndex = mapSelectionIndex;
                        currentGUIState = GUIState.CreateGame;
                    }
                    lastClickIndex = mapSelectionIndex;
                    lastClickTime = Time.time;
                }
                GUISystemJS.ShowLabel(Screen.width, Screen.height, mapDataList[i].displayName, mapDisplayNameTextSize, 310, dynamicTextSkin.font, TextAnchor.UpperRight, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
                GUI.EndGroup();
            }
        }
        GUI.EndScrollView();
        GUI.BeginGroup(new Rect(0, Screen.height - (lobbyControlButtonSize * 2 + 5), Screen.width, Screen.height));
        GUI.BeginGroup(new Rect(-80, 0, Screen.width, Screen.height));
        // Returns without touching the confirmed map.
        if (GUI.Button(new Rect(50, 0, 200, lobbyControlButtonSize * 2), "< Back", controlButtonStyle))
        {
            audio.Play();
            currentGUIState = GUIState.CreateGame;
        }
        GUISystemJS.ShowLabel(Screen.width, Screen.height, "< Back", lobbyControlButtonSize, 300, lobbySkin.font, TextAnchor.MiddleCenter, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(Screen.width - 250, 0, Screen.width, Screen.height));
        if (GUI.Button(new Rect(50, 0, 200, lobbyControlButtonSize * 2), "Confirm >", controlButtonStyle))
        {
            audio.Play();
            confirmedMapSelectionIndex = mapSelectionIndex;
            currentGUIState = GUIState.CreateGame;
        }
        GUISystemJS.ShowLabel(Screen.width, Screen.height, "Confirm >", lobbyControlButtonSize, 300, lobbySkin.font, TextAnchor.MiddleCenter, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        GUI.EndGroup();
        GUI.EndGroup();
    }
    
    /// <summary>
    /// Unity calls this once Network.InitializeServer has started the server; it only logs.
    /// </summary>
    public virtual void OnServerInitialized()
    {
        Debug.Log("Server initialized and ready");
    }
    
    /// <summary>
    /// Unity calls this when the master server cannot be reached; it shows the same message as a
    /// failed connect.
    /// </summary>
    public virtual void OnFailedToConnectToMasterServer(NetworkConnectionError info)
    {
        SetLobbyErrorMessage("The selected game has already ended or closed.");
    }
    
    /// <summary>
    /// Unity calls this when Network.Connect fails; the message replaces "Connecting...please
    /// wait...".
    /// </summary>
    public virtual void OnFailedToConnect(NetworkConnectionError info)
    {
        SetLobbyErrorMessage("The selected game has already ended or closed.");
    }
    
    /// <summary>
    /// Stores the edited name in PlayerManager as the player name; it is called before creating,
    /// joining and starting a game.
    /// </summary>
    public virtual void SetPlayerInfo()
    {
        PlayerManager.instance.SetName(petName);
    }
    
    /// <summary>
    /// Splits the host comment on commas and returns the requested field, or an empty string when
    /// the comment is null or the index is out of range: for "2,5", field 1 gives "5" and field 2
    /// gives "".
    /// </summary>
    private string GetCommentField(string comment, int fieldIndex)
    {
        if (comment == null)
        {
            return string.Empty;
        }
        string[] fields = comment.Split(new char[] { ',' });
        return fieldIndex >= 0 && fieldIndex < fields.Length ? fields[fieldIndex] : string.Empty;
    }
    
    public virtual void Main()
    {
    }
    
    /// <summary>
    /// The four screens that OnGUI dispatches on.
    /// </summary>
    [Serializable]
    public enum GUIState
    {
        Lobby,
        ChoosePet,
        CreateGame,
        SelectMap,
    }
    
    /// <summary>
    /// Inspector data for one pet: its image is used in the lobby and the grid, and its prefab is
    /// registered with SpawnManager at the pet's index.
    /// </summary>
    [Serializable]
    public class PetData
    {
        public Texture2D displayImage;
        public string displayName;
        public string description;
        public GameObject prefabReference;
    }
    
    /// <summary>
    /// Inspector data for one map: sceneName goes to NetworkLevelLoad, musicId to SoundManager and
    /// the host comment, and suggestedMaximumPlayers sets the server's connection limit.
    /// </summary>
    [Serializable]
    public class MapData
    {
        public Texture2D thumbnailImage;
        public Texture2D displayImage;
        public string displayName;
        public int suggestedMinimumPlayers;
        public int suggestedMaximumPlayers;
        public bool freeForAll;
        public bool teamMatch;
        public string sceneName;
        public int musicId;
    }
}
