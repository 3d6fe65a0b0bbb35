[System.Serializable]
public class NetworkPlayerSync : UnityEngine.MonoBehaviour {
}
