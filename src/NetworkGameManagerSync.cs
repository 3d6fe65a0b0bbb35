/// <summary>
/// Disables itself on the server, so that only clients keep it enabled.
/// </summary>
[System.Serializable]
public class NetworkGameManagerSync : UnityEngine.MonoBehaviour {
    public void Start() {
        enabled = !UnityEngine.Network.isServer;
    }
}
