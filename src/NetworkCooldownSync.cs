/// <summary>
/// Mirrors the CooldownManager on the same GameObject over a NetworkView. The writing side reads
/// five values and serializes them, and the reading side deserializes them in the same order and
/// applies each one through its setter.
/// </summary>
[System.Serializable]
public class NetworkCooldownSync : UnityEngine.MonoBehaviour {
    public void OnSerializeNetworkView(UnityEngine.BitStream stream, UnityEngine.NetworkMessageInfo info) {
        // The locals start at zero because BitStream.Serialize takes them by ref, both for writing
        // and for reading.
        int currentState = 0;
        float currentTime = 0;
        float cooldownTime = 0;
        int activeReloadCount = 0;
        int activeReloadCountInARow = 0;
        if (stream.isWriting) {
            currentState = (int)GetComponent<CooldownManager>().GetCurrentState();
            currentTime = GetComponent<CooldownManager>().GetSynchronizedTime();
            cooldownTime = GetComponent<CooldownManager>().GetCooldownTime();
            activeReloadCount = GetComponent<CooldownManager>().GetActiveReloadCount();
            activeReloadCountInARow = GetComponent<CooldownManager>().GetActiveReloadCountInARow();
            // This field order must match the read branch exactly, because the stream carries only
            // values and no field names.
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
            // The state enum travels as an int and is cast back here; the value the sender read
            // from GetSynchronizedTime is applied through SetCurrentTime.
            GetComponent<CooldownManager>().SetCurrentState((CooldownManagerState)currentState);
            GetComponent<CooldownManager>().SetCurrentTime(currentTime);
            GetComponent<CooldownManager>().SetCooldownTime(cooldownTime);
            GetComponent<CooldownManager>().SetActiveReloadCount(activeReloadCount);
            GetComponent<CooldownManager>().SetActiveReloadCountInARow(activeReloadCountInARow);
        }
    }
}
