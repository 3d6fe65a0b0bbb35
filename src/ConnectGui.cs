using System;
using System.Collections.Generic;

[Serializable]
public class ConnectGui : UnityEngine.MonoBehaviour
{
    private float lastHostListRequest = -1000f;
    private float hostListRefreshTimeout = 10f;
    private float hostListLoadingTime = 1f;
    private bool filterNATHosts  = false;
    private bool ableToUseNAT  = true;
    public int serverPort  = 22000;
    private bool hasPlayerName  = false;
    public GUIState currentGUIState  = GUIState.Lobby;
    public UnityEngine.GUISkin lobbySkin ;
    public int lobbyTitleSize  = 60;
    public int lobbyTextSize  = 18;
    public UnityEngine.Color lobbyTextColor  = new UnityEngine.Color(0.4510f, 0.8431f, 0.7843f, 1);
    public float lobbyShadowOffset  = 2f;
    public UnityEngine.Color lobbyShadowColor  = new UnityEngine.Color(0.1176f, 0.1176f, 0.1176f, 1);
    public float lobbyTextSpacing  = 20f;
    public int lobbyInputTextSize  = 18;
    public UnityEngine.Color lobbyInputTextColor  = new UnityEngine.Color(0.8627f, 1, 1, 1);
    public UnityEngine.Texture2D lobbySelectionEffect ;
    public int lobbyButtonTextSize  = 28;
    public int lobbyButtonTextSize2  = 42;
    public int lobbyControlButtonSize  = 36;
    public UnityEngine.Color lobbyDynamicTextColor  = new UnityEngine.Color(0.8627f, 1, 1, 1);
    public int lobbyDynamicTextSize  = 18;
    public UnityEngine.Color lobbyTabTextColor  = new UnityEngine.Color(0.8627f, 1, 1, 1);
    public int lobbyConnectTextSize  = 22;
    public string[] lobbyTitleList  = new string[3];
    public UnityEngine.Texture2D[] lobbyTitleBox  = new UnityEngine.Texture2D[3];
    public UnityEngine.Texture2D lobbyGameListBox ;
    public int lobbyErrorMessageTextSize  = 32;
    public UnityEngine.Color lobbyErrorMessageTextColor  = new UnityEngine.Color(1.0f, 0, 0, 1);
    public float lobbyErrorMessageDuration  = 5f;
    public float lobbyErrorMessageFadeDuration  = 1f;
    public UnityEngine.GUISkin dynamicTextSkin ;
    public string petName  = "My Pet";
    public string gameTypeName  = "Poco Poco Cheeroco";
    public string gameName  = "Poco Poco Cheeroco";
    public string connectionIpAddress  = "192.168.1.1";
    public UnityEngine.Texture2D gameSelectionEffect ;
    public PetData[] petDataList  = new PetData[6];
    public UnityEngine.Texture2D petSelectionListBox ;
    public UnityEngine.Texture2D petSelectionEffect ;
    public UnityEngine.Texture2D petDescriptionBox ;
    public int petDisplayNameTextSize  = 28;
    public int petDescriptionTextSize  = 16;
    public float petDescriptionShadowOffset  = 1.5f;
    public string[] createGameOptionList  = new string[3];
    public int createGameTextSize  = 36;
    public UnityEngine.Texture2D[] gameModeIconList  = new UnityEngine.Texture2D[2];
    public UnityEngine.Texture2D gameModeSelectionEffect ;
    public float gameModeIconWidth  = 150f;
    public float gameModeIconHeight  = 90f;
    public UnityEngine.Texture2D passwordInputBox ;
    public int passwordTextSize  = 20;
    public UnityEngine.Color passwordTextColor  = new UnityEngine.Color(0.8627f, 1, 1, 1);
    public MapData[] mapDataList  = new MapData[9];
    public UnityEngine.Texture2D mapSelectionListBox ;
    public UnityEngine.Texture2D mapSelectionHoverEffect ;
    public UnityEngine.Texture2D mapSelectionEffect ;
    public UnityEngine.Texture2D mapDisplayImageBox ;
    public UnityEngine.Texture2D mapDescriptionBox ;
    public int mapDisplayNameTextSize  = 24;
    public int mapDisplayNameTextSpacing  = 42;
    public int mapDescriptionTextSize  = 20;
    public int displayGameNameLength  = 18;
    private UnityEngine.GUIStyle inputTextStyle ;
    private UnityEngine.GUIStyle buttonStyle ;
    private UnityEngine.GUIStyle buttonStyle2 ;
    private UnityEngine.GUIStyle controlButtonStyle ;
    private UnityEngine.GUIStyle connectButtonStyle ;
    private UnityEngine.GUIStyle petSelectionStyle ;
    private UnityEngine.GUIStyle gameModeSelectionStyle ;
    private UnityEngine.GUIStyle passwordInputStyle ;
    private UnityEngine.GUIStyle mapSelectionStyle ;
    private UnityEngine.Vector2 scrollPosition ;
    private bool isLoadingHostList  = false;
    private bool isGettingPing  = false;
    private int selectedGameIndex ;
    private string selectedGameId ;
    private UnityEngine.Texture2D[] petFigureList ;
    private float petFigureWidth ;
    private float petFigureHeight ;
    private int petSelectionIndex ;
    private int gameModeIndex ;
    private float mapSelectionListBoxWidth ;
    private float mapSelectionListBoxHeight ;
    private int mapSelectionIndex ;
    private int confirmedMapSelectionIndex ;
    private float mapDisplayImageWidth ;
    private float mapDisplayImageHeight ;
    private float mapDescriptionBoxWidth ;
    private float mapDescriptionBoxHeight ;
    private string lobbyErrorMessage ;
    private float lobbyErrorMessageTextAlpha ;
    private float lobbyErrorMessageLastTime ;
    private float lobbyErrorMessageFadeSpeed ;
    private bool isLobbyErrorMessageFading ;
    private bool hasLobbyErrorMessage ;
    private string gameRoomPassword ;
    private float[] pingToHostList ;
    private float lastClickTime ;
    private int lastClickIndex ;
    
