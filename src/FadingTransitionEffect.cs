/*
 * Drives a GUITexture's alpha frame by frame: the start methods only set a speed and a direction,
 * and Update applies them until alpha is back at zero. StartTransition fades up and then back
 * down, while StartFadingOut drops the texture from opaque to clear.
 */
using UnityEngine;

[System.Serializable]
public class FadingTransitionEffect : MonoBehaviour {
	
	/// <summary>
	/// Set only when Main runs, by searching the scene for the component; OnApplicationQuit clears
	/// it.
	/// </summary>
	public static FadingTransitionEffect instance;
	
	private GUITexture transitionTexture;
	private bool isTransitioning;
	/// <summary>
	/// 1 raises alpha, -1 lowers it and 0 leaves it still, since Update multiplies each frame's
	/// step by this value.
	/// </summary>
	private int transitionDirection;
	private float fadeSpeed;

	public void OnApplicationQuit() 
	{
		instance = null;
	}

	public void Awake () {
		transitionTexture = guiTexture;
		isTransitioning = false;
		transitionDirection = 0;
		fadeSpeed = 0;
	}
	
	public void Update () {
		if(isTransitioning == true){
			if(transitionDirection == 1){
				// Bounds are checked before the step is added, so alpha can pass 1 by one frame's
				// step before this clamps it; the direction then flips, and the same frame's step
				// already starts lowering it.
				if(transitionTexture.color.a >= 1){
					transitionTexture.color = new Color(transitionTexture.color.r, transitionTexture.color.g, transitionTexture.color.b, 1);
					transitionDirection = -1;
				}
			}
			else if(transitionDirection == -1){
				if(transitionTexture.color.a <= 0){
					transitionTexture.color = new Color(transitionTexture.color.r, transitionTexture.color.g, transitionTexture.color.b, 0);
					transitionDirection = 0;
					isTransitioning = false;
				}
			}
			
			transitionTexture.color = new Color (transitionTexture.color.r, transitionTexture.color.g, transitionTexture.color.b, transitionTexture.color.a + fadeSpeed * transitionDirection * Time.deltaTime);
		}
	}
	
	public void StartTransition (float transitionDuration) {
		// Each leg takes half the duration: with 2 seconds, fadeSpeed is 1 alpha per second, so
		// the texture rises from 0 to 1 in one second and falls back in the next.
		float fadeDuration = transitionDuration * 0.5f;
		fadeSpeed = 1/fadeDuration;
		transitionDirection = 1;
		isTransitioning = true;
	}

	public void StartFadingOut (float transitionDuration) {
		fadeSpeed = 1/transitionDuration;
		transitionTexture.color = new Color (transitionTexture.color.r, transitionTexture.color.g, transitionTexture.color.b, 1);
		transitionDirection = -1;
		isTransitioning = true;
	}
	
	public void Main()
	{
		instance = (FadingTransitionEffect) FindObjectOfType(typeof(FadingTransitionEffect));
		if(instance==null) {
			Debug.Log("Could not locate a FadingTransitionEffect object. \n " +
			          "You have to have exactly one FadingTransitionEffect in the scene.");
		}
	}
}
