using UnityEngine;

[System.Serializable]
public class MenuHistory : MonoBehaviour
{
	public System.String previousMenu;

	public MenuHistory() => previousMenu = string.Empty;

	/// <summary>
	/// Keeps this component's object alive across scene loads.
	/// </summary>
	public virtual void Main() => UnityEngine.Object.DontDestroyOnLoad(this);
}
