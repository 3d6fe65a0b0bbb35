/*
 * Draws a software mouse cursor. Start hides the system cursor. Each OnGUI pass, while showCursor
 * is set, places a small window at the pointer, and WindowLoop fills it with the pressed or normal
 * style depending on the left button.
 */
using UnityEngine;
using System;
[Serializable]
public class CustomMouseCursor : MonoBehaviour {

	public GUIStyle CursorNormal;
	public GUIStyle CursorPressed;
	public GUIStyle GroundStyle;
	public int CursorScale=25;
	private bool showCursor=true;
	
	public virtual void ShowCursor(bool show)
	{
		showCursor=show;
	}
	
	public virtual void Start()
	{
		Screen.showCursor=false;
	}
	
	public virtual void OnGUI()
	{
		if(showCursor)
		{
			// The window is CursorScale pixels square, with its corner one pixel right of and
			// below the pointer; fixed ID 500 is what BringWindowToFront uses to raise it above
			// other windows.
			GUI.Window(500,new Rect((Event.current.mousePosition.x+1),(Event.current.mousePosition.y+1),CursorScale,CursorScale),WindowLoop,"",GroundStyle);
			GUI.BringWindowToFront(500);
		}
	}
	
	public virtual void WindowLoop(int ID)
	{
		if(Input.GetMouseButton(0))
		{
			GUI.Label(new Rect(0,0,CursorScale,CursorScale),"",CursorPressed);
		}
		else
		{
			GUI.Label(new Rect(0,0,CursorScale,CursorScale),"",CursorNormal);
		}
	}
}
