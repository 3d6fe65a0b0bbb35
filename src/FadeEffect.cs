using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(GUITexture))]
public class FadeEffect : MonoBehaviour {

	public float fadeInTime = 2f;			// the time in seconds that the texture takes to fade in
	public float fadeOutTime = 2f;			// the time in seconds that it takes to fade out
	public float waitInterval = 1.5f;		// after the texture has faded in it waits this number of seconds before it fades out.
	public bool useSpaceBarToFadeOut;	    // if true it waits five more seconds before the texture fades out.
	public bool startFading;

	public IEnumerator Start () {
		yield return  Fade.use.StartCoroutine_Auto (Fade.use.Alpha(guiTexture, 0, 1f, fadeInTime, EaseType.easeInOut));
		yield return new WaitForSeconds (waitInterval);
		
		if(useSpaceBarToFadeOut)
			yield return new WaitForSeconds(5);
		// startFading is set when Jump is pressed, so this stops Start from launching a second
		// fade-out.
		if(!startFading)
			StartCoroutine_Auto (FadeOutTexture ());
	}
	
	public void Update () {
		if(Input.GetButtonDown("Jump"))
		{
			StartCoroutine("FadeOutTexture");
			startFading = true;
			// Disabling stops Update, so more presses start no further fades; the running
			// coroutine is not stopped by this.
			enabled = false;
		}
	}
	
	public IEnumerator FadeOutTexture()
	{
		yield return  Fade.use.StartCoroutine_Auto (Fade.use.Alpha(guiTexture, 1f, 0, fadeOutTime, EaseType.easeIn));	
		// The object is destroyed once the fade-out finishes.
		MonoBehaviour.Destroy (gameObject);
	}
	
}
