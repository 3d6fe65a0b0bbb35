/// <summary>
/// Persists across scenes and drives networked level changes. After an optional fade splash it
/// opens the Menu scene. When a server starts, it clears old RPCs and sends a buffered LoadLevel
/// call, so that both current and later-joining peers load the same scene. LoadLevel pauses network
/// traffic, sets a new level prefix and loads the scene, then resumes traffic and notifies every
/// GameObject.
/// </summary>
[System.Serializable]
[UnityEngine.RequireComponent(typeof(UnityEngine.NetworkView))]
public class NetworkLevelLoad : UnityEngine.MonoBehaviour {
    public string[] supportedNetworkLevels;
    public string disconnectedLevel;
    public string currentLoadLevel;
    public bool enableSplashScreen;
    private int lastLevelPrefix;
    public NetworkLevelLoad() {
        supportedNetworkLevels = new string[]{"mylevel"};
        disconnectedLevel = "Lobby";
        // Defaults to the first supported level; SetCurrentLoadLevel(int) indexes the same array
        // and throws for an index outside it.
        currentLoadLevel = supportedNetworkLevels[0];
        enableSplashScreen = true;
    }
    public System.Collections.IEnumerator Start() {
        if (enableSplashScreen) {
            FadingTransitionEffect.instance.StartFadingOut(2f);
            yield return new UnityEngine.WaitForSeconds(4f);
            FadingTransitionEffect.instance.StartTransition(4f);
            yield return new UnityEngine.WaitForSeconds(2f);
        }
        UnityEngine.Application.LoadLevel("Menu");
    }
    public void SetCurrentLoadLevel(int levelCount) => currentLoadLevel = supportedNetworkLevels[levelCount];
    public void SetCurrentLoadLevel(string sceneName) => currentLoadLevel = sceneName;
    public void Awake() {
        DontDestroyOnLoad(this);
        // Group 30 keeps this view's RPCs separate, so they can be cleared apart from group 0.
        networkView.group = 30;
    }
    public void OnServerInitialized() {
        UnityEngine.Network.RemoveRPCsInGroup(0);
        UnityEngine.Network.RemoveRPCsInGroup(30);
        // Each server start raises the prefix, for example from 0 to 1, so that network messages
        // carrying an earlier level's prefix no longer apply.
        networkView.RPC("LoadLevel", UnityEngine.RPCMode.AllBuffered, new object[]{currentLoadLevel, checked(lastLevelPrefix + 1)});
    }
    [UnityEngine.RPC]
    public System.Collections.IEnumerator LoadLevel(string level, int levelPrefix) {
        UnityEngine.Debug.Log("Loading level " + level + " with prefix " + levelPrefix);
        lastLevelPrefix = levelPrefix;
        UnityEngine.Network.SetSendingEnabled(0, false);
        UnityEngine.Network.isMessageQueueRunning = false;
        UnityEngine.Network.SetLevelPrefix(levelPrefix);
        UnityEngine.Application.LoadLevel(level);
        // Waiting two frames lets the new scene finish loading before the paused message queue and
        // sending resume.
        yield return null;
        yield return null;
        UnityEngine.Network.isMessageQueueRunning = true;
        UnityEngine.Network.SetSendingEnabled(0, true);
        foreach (UnityEngine.GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.GameObject))) {
            go.SendMessage("OnNetworkLoadedLevel", UnityEngine.SendMessageOptions.DontRequireReceiver);
        }
    }
}
