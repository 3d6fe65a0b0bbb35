[System.Serializable]
public class NetworkElementSync : UnityEngine.MonoBehaviour {
    public void OnSerializeNetworkView(UnityEngine.BitStream stream, UnityEngine.NetworkMessageInfo info) {
        int currentElement = 0;
        if (stream.isWriting) {
            currentElement = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.Invoke(GetComponent(typeof(ElementMarker)), "GetCurrentElement", new object[0], typeof(UnityEngine.MonoBehaviour)));
            stream.Serialize(ref currentElement);
        } else {
            stream.Serialize(ref currentElement);
            UnityScript.Lang.UnityRuntimeServices.Invoke(GetComponent(typeof(ElementMarker)), "SwitchElement", new object[]{currentElement}, typeof(UnityEngine.MonoBehaviour));
        }
    }
}
