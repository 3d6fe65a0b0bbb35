/// <summary>
/// When a networked player object is instantiated, decides which side runs its sync components. The
/// owning peer disables the interpolated transform and the seven sync components, and every other
/// peer enables them. The owner keeps its locally driven state, while remote copies apply the
/// values their sync scripts receive.
/// </summary>
[System.Serializable]
public class NetworkInit : UnityEngine.MonoBehaviour {
    public void OnNetworkInstantiate(UnityEngine.NetworkMessageInfo msg) {
        if (networkView.isMine) {
            ((UnityEngine.Behaviour)GetComponent("NetworkInterpolatedTransform")).enabled = false;
            gameObject.GetComponentInChildren<NetworkWalletSync>().enabled = false;
            gameObject.GetComponentInChildren<NetworkDashSync>().enabled = false;
            gameObject.GetComponentInChildren<NetworkPocoBarSync>().enabled = false;
            gameObject.GetComponentInChildren<NetworkPlayerSync>().enabled = false;
            gameObject.GetComponentInChildren<NetworkBuffSync>().enabled = false;
            gameObject.GetComponentInChildren<NetworkElementSync>().enabled = false;
            gameObject.GetComponentInChildren<NetworkMovementControllerSync>().enabled = false;
        } else {
            ((UnityEngine.Behaviour)GetComponent("NetworkInterpolatedTransform")).enabled = true;
            gameObject.GetComponentInChildren<NetworkWalletSync>().enabled = true;
            gameObject.GetComponentInChildren<NetworkDashSync>().enabled = true;
            gameObject.GetComponentInChildren<NetworkPocoBarSync>().enabled = true;
            gameObject.GetComponentInChildren<NetworkPlayerSync>().enabled = true;
            gameObject.GetComponentInChildren<NetworkBuffSync>().enabled = true;
            gameObject.GetComponentInChildren<NetworkElementSync>().enabled = true;
            gameObject.GetComponentInChildren<NetworkMovementControllerSync>().enabled = true;
        }
    }
}
