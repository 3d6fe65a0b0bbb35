/// <summary>
/// Sends the Wallet's current orb count from the writing peer and sets the received count on the
/// Wallet of each reading peer.
/// </summary>
[System.Serializable]
public class NetworkWalletSync : UnityEngine.MonoBehaviour {
    public void OnSerializeNetworkView(UnityEngine.BitStream stream, UnityEngine.NetworkMessageInfo info) {
        int currentOrb = 0;
        if (stream.isWriting) {
            currentOrb = GetComponent<Wallet>().GetCurrentOrb();
            stream.Serialize(ref currentOrb);
        } else {
            stream.Serialize(ref currentOrb);
            GetComponent<Wallet>().SetCurrentOrb(currentOrb);
        }
    }
}
