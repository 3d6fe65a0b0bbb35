[System.Serializable]
public class NetworkInit : UnityEngine.MonoBehaviour {
    public void OnNetworkInstantiate(UnityEngine.NetworkMessageInfo msg) {
        if (networkView.isMine) {
            Boo.Lang.Runtime.RuntimeServices.SetProperty(GetComponent("NetworkInterpolatedTransform"), "enabled", false);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(gameObject.GetComponentInChildren(typeof(NetworkWalletSync)), "enabled", false);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(gameObject.GetComponentInChildren(typeof(NetworkDashSync)), "enabled", false);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(gameObject.GetComponentInChildren(typeof(NetworkPocoBarSync)), "enabled", false);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(gameObject.GetComponentInChildren(typeof(NetworkPlayerSync)), "enabled", false);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(gameObject.GetComponentInChildren(typeof(NetworkBuffSync)), "enabled", false);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(gameObject.GetComponentInChildren(typeof(NetworkElementSync)), "enabled", false);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(gameObject.GetComponentInChildren(typeof(NetworkMovementControllerSync)), "enabled", false);
        } else {
            Boo.Lang.Runtime.RuntimeServices.SetProperty(GetComponent("NetworkInterpolatedTransform"), "enabled", true);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(gameObject.GetComponentInChildren(typeof(NetworkWalletSync)), "enabled", true);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(gameObject.GetComponentInChildren(typeof(NetworkDashSync)), "enabled", true);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(gameObject.GetComponentInChildren(typeof(NetworkPocoBarSync)), "enabled", true);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(gameObject.GetComponentInChildren(typeof(NetworkPlayerSync)), "enabled", true);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(gameObject.GetComponentInChildren(typeof(NetworkBuffSync)), "enabled", true);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(gameObject.GetComponentInChildren(typeof(NetworkElementSync)), "enabled", true);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(gameObject.GetComponentInChildren(typeof(NetworkMovementControllerSync)), "enabled", true);
        }
    }
}
