using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs fades as coroutines. Fade.use is the one instance: a Fade placed in a scene claims it in
/// Awake, otherwise the first use creates a "Fade" object kept across scene loads, so a fade
/// outlives a level change.
/// </summary>
[Serializable]
public class Fade : MonoBehaviour
{
	private static Fade instance;
	
	public static Fade use
	{
		get
		{
			// A destroyed instance compares equal to null, so a new one is made then too.
			if (instance == null)
			{
				GameObject fadeObject = new GameObject("Fade");
				DontDestroyOnLoad(fadeObject);
				instance = fadeObject.AddComponent<Fade>();
			}
			return instance;
		}
	}
	
	public virtual void Awake()
	{
		instance = this;
	}
	
	/// <summary>
	/// Eases the texture's colour alpha from start to end over the seconds, one step a frame; the
	/// first frame shows start and the last shows end. Stops early if the texture is destroyed.
	/// </summary>
	public virtual IEnumerator Alpha(GUITexture texture, float start, float end, float seconds, EaseType easeType)
	{
		for (float t = 0; ; t += Time.deltaTime/seconds)
		{
			if (texture == null)
				yield break;
			Color color = texture.color;
			texture.color = new Color(color.r, color.g, color.b, Mathf.Lerp(start, end, Ease(Mathf.Min(t, 1), easeType)));
			if (t >= 1)
				yield break;
			yield return null;
		}
	}
	
	// Maps the time fraction t (0..1) to the fraction of the change done: quadratic easing.
	public static float Ease(float t, EaseType easeType)
	{
		switch (easeType)
		{
			case EaseType.easeIn: return t*t;
			case EaseType.easeOut: return t*(2 - t);
			case EaseType.easeInOut: return t < 0.5f ? 2*t*t : 1 - 2*(1 - t)*(1 - t);
			default: return t;
		}
	}
}
