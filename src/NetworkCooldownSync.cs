[System.Serializable]
public class NetworkCooldownSync : UnityEngine.MonoBehaviour {
    public void OnSerializeNetworkView(UnityEngine.BitStream stream, UnityEngine.NetworkMessageInfo info) {
        int currentState = 0;
        float currentTime = 0;
        float cooldownTime = 0;
        int activeReloadCount = 0;
        int activeReloadCountInARow = 0;
        if (stream.isWriting) {
            currentState = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.Invoke(GetComponent(typeof(CooldownManager)), "GetCurrentState", new object[0], typeof(UnityEngine.MonoBehaviour)));
            currentTime = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.Invoke(GetComponent(typeof(CooldownManager)), "GetSynchronizedTime", new object[0], typeof(UnityEngine.MonoBehaviour)));
            cooldownTime = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.Invoke(GetComponent(typeof(CooldownManager)), "GetCooldownTime", new object[0], typeof(UnityEngine.MonoBehaviour)));
            activeReloadCount = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.Invoke(GetComponent(typeof(CooldownManager)), "GetActiveReloadCount", new object[0], typeof(UnityEngine.MonoBehaviour)));
            activeReloadCountInARow = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.Invoke(GetComponent(typeof(CooldownManager)), "GetActiveReloadCountInARow", new object[0], typeof(UnityEngine.MonoBehaviour)));
            stream.Serialize(ref currentState);
            stream.Serialize(ref currentTime);
            stream.Serialize(ref cooldownTime);
            stream.Serialize(ref activeReloadCount);
            stream.Serialize(ref activeReloadCountInARow);
        } else {
            stream.Serialize(ref currentState);
            stream.Serialize(ref currentTime);
            stream.Serialize(ref cooldownTime);
            stream.Serialize(ref activeReloadCount);
            stream.Serialize(ref activeReloadCountInARow);
            UnityScript.Lang.UnityRuntimeServices.Invoke(GetComponent(typeof(CooldownManager)), "SetCurrentState", new object[]{currentState}, typeof(UnityEngine.MonoBehaviour));
            UnityScript.Lang.UnityRuntimeServices.Invoke(GetComponent(typeof(CooldownManager)), "SetCurrentTime", new object[]{currentTime}, typeof(UnityEngine.MonoBehaviour));
            UnityScript.Lang.UnityRuntimeServices.Invoke(GetComponent(typeof(CooldownManager)), "SetCooldownTime", new object[]{cooldownTime}, typeof(UnityEngine.MonoBehaviour));
            UnityScript.Lang.UnityRuntimeServices.Invoke(GetComponent(typeof(CooldownManager)), "SetActiveReloadCount", new object[]{activeReloadCount}, typeof(UnityEngine.MonoBehaviour));
            UnityScript.Lang.UnityRuntimeServices.Invoke(GetComponent(typeof(CooldownManager)), "SetActiveReloadCountInARow", new object[]{activeReloadCountInARow}, typeof(UnityEngine.MonoBehaviour));
        }
    }
}
