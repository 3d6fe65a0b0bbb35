/*
 * Holds only a displayDuration setting and has no behaviour of its own.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour {
	
	public float displayDuration;
	
	public SplashScreen()
	{}
}