    /// <summary>
    /// Builds the styles and loads the saved pet and map choices. The pet type from PlayerManager
    /// must be less than petDataList.Length, and the saved map id must be less than
    /// mapDataList.Length, because both are used as array indices.
    /// </summary>
    public virtual void Start()
    {
        inputTextStyle = new UnityEngine.GUIStyle();
        inputTextStyle.font = dynamicTextSkin.font;
        inputTextStyle.fontSize = lobbyInputTextSize;
        inputTextStyle.alignment = UnityEngine.TextAnchor.UpperRight;
        inputTextStyle.wordWrap = false;
        inputTextStyle.normal.textColor = lobbyInputTextColor;
        buttonStyle = new UnityEngine.GUIStyle();
        buttonStyle.font = lobbySkin.font;
        buttonStyle.fontSize = lobbyButtonTextSize;
        buttonStyle.alignment = UnityEngine.TextAnchor.MiddleCenter;
        buttonStyle.normal.textColor = lobbyShadowColor;
        buttonStyle.hover.textColor = lobbyShadowColor;
        buttonStyle.hover.background = lobbySelectionEffect;
        buttonStyle2 = new UnityEngine.GUIStyle();
        buttonStyle2.font = lobbySkin.font;
        buttonStyle2.fontSize = lobbyButtonTextSize2;
        buttonStyle2.alignment = UnityEngine.TextAnchor.MiddleCenter;
        buttonStyle2.normal.textColor = lobbyShadowColor;
        buttonStyle2.hover.textColor = lobbyShadowColor;
        buttonStyle2.hover.background = lobbySelectionEffect;
        controlButtonStyle = new UnityEngine.GUIStyle();
        controlButtonStyle.font = lobbySkin.font;
        controlButtonStyle.fontSize = lobbyControlButtonSize;
        controlButtonStyle.alignment = UnityEngine.TextAnchor.MiddleCenter;
        controlButtonStyle.normal.textColor = lobbyShadowColor;
        controlButtonStyle.hover.textColor = lobbyShadowColor;
        controlButtonStyle.hover.background = lobbySelectionEffect;
        connectButtonStyle = new UnityEngine.GUIStyle();
        connectButtonStyle.font = lobbySkin.font;
        connectButtonStyle.fontSize = lobbyConnectTextSize;
        connectButtonStyle.alignment = UnityEngine.TextAnchor.MiddleCenter;
        connectButtonStyle.normal.textColor = lobbyShadowColor;
        connectButtonStyle.hover.textColor = lobbyShadowColor;
        connectButtonStyle.hover.background = lobbySelectionEffect;
        petSelectionStyle = new UnityEngine.GUIStyle();
        petSelectionStyle.margin = new UnityEngine.RectOffset(0, 50, 15, 0);
        gameModeSelectionStyle = new UnityEngine.GUIStyle();
        gameModeSelectionStyle.fixedWidth = gameModeIconWidth;
        gameModeSelectionStyle.fixedHeight = gameModeIconHeight;
        passwordInputStyle = new UnityEngine.GUIStyle();
        passwordInputStyle.font = dynamicTextSkin.font;
        passwordInputStyle.fontSize = passwordTextSize;
        passwordInputStyle.alignment = UnityEngine.TextAnchor.UpperLeft;
        passwordInputStyle.wordWrap = false;
        passwordInputStyle.normal.textColor = passwordTextColor;
        mapSelectionStyle = new UnityEngine.GUIStyle();
        mapSelectionStyle.font = lobbySkin.font;
        mapSelectionStyle.fontSize = lobbyControlButtonSize;
        mapSelectionStyle.alignment = UnityEngine.TextAnchor.MiddleCenter;
        mapSelectionStyle.normal.textColor = lobbyShadowColor;
        mapSelectionStyle.hover.textColor = lobbyShadowColor;
        mapSelectionStyle.hover.background = mapSelectionHoverEffect;
        scrollPosition = UnityEngine.Vector2.zero;
        isLoadingHostList = false;
        isGettingPing = false;
        petName = PlayerManager.instance.GetName();
        PlayerManager.instance.SetPetName(petDataList[PlayerManager.instance.GetPetType()].displayName);
        SpawnManager.instance.SetCharacterPrefabListLength(petDataList.Length);
        petFigureList = new UnityEngine.Texture2D[petDataList.Length];
        // Index i of petFigureList and of SpawnManager's prefab list both belong to
        // petDataList[i]. The pet type is used as an index in all three, so their order must stay
        // the same.
        for (int petIndex = 0; petIndex < petDataList.Length; petIndex++)
        {
            PetData petData = petDataList[petIndex];
            petFigureList[petIndex] = petData.displayImage;
            SpawnManager.instance.SetCharacterPrefabIntoList(petIndex, petData.prefabReference);
        }
        selectedGameIndex = 0;
        petFigureWidth = 180f;
        petFigureHeight = 150f;
        petSelectionIndex = PlayerManager.instance.GetPetType();
        gameModeIndex = 0;
        gameRoomPassword = string.Empty;
        pingToHostList = new float[0];
        mapSelectionListBoxWidth = 355.5f;
        mapSelectionListBoxHeight = 424.8f;
        mapDisplayImageWidth = 357.5f;
        mapDisplayImageHeight = 240.5f;
        mapDescriptionBoxWidth = 385f;
        mapDescriptionBoxHeight = 200f;
        confirmedMapSelectionIndex = PlayerManager.instance.GetLastCreatedMapId();
        mapSelectionIndex = confirmedMapSelectionIndex;
        // The first click timer starts here, so a click within 0.3 s of start can count as a
        // double-click only if its index equals lastClickIndex, which starts at 0.
        lastClickTime = UnityEngine.Time.time;
    }
    
