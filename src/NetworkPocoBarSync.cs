/// <summary>
/// Replicates the PocoBar's current poco value and its state. The writer serializes the float first
/// and then the state as an int, and the reader must deserialize them in that same order before
/// applying both to its local PocoBar.
/// </summary>
[System.Serializable]
public class NetworkPocoBarSync : UnityEngine.MonoBehaviour {
    public void OnSerializeNetworkView(UnityEngine.BitStream stream, UnityEngine.NetworkMessageInfo info) {
        float currentPoco = 0;
        int currentState = 0;
        if (stream.isWriting) {
            currentPoco = GetComponent<PocoBar>().GetCurrentPoco();
            currentState = (int)GetComponent<PocoBar>().GetCurrentState();
            stream.Serialize(ref currentPoco);
            stream.Serialize(ref currentState);
        } else {
            stream.Serialize(ref currentPoco);
            stream.Serialize(ref currentState);
            GetComponent<PocoBar>().SetCurrentPoco(currentPoco);
            GetComponent<PocoBar>().SetCurrentState((PocoBarState)currentState);
        }
    }
}
