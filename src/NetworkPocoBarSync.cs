[System.Serializable]
public class NetworkPocoBarSync : UnityEngine.MonoBehaviour {
    public void OnSerializeNetworkView(UnityEngine.BitStream stream, UnityEngine.NetworkMessageInfo info) {
        float currentPoco = 0;
        int currentState = 0;
        if (stream.isWriting) {
            currentPoco = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.Invoke(GetComponent(typeof(PocoBar)), "GetCurrentPoco", new object[0], typeof(UnityEngine.MonoBehaviour)));
            currentState = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.Invoke(GetComponent(typeof(PocoBar)), "GetCurrentState", new object[0], typeof(UnityEngine.MonoBehaviour)));
            stream.Serialize(ref currentPoco);
            stream.Serialize(ref currentState);
        } else {
            stream.Serialize(ref currentPoco);
            stream.Serialize(ref currentState);
            UnityScript.Lang.UnityRuntimeServices.Invoke(GetComponent(typeof(PocoBar)), "SetCurrentPoco", new object[]{currentPoco}, typeof(UnityEngine.MonoBehaviour));
            UnityScript.Lang.UnityRuntimeServices.Invoke(GetComponent(typeof(PocoBar)), "SetCurrentState", new object[]{currentState}, typeof(UnityEngine.MonoBehaviour));
        }
    }
}
