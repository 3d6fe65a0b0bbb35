/// <summary>
/// Keeps the MovementController's movement state in step across peers: the writer sends it as an
/// int on each serialization, and receivers cast it back to MovementState and apply it.
/// </summary>
[System.Serializable]
public class NetworkMovementControllerSync : UnityEngine.MonoBehaviour {
    public void OnSerializeNetworkView(UnityEngine.BitStream stream, UnityEngine.NetworkMessageInfo info) {
        int movementState = 0;
        if (stream.isWriting) {
            movementState = (int)GetComponent<MovementController>().GetCurrentMovementState();
            stream.Serialize(ref movementState);
        } else {
            stream.Serialize(ref movementState);
            GetComponent<MovementController>().SetCurrentMovementState((MovementState)movementState);
        }
    }
}
