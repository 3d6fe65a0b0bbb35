/*
 * Remembers the previous menu's name, which starts empty. Main keeps this component alive across
 * scene loads.
 */
using UnityEngine;

[System.Serializable]
public class MenuHistory : MonoBehaviour
{
	public string previousMenu;

	public MenuHistory() => previousMenu = string.Empty;

	public virtual void Main() => Object.DontDestroyOnLoad(this);
}
