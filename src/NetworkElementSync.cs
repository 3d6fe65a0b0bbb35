/// <summary>
/// Sends the ElementMarker's current element as an int from the writing peer; each reading peer
/// casts it back and applies it through SwitchElement.
/// </summary>
[System.Serializable]
public class NetworkElementSync : UnityEngine.MonoBehaviour {
    public void OnSerializeNetworkView(UnityEngine.BitStream stream, UnityEngine.NetworkMessageInfo info) {
        int currentElement = 0;
        if (stream.isWriting) {
            currentElement = (int)GetComponent<ElementMarker>().GetCurrentElement();
            stream.Serialize(ref currentElement);
        } else {
            stream.Serialize(ref currentElement);
            GetComponent<ElementMarker>().SwitchElement((ElementTypes)currentElement);
        }
    }
}
