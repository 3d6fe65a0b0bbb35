/// <summary>
/// Carries the Player's state between peers as an int, which receivers cast back to PlayerState and
/// set on their local Player component.
/// </summary>
[System.Serializable]
public class NetworkPlayerSync : UnityEngine.MonoBehaviour {
    public void OnSerializeNetworkView(UnityEngine.BitStream stream, UnityEngine.NetworkMessageInfo info) {
        int playerState = 0;
        if (stream.isWriting) {
            playerState = (int)GetComponent<Player>().GetCurrentPlayerState();
            stream.Serialize(ref playerState);
        } else {
            stream.Serialize(ref playerState);
            GetComponent<Player>().SetCurrentPlayerState((PlayerState)playerState);
        }
    }
}
