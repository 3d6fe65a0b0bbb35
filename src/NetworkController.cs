/// <summary>
/// An empty MonoBehaviour with no members; it only serves as an attachable component.
/// </summary>
[System.Serializable]
public class NetworkController : UnityEngine.MonoBehaviour {
}
