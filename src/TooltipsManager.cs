/*
 * Draws an 800 by 600 tooltip image while the Tooltips button is held. A static instance is set in
 * Awake and cleared on quit.
 */
using UnityEngine;

[System.Serializable]
public class TooltipsManager : MonoBehaviour
{
	public static TooltipsManager instance;

	public Texture2D tooltipsImage;

	public TooltipsManager()
	{
	}

	public virtual void Awake() => instance = Object.FindObjectOfType(typeof(TooltipsManager)) as TooltipsManager;

	public virtual void OnApplicationQuit() => instance = null;

	public virtual void OnGUI()
	{
		if (Input.GetButton("Tooltips"))
		{
			GUI.depth = 1;

			GUI.DrawTexture(new Rect(0, 0, 800, 600), tooltipsImage);

			GUI.depth = 0;
		}
	}

	public new virtual void Main()
	{
		// Reports when Awake found no instance.
		if (instance == null) Debug.Log("Could not locate a TooltipsManager object. You have to have exactly one TooltipsManager in the scene.");
	}
}
