[System.Serializable]
public class NetworkWalletSync : UnityEngine.MonoBehaviour {
    public void OnSerializeNetworkView(UnityEngine.BitStream stream, UnityEngine.NetworkMessageInfo info) {
        int currentOrb = 0;
        if (stream.isWriting) {
            currentOrb = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.Invoke(GetComponent(typeof(Wallet)), "GetCurrentOrb", new object[0], typeof(UnityEngine.MonoBehaviour)));
            stream.Serialize(ref currentOrb);
        } else {
            stream.Serialize(ref currentOrb);
            UnityScript.Lang.UnityRuntimeServices.Invoke(GetComponent(typeof(Wallet)), "SetCurrentOrb", new object[]{currentOrb}, typeof(UnityEngine.MonoBehaviour));
        }
    }
}
