/// <summary>
/// Draws a button that leaves the network session, removes this host from the master server list
/// and loads the Lobby scene.
/// </summary>
[System.Serializable]
public class Disconnect : UnityEngine.MonoBehaviour {
    public void OnGUI() {
        if (UnityEngine.GUILayout.Button("Disconnet", new UnityEngine.GUILayoutOption[0])) {
            UnityEngine.Network.Disconnect();
            UnityEngine.MasterServer.UnregisterHost();
            UnityEngine.Application.LoadLevel("Lobby");
        }
    }
}