    /// <summary>
    /// Draws only the screen for currentGUIState. A state not listed here draws nothing.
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
    
    public virtual void SetEnabled(bool enabled)
    {
        this.enabled = enabled;
    }
    
    /// <summary>
    /// The lobby screen. The buttons have empty text and are drawn under ShowLabel calls, which
    /// supply the visible shadowed text.
    /// </summary>
    public virtual void DrawLobbyGUI()
    {
        UnityEngine.GUI.skin.settings.cursorColor = UnityEngine.Color.white;
        UnityEngine.GUI.skin.settings.selectionColor = new UnityEngine.Color(0.3f, 0.3f, 0.3f, 0.5f);
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(25, 0, UnityEngine.Screen.width, UnityEngine.Screen.height));
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "Lobby", lobbyTitleSize, 200, lobbySkin.font, UnityEngine.TextAnchor.UpperLeft, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(0, 130, UnityEngine.Screen.width, UnityEngine.Screen.height));
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(-5, 0, 300, lobbyButtonTextSize2 * 2), string.Empty, buttonStyle2))
        {
            audio.Play();
            SetPlayerInfo();
            currentGUIState = GUIState.CreateGame;
        }
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "Create Game", lobbyButtonTextSize2, 300, lobbySkin.font, UnityEngine.TextAnchor.MiddleCenter, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(32, 260, 240, 220), string.Empty, buttonStyle))
        {
            audio.Play();
            currentGUIState = GUIState.ChoosePet;
        }
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(60, 270, UnityEngine.Screen.width, UnityEngine.Screen.height));
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, 180, 150), petDataList[petSelectionIndex].displayImage);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(0, 430, UnityEngine.Screen.width, UnityEngine.Screen.height));
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "Choose Your Pet", lobbyButtonTextSize, 300, lobbySkin.font, UnityEngine.TextAnchor.MiddleCenter, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
        // The Back button hands control to the object named "MainMenuGUI" through
        // SendMessage("SetEnabled"), so that object must exist and have such a method.
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(-80, UnityEngine.Screen.height - (lobbyControlButtonSize * 2 + 5), UnityEngine.Screen.width, UnityEngine.Screen.height));
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(50, 0, 200, lobbyControlButtonSize * 2), "< Back", controlButtonStyle))
        {
            // The room selection is cleared so that coming back to the lobby starts with no room
            // selected.
            selectedGameId = string.Empty;
            audio.Play();
            enabled = false;
            UnityEngine.GameObject.Find("MainMenuGUI").SendMessage("SetEnabled", true);
        }
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "< Back", lobbyControlButtonSize, 300, lobbySkin.font, UnityEngine.TextAnchor.MiddleCenter, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(UnityEngine.Screen.width * 0.38f, 20, UnityEngine.Screen.width, UnityEngine.Screen.height));
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, 455.76f, 480.24f), lobbyGameListBox);
        UnityEngine.GUI.EndGroup();
        DrawGameListWindow();
        // Once DrawLobbyGameMessage clears the message, this test stops calling it.
        if (lobbyErrorMessage != string.Empty)
        {
            DrawLobbyGameMessage();
        }
    }
    
    /// <summary>
    /// Coroutine that fills pingToHostList, one entry per host in the order given. It sizes the
    /// array at once, so the length check in DrawGameListWindow matches again on the next frame
    /// even before any ping finishes. Hosts are pinged one after another, never in parallel, and
    /// each row shows 0 until its own ping is done.
    /// </summary>
    public virtual System.Collections.IEnumerator WaitToGetPing(UnityEngine.HostData[] hostDataList)
    {
        isGettingPing = true;
        // This new array replaces the old one, so earlier ping values are dropped whenever the
        // host count changes or a refresh is forced.
        pingToHostList = new float[hostDataList.Length];
        for (int i = 0; i < hostDataList.Length; i++)
        {
            // Only the first address in the host's ip list is pinged. A host with an empty ip
            // array would throw here.
            UnityEngine.Ping pingResult = new UnityEngine.Ping(hostDataList[i].ip[0]);
            while (!pingResult.isDone)
            {
                // Polls the ping every 0.1 s instead of every frame. The result is read only once
                // isDone is true.
                yield return new UnityEngine.WaitForSeconds(0.1f);
            }

            pingToHostList[i] = pingResult.time;
        }

        isGettingPing = false;
    }
    
    /// <summary>
    /// Draws the room list. It also drives the master server host list: a request on a manual
    /// refresh, and an automatic one every hostListRefreshTimeout seconds. Every BeginGroup here
    /// has a matching EndGroup on each return path, so IMGUI's group stack stays balanced.
    /// </summary>
    public virtual void DrawGameListWindow()
    {
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(UnityEngine.Screen.width * 0.38f + 25, 30, UnityEngine.Screen.width, UnityEngine.Screen.height));
        bool forceUpdateHostList = false;
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(0, 0, 400, lobbyButtonTextSize * 2), "Refresh Game List", buttonStyle))
        {
            audio.Play();
            UnityEngine.MasterServer.ClearHostList();
            forceUpdateHostList = true;
            isLoadingHostList = true;
        }
        // lastHostListRequest starts at -1000, so the first frame always passes this test and asks
        // for the list at once. After that it refreshes every 10 s by default.
        if (UnityEngine.Time.realtimeSinceStartup > lastHostListRequest + hostListRefreshTimeout)
        {
            forceUpdateHostList = true;
            // An automatic refresh clears the loading flag, so "Loading ..." shows only after a
            // manual refresh.
            isLoadingHostList = false;
        }
        if (forceUpdateHostList)
        {
            UnityEngine.MasterServer.RequestHostList(gameTypeName);
            lastHostListRequest = UnityEngine.Time.realtimeSinceStartup;
        }
        // The "Loading ..." text stays up for hostListLoadingTime, 1 s by default, after the last
        // request. For example, a request at t = 20.0 shows it until t = 21.0.
        if (UnityEngine.Time.realtimeSinceStartup > lastHostListRequest + hostListLoadingTime)
        {
            isLoadingHostList = false;
        }
        if (isLoadingHostList)
        {
            UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(0, 60, UnityEngine.Screen.width, UnityEngine.Screen.height));
            GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "Loading ...", 28, 400, dynamicTextSkin.font, UnityEngine.TextAnchor.MiddleCenter, lobbyDynamicTextColor, lobbyShadowColor, lobbyShadowOffset);
            UnityEngine.GUI.EndGroup();
        }
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "Refresh Game List", lobbyButtonTextSize, 400, lobbySkin.font, UnityEngine.TextAnchor.MiddleCenter, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.HostData[] getHostDataList = UnityEngine.MasterServer.PollHostList();
        int hostDataIndex;
        // No hosts: show the "create one" hint, unless a manual refresh is still inside its
        // loading window. The outer group opened at the top must be closed before this early
        // return.
        if (getHostDataList.Length == 0)
        {
            if (!isLoadingHostList)
            {
                UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(0, 60, UnityEngine.Screen.width, UnityEngine.Screen.height));
                GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "No room found, would you", 28, 400, dynamicTextSkin.font, UnityEngine.TextAnchor.UpperLeft, lobbyDynamicTextColor, lobbyShadowColor, lobbyShadowOffset);
                UnityEngine.GUI.EndGroup();
                UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(0, 95, UnityEngine.Screen.width, UnityEngine.Screen.height));
                GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "like to create one?", 28, 400, dynamicTextSkin.font, UnityEngine.TextAnchor.UpperLeft, lobbyDynamicTextColor, lobbyShadowColor, lobbyShadowOffset);
                UnityEngine.GUI.EndGroup();
            }
            UnityEngine.GUI.EndGroup();
            return;
        }
        // Starts a fresh ping pass when the list was just requested or the host count no longer
        // matches the ping array. Rows are not drawn until the lengths match, because each row
        // reads pingToHostList[hostDataIndex].
        if (forceUpdateHostList || getHostDataList.Length != pingToHostList.Length)
        {
            // A pass still waiting on hosts of the old list is stopped first.
            StopCoroutine("WaitToGetPing");
            StartCoroutine("WaitToGetPing", getHostDataList);
            if (forceUpdateHostList)
            {
                forceUpdateHostList = false;
            }
            // Skips drawing for one frame. WaitToGetPing resizes pingToHostList as soon as it
            // starts, so the next frame goes on normally.
            if (getHostDataList.Length != pingToHostList.Length)
            {
                UnityEngine.GUI.EndGroup();
                return;
            }
        }
        UnityEngine.GUI.EndGroup();
        if (isLoadingHostList)
        {
            return;
        }
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(UnityEngine.Screen.width * 0.38f, 90, UnityEngine.Screen.width, UnityEngine.Screen.height));
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(15, 0, UnityEngine.Screen.width, UnityEngine.Screen.height));
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height));
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "Game Room Name", lobbyDynamicTextSize, 400, dynamicTextSkin.font, UnityEngine.TextAnchor.UpperLeft, lobbyTabTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(250, 0, UnityEngine.Screen.width, UnityEngine.Screen.height));
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "Players", lobbyDynamicTextSize, 400, dynamicTextSkin.font, UnityEngine.TextAnchor.UpperLeft, lobbyTabTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(335, 0, UnityEngine.Screen.width, UnityEngine.Screen.height));
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "Ping (ms)", lobbyDynamicTextSize, 400, dynamicTextSkin.font, UnityEngine.TextAnchor.UpperLeft, lobbyTabTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.EndGroup();
        // The scroll content is 30 px per host, which matches the row step used for posY. For
        // example, 15 hosts give 450 px of content in a 350 px view.
        scrollPosition = UnityEngine.GUI.BeginScrollView(new UnityEngine.Rect(0, 30, 450, 350), scrollPosition, new UnityEngine.Rect(0, 0, 430, getHostDataList.Length * 30));
        // The highlight uses the index that the previous frame's loop left. The loop below resets
        // it to -1 and sets it again only if the remembered room is still listed.
        if (selectedGameIndex != -1)
        {
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(-50, selectedGameIndex * 30 + 5, 520, lobbyDynamicTextSize * 2), gameSelectionEffect);
        }
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(15, 10, UnityEngine.Screen.width, UnityEngine.Screen.height));
        int drawnRowCount = 0;
        int hoverRow = -1;
        UnityEngine.HostData hostDataToShow = null;
        // The tooltip is cleared before the rows are drawn, so the hover test below sees only
        // tooltips set by this frame's rows.
        UnityEngine.GUI.tooltip = string.Empty;
        selectedGameIndex = -1;
        for (hostDataIndex = 0; hostDataIndex < getHostDataList.Length; hostDataIndex++)
        {
            UnityEngine.HostData currentHostData = getHostDataList[hostDataIndex];
            // With filterNATHosts set, rows for NAT hosts are left out. drawnRowCount then sets the
            // drawn row position, while hostDataIndex stays the index into the host and ping
            // arrays.
            if (!filterNATHosts || !currentHostData.useNat)
            {
                // Records whether a tooltip was already set before this row. hoverRow below is set
                // only for the row where GUI.tooltip first becomes non-empty, which is the row
                // under the pointer.
                bool tooltipWasSet = UnityEngine.GUI.tooltip != string.Empty;
                float posY = drawnRowCount * 30;
                UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(0, posY, UnityEngine.Screen.width, UnityEngine.Screen.height));
                if (UnityEngine.GUI.Button(new UnityEngine.Rect(0, 0, 415, lobbyDynamicTextSize * 1.5f), string.Empty, new UnityEngine.GUIStyle()))
                {
                    selectedGameIndex = hostDataIndex;
                    // A room is identified by its name plus an MD5 of its first IP, not by its
                    // list position. This keeps the selection on the same room after a refresh
                    // reorders the list.
                    selectedGameId = currentHostData.gameName + " : " + Md5Functions.Md5Sum(currentHostData.ip[0]);
                    // A second click on the same row within 0.3 s counts as a double-click and
                    // joins at once. lastClickTime and lastClickIndex are shared with the map
                    // list's double-click.
                    if (UnityEngine.Time.time - lastClickTime < 0.3f && lastClickIndex == selectedGameIndex)
                    {
                        JoinSelectedGameRoom(currentHostData);
                    }
                    lastClickTime = UnityEngine.Time.time;
                    lastClickIndex = selectedGameIndex;
                }
                // This invisible button has the same rect as the one above and exists only to
                // carry a tooltip. The tooltip is the second comma field of the host comment,
                // which is the map index that the host registered.
                UnityEngine.GUI.Button(new UnityEngine.Rect(0, 0, 415, lobbyDynamicTextSize * 1.5f), new UnityEngine.GUIContent(string.Empty, GetCommentField(currentHostData.comment, 1)), new UnityEngine.GUIStyle());
                if (!tooltipWasSet && UnityEngine.GUI.tooltip != string.Empty)
                {
                    hoverRow = hostDataIndex;
                }
                // The selection is restored on every frame by matching the id, and hostDataToShow
                // becomes the host that the Join button uses. If the room is gone, hostDataToShow
                // stays null and Join does nothing.
                if (selectedGameId == currentHostData.gameName + " : " + Md5Functions.Md5Sum(currentHostData.ip[0]))
                {
                    selectedGameIndex = hostDataIndex;
                    hostDataToShow = currentHostData;
                }
                string displayNameStr = string.Empty;
                // The name is cut to the first displayGameNameLength characters, 18 by default,
                // and " ..." is always appended. For example, a 25-character name shows 18
                // characters plus " ...", and a 5-character name shows 5 plus " ...".
                {
                    int charIndex = 0;
                    for (; charIndex < currentHostData.gameName.Length && charIndex < displayGameNameLength; charIndex++)
                    {
                        displayNameStr = displayNameStr + currentHostData.gameName[charIndex];
                    }
                }
                displayNameStr = displayNameStr + " ...";
                GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, displayNameStr, lobbyDynamicTextSize, 235, dynamicTextSkin.font, UnityEngine.TextAnchor.UpperLeft, lobbyDynamicTextColor, lobbyShadowColor, lobbyShadowOffset);
                UnityEngine.GUI.EndGroup();
                UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(233, posY, UnityEngine.Screen.width, UnityEngine.Screen.height));
                GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, currentHostData.connectedPlayers + " / " + currentHostData.playerLimit, lobbyDynamicTextSize, 100, dynamicTextSkin.font, UnityEngine.TextAnchor.UpperCenter, lobbyDynamicTextColor, lobbyShadowColor, lobbyShadowOffset);
                UnityEngine.GUI.EndGroup();
                UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(320, posY, UnityEngine.Screen.width, UnityEngine.Screen.height));
                GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, pingToHostList[hostDataIndex].ToString(), lobbyDynamicTextSize, 100, dynamicTextSkin.font, UnityEngine.TextAnchor.UpperCenter, lobbyDynamicTextColor, lobbyShadowColor, lobbyShadowOffset);
                UnityEngine.GUI.EndGroup();
                drawnRowCount = drawnRowCount + 1;
            }
        }
        int tooltipMapIndex;
        // Shows a preview of the map under the hovered row. The tooltip text must parse to an int
        // inside mapDataList's range, so a comment from another client that is malformed or out of
        // range shows nothing.
        if (hoverRow != -1 && UnityEngine.GUI.tooltip != string.Empty)
        {
            if (int.TryParse(UnityEngine.GUI.tooltip, out tooltipMapIndex) && tooltipMapIndex >= 0 && tooltipMapIndex < mapDataList.Length)
            {
                // The preview is placed just below the hovered row. For example, with hoverRow = 2
                // it is drawn at y = 2 * 30 + 25 = 85.
                UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(50, hoverRow * 30 + 25, 220, 148), mapDataList[tooltipMapIndex].displayImage);
            }
            UnityEngine.GUI.tooltip = string.Empty;
        }
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.EndScrollView();
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(UnityEngine.Screen.width - 375, UnityEngine.Screen.height - 100, UnityEngine.Screen.width, UnityEngine.Screen.height));
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(0, 0, 220, lobbyConnectTextSize * 2), "Join Game", connectButtonStyle))
        {
            JoinSelectedGameRoom(hostDataToShow);
        }
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "Join Game", lobbyConnectTextSize, 220, lobbySkin.font, UnityEngine.TextAnchor.MiddleCenter, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
    }
    
    /// <summary>
    /// Connects to a chosen host. A null host, for example when no row is selected, only plays the
    /// click sound. A full room shows a message instead of connecting.
    /// </summary>
    public virtual void JoinSelectedGameRoom(UnityEngine.HostData selectedHostData)
    {
        audio.Play();
        if (selectedHostData != null)
        {
            // The room counts as full when connectedPlayers reaches playerLimit. For example, 4 /
            // 4 is refused and 3 / 4 is allowed.
            if (selectedHostData.connectedPlayers < selectedHostData.playerLimit)
            {
                SetPlayerInfo();
                int selectedMapMusicId;
                // The first comma field of the host comment is the music id that the host
                // registered. If it does not parse, the music id set earlier in SoundManager is
                // kept.
                if (int.TryParse(GetCommentField(selectedHostData.comment, 0), out selectedMapMusicId))
                {
                    SoundManager.instance.SetSelectedMapMusicId(selectedMapMusicId);
                }
                // The flag is forced to true just before it is tested, so this method takes the
                // NAT punchthrough branch.
                ableToUseNAT = true;
                if (ableToUseNAT)
                {
                    print("Using Nat punchthrough to connect");
                }
                else
                {
                    print("Connecting directly to host");
                }
                // The connection goes through the host's guid, not an IP and port. A failure comes
                // back through OnFailedToConnect.
                UnityEngine.Network.Connect(selectedHostData.guid);
                SetLobbyErrorMessage("Connecting...please wait...");
                return;
            }
            SetLobbyErrorMessage("The game room is already full.");
        }
    }
    
    /// <summary>
    /// Shows the lobby message. The first phase lasts lobbyErrorMessageDuration seconds, 5 s by
    /// default. Then a fade phase of lobbyErrorMessageFadeDuration seconds, 1 s by default, ends by
    /// clearing the message, which stops DrawLobbyGUI from calling this method.
    /// </summary>
    public virtual void DrawLobbyGameMessage()
    {
        if (isLobbyErrorMessageFading)
        {
            if (UnityEngine.Time.time - lobbyErrorMessageLastTime < lobbyErrorMessageFadeDuration)
            {
                // Alpha goes from 1 to 0 with the time since the fade started, however often
                // OnGUI runs.
                lobbyErrorMessageTextAlpha = 1 - (UnityEngine.Time.time - lobbyErrorMessageLastTime) * lobbyErrorMessageFadeSpeed;
            }
            else
            {
                lobbyErrorMessageTextAlpha = 0f;
                lobbyErrorMessage = string.Empty;
            }

        }
        else
        {
            if (UnityEngine.Time.time - lobbyErrorMessageLastTime >= lobbyErrorMessageDuration)
            {
                // The speed is 1 / fadeDuration a second: 1.0 with the default of 1 s.
                lobbyErrorMessageFadeSpeed = 1f / lobbyErrorMessageFadeDuration;
                lobbyErrorMessageLastTime = UnityEngine.Time.time;
                isLobbyErrorMessageFading = true;
            }
        }
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(320, 470, UnityEngine.Screen.width, UnityEngine.Screen.height));
        UnityEngine.Color color = lobbyErrorMessageTextColor;
        color.a = lobbyErrorMessageTextAlpha;
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, lobbyErrorMessage, lobbyErrorMessageTextSize, 400, dynamicTextSkin.font, UnityEngine.TextAnchor.UpperLeft, color, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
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
        lobbyErrorMessageLastTime = UnityEngine.Time.time;
    }
    
    public virtual void DrawPetSelectionWindow()
    {
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(25, 0, UnityEngine.Screen.width, UnityEngine.Screen.height));
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "Choose Your Pet", lobbyTitleSize, 600, lobbySkin.font, UnityEngine.TextAnchor.UpperLeft, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(20, 90, UnityEngine.Screen.width, UnityEngine.Screen.height));
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, 760, 289.3f), petSelectionListBox);
        // Places the highlight over the selected cell of the 3-column pet grid. For index 4:
        // column 4 % 3 = 1 gives x = 1 * (180 + 32) + 68 = 280, and row 4 / 3 = 1 gives y = 1 *
        // (150 - 20) = 130.
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(petSelectionIndex % 3 * (petFigureWidth + 32) + 68, UnityEngine.Mathf.Floor((float)(petSelectionIndex / 3)) * (petFigureHeight - 20), 180, 180), petSelectionEffect);
        // petFigureList is in the same order as petDataList, so the grid index can be used
        // directly as the pet type and as the index into petDataList.
        petSelectionIndex = UnityEngine.GUI.SelectionGrid(new UnityEngine.Rect(85, 10, 600, 270), petSelectionIndex, petFigureList, 3, petSelectionStyle);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(21, 90, UnityEngine.Screen.width, UnityEngine.Screen.height));
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 300, 760, 136.8f), petDescriptionBox);
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(35, 305, UnityEngine.Screen.width, UnityEngine.Screen.height));
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, petDataList[petSelectionIndex].displayName, petDisplayNameTextSize, 600, lobbySkin.font, UnityEngine.TextAnchor.UpperLeft, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(35, 348, UnityEngine.Screen.width, UnityEngine.Screen.height));
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, petDataList[petSelectionIndex].description, petDescriptionTextSize, 685, dynamicTextSkin.font, UnityEngine.TextAnchor.UpperLeft, lobbyDynamicTextColor, lobbyShadowColor, petDescriptionShadowOffset, true);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((UnityEngine.Screen.width - 180) * 0.5f, UnityEngine.Screen.height - (lobbyControlButtonSize * 2 + 10), UnityEngine.Screen.width, UnityEngine.Screen.height));
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(0, 0, 180, lobbyControlButtonSize * 2), "Confirm", controlButtonStyle))
        {
            audio.Play();
            // The pet type and name are written to PlayerManager only on Confirm. Leaving any
            // other way keeps the grid index but not the saved type.
            PlayerManager.instance.SetPetType(petSelectionIndex);
            PlayerManager.instance.SetPetName(petDataList[petSelectionIndex].displayName);
            currentGUIState = GUIState.Lobby;
        }
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "Confirm", lobbyControlButtonSize, 180, lobbySkin.font, UnityEngine.TextAnchor.MiddleCenter, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
    }
    
    public virtual void DrawGameCreationGUI()
    {
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(25, 0, UnityEngine.Screen.width, UnityEngine.Screen.height));
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "Create Game", lobbyTitleSize, 600, lobbySkin.font, UnityEngine.TextAnchor.UpperLeft, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(0, 100, UnityEngine.Screen.width, UnityEngine.Screen.height));
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(20, 75, UnityEngine.Screen.width, UnityEngine.Screen.height));
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, createGameOptionList[0], createGameTextSize, 300, lobbySkin.font, UnityEngine.TextAnchor.UpperRight, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(UnityEngine.Screen.width * 0.45f, 0, UnityEngine.Screen.width, UnityEngine.Screen.height));
        // The selection frame steps 160 px per mode, the same step as the icons below.
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(gameModeIndex * 160, 0, 200, 200), gameModeSelectionEffect);
        for (int i = 0; i < gameModeIconList.Length; i++)
        {
            if (gameModeIconList[i] != null)
            {
                // The icon at index 1 is drawn but gets no button, so gameModeIndex can only be
                // set to the other indices.
                if (i != 1)
                {
                    if (UnityEngine.GUI.Button(new UnityEngine.Rect(i * 160 + 25, 50, 150, 90), string.Empty, gameModeSelectionStyle))
                    {
                        gameModeIndex = i;
                    }
                }
                UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(i * 160 + 25, 50, 150, 90), gameModeIconList[i]);
            }
        }
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(0, 270, UnityEngine.Screen.width, UnityEngine.Screen.height));
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(20, 90, UnityEngine.Screen.width, UnityEngine.Screen.height));
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, createGameOptionList[1], createGameTextSize, 300, lobbySkin.font, UnityEngine.TextAnchor.UpperRight, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(UnityEngine.Screen.width * 0.45f, 0, UnityEngine.Screen.width, UnityEngine.Screen.height));
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(25, 50, 200, 130), string.Empty, controlButtonStyle))
        {
            audio.Play();
            // The map screen starts from the last confirmed map, so leaving it with Back throws
            // away a selection that was not confirmed.
            mapSelectionIndex = confirmedMapSelectionIndex;
            currentGUIState = GUIState.SelectMap;
        }
        // confirmedMapSelectionIndex comes from PlayerManager in Start and must be a valid index
        // into mapDataList, or this line throws.
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(25, 50, 200, 130), mapDataList[confirmedMapSelectionIndex].thumbnailImage);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(0, UnityEngine.Screen.height - (lobbyControlButtonSize * 2 + 5), UnityEngine.Screen.width, UnityEngine.Screen.height));
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(-80, 0, UnityEngine.Screen.width, UnityEngine.Screen.height));
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(50, 0, 200, lobbyControlButtonSize * 2), "< Back", controlButtonStyle))
        {
            audio.Play();
            currentGUIState = GUIState.Lobby;
        }
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "< Back", lobbyControlButtonSize, 300, lobbySkin.font, UnityEngine.TextAnchor.MiddleCenter, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(UnityEngine.Screen.width - 250, 0, UnityEngine.Screen.width, UnityEngine.Screen.height));
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(50, 0, 200, lobbyControlButtonSize * 2), "Start >", controlButtonStyle))
        {
            audio.Play();
            SetPlayerInfo();
            // An empty password leaves Network.incomingPassword as it is, and a non-empty one is
            // required from joining clients.
            if (gameRoomPassword.Length > 0)
            {
                UnityEngine.Network.incomingPassword = gameRoomPassword;
            }
            PlayerManager.instance.SetLastCreatedMapId(confirmedMapSelectionIndex);
            MapData selectedMapData = mapDataList[confirmedMapSelectionIndex];
            SoundManager.instance.SetSelectedMapMusicId(selectedMapData.musicId);
            // This needs a GameObject named "NetworkLevelLoad" that has a NetworkLevelLoad
            // component, or the cast or the call fails.
            ((NetworkLevelLoad)UnityEngine.GameObject.Find("NetworkLevelLoad").GetComponent(typeof(NetworkLevelLoad))).SetCurrentLoadLevel(selectedMapData.sceneName);
            // The connection limit does not count the host. For example, a map suggesting at most
            // 4 players allows 3 incoming connections.
            UnityEngine.Network.InitializeServer(selectedMapData.suggestedMaximumPlayers - 1, serverPort, ableToUseNAT);
            // The comment is written as "musicId,mapIndex". Joining clients read field 0 as the
            // music id and field 1 as the map preview index through GetCommentField, so the order
            // of the two fields must not change.
            UnityEngine.MasterServer.RegisterHost(gameTypeName, petName + " - " + selectedMapData.displayName, selectedMapData.musicId + "," + confirmedMapSelectionIndex);
        }
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "Start >", lobbyControlButtonSize, 300, lobbySkin.font, UnityEngine.TextAnchor.MiddleCenter, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.EndGroup();
    }
    
    /// <summary>
    /// Map picker. mapSelectionIndex is the highlighted row and is applied to
    /// confirmedMapSelectionIndex only by Confirm or by a double-click.
    /// </summary>
    public virtual void DrawMapSelectionGUI()
    {
        MapData selectedMapData = mapDataList[mapSelectionIndex];
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(25, 0, UnityEngine.Screen.width, UnityEngine.Screen.height));
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "Choose Your Playground", lobbyTitleSize, 750, lobbySkin.font, UnityEngine.TextAnchor.UpperLeft, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(0, 90, UnityEngine.Screen.width, UnityEngine.Screen.height));
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(20, 0, mapSelectionListBoxWidth, mapSelectionListBoxHeight), mapSelectionListBox);
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(380, 0, mapDisplayImageWidth, mapDisplayImageHeight), mapDisplayImageBox);
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(380, 3, mapDisplayImageWidth, mapDisplayImageHeight), selectedMapData.displayImage);
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(368, 245, UnityEngine.Screen.width, UnityEngine.Screen.height));
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, mapDescriptionBoxWidth, mapDescriptionBoxHeight), mapDescriptionBox);
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(30, 13, UnityEngine.Screen.width, UnityEngine.Screen.height));
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "Suggested Players:", mapDescriptionTextSize, 250, lobbySkin.font, UnityEngine.TextAnchor.UpperLeft, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(30, 43, UnityEngine.Screen.width, UnityEngine.Screen.height));
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, selectedMapData.suggestedMinimumPlayers + " - " + selectedMapData.suggestedMaximumPlayers + " players", mapDescriptionTextSize, 250, dynamicTextSkin.font, UnityEngine.TextAnchor.UpperLeft, lobbyDynamicTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(30, 78, UnityEngine.Screen.width, UnityEngine.Screen.height));
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "Suggested Game Modes:", mapDescriptionTextSize, 250, lobbySkin.font, UnityEngine.TextAnchor.UpperLeft, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
        // One line per game mode that the map allows, placed 30 px apart from y = 108. If neither
        // flag is set, no lines are drawn.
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
                UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(30, 108 + i * 30, UnityEngine.Screen.width, UnityEngine.Screen.height));
                GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, (string)suggestedGameModeList[i], mapDescriptionTextSize, 250, dynamicTextSkin.font, UnityEngine.TextAnchor.UpperLeft, lobbyDynamicTextColor, lobbyShadowColor, lobbyShadowOffset);
                UnityEngine.GUI.EndGroup();
            }
        }
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.EndGroup();
        // The content is one row of mapDisplayNameTextSpacing per map. For example, 9 maps * 42 =
        // 378 px, which fits the 380 px view without scrolling.
        scrollPosition = UnityEngine.GUI.BeginScrollView(new UnityEngine.Rect(30, 112, 340, 380), scrollPosition, new UnityEngine.Rect(0, 0, 300, mapDataList.Length * mapDisplayNameTextSpacing));
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(-10, mapSelectionIndex * mapDisplayNameTextSpacing, 360, mapDisplayNameTextSpacing), mapSelectionEffect);
        {
            int i = 0;
            for (; i < mapDataList.Length; i++)
            {
                UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(0, i * mapDisplayNameTextSpacing, UnityEngine.Screen.width, UnityEngine.Screen.height));
                if (UnityEngine.GUI.Button(new UnityEngine.Rect(-10, 0, 360, mapDisplayNameTextSpacing), string.Empty, mapSelectionStyle))
                {
                    mapSelectionIndex = i;
                    // Double-click confirms straight away and goes back to game creation. This
                    // uses the same 0.3 s window and the same click fields as the room list.
                    if (UnityEngine.Time.time - lastClickTime < 0.3f && lastClickIndex == mapSelectionIndex)
                    {
                        audio.Play();
                        confirmedMapSelectionIndex = mapSelectionIndex;
                        currentGUIState = GUIState.CreateGame;
                    }
                    lastClickIndex = mapSelectionIndex;
                    lastClickTime = UnityEngine.Time.time;
                }
                GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, mapDataList[i].displayName, mapDisplayNameTextSize, 310, dynamicTextSkin.font, UnityEngine.TextAnchor.UpperRight, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
                UnityEngine.GUI.EndGroup();
            }
        }
        UnityEngine.GUI.EndScrollView();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(0, UnityEngine.Screen.height - (lobbyControlButtonSize * 2 + 5), UnityEngine.Screen.width, UnityEngine.Screen.height));
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(-80, 0, UnityEngine.Screen.width, UnityEngine.Screen.height));
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(50, 0, 200, lobbyControlButtonSize * 2), "< Back", controlButtonStyle))
        {
            audio.Play();
            currentGUIState = GUIState.CreateGame;
        }
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "< Back", lobbyControlButtonSize, 300, lobbySkin.font, UnityEngine.TextAnchor.MiddleCenter, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(UnityEngine.Screen.width - 250, 0, UnityEngine.Screen.width, UnityEngine.Screen.height));
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(50, 0, 200, lobbyControlButtonSize * 2), "Confirm >", controlButtonStyle))
        {
            audio.Play();
            confirmedMapSelectionIndex = mapSelectionIndex;
            currentGUIState = GUIState.CreateGame;
        }
        GUISystemJS.ShowLabel(UnityEngine.Screen.width, UnityEngine.Screen.height, "Confirm >", lobbyControlButtonSize, 300, lobbySkin.font, UnityEngine.TextAnchor.MiddleCenter, lobbyTextColor, lobbyShadowColor, lobbyShadowOffset);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.EndGroup();
    }
    
    public virtual void OnServerInitialized()
    {
        UnityEngine.Debug.Log("Server initialized and ready");
    }
    
    public virtual void OnFailedToConnectToMasterServer(UnityEngine.NetworkConnectionError info)
    {
        // Failing to reach the master server shows the same message as failing to reach a game
        // host.
        SetLobbyErrorMessage("The selected game has already ended or closed.");
    }
    
    public virtual void OnFailedToConnect(UnityEngine.NetworkConnectionError info)
    {
        SetLobbyErrorMessage("The selected game has already ended or closed.");
    }
    
    public virtual void SetPlayerInfo()
    {
        PlayerManager.instance.SetName(petName);
    }
    
    /// <summary>
    /// Returns field fieldIndex of a comma-separated host comment. A null comment or an index
    /// outside the fields returns an empty string, so callers' int parsing fails and they skip the
    /// value.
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
    
    [Serializable]
    public enum GUIState
    {
        Lobby,
        ChoosePet,
        CreateGame,
        SelectMap,
    }
    
    [Serializable]
    public class PetData
    {
        public UnityEngine.Texture2D displayImage;
        public string displayName;
        public string description;
        public UnityEngine.GameObject prefabReference;
    }
    
    [Serializable]
    public class MapData
    {
        public UnityEngine.Texture2D thumbnailImage;
        public UnityEngine.Texture2D displayImage;
        public string displayName;
        public int suggestedMinimumPlayers;
        public int suggestedMaximumPlayers;
        public bool freeForAll;
        public bool teamMatch;
        public string sceneName;
        public int musicId;
    }
}
