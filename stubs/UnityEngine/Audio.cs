// Stand-in for the Unity engine's audio (AudioClip, AudioSource, AudioListener): records what plays in the host's log; no sound.
using System;

namespace UnityEngine
{
	/// A blank placeholder clip: a name and a length in seconds, no data.
	public class AudioClip : Object
	{
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
		public float length { get; private set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		[NonSerialized] float playingUntil = float.NegativeInfinity;

		/// True until the clip's length has passed (a looping clip plays until stopped).
		public bool isPlaying => Time.time < playingUntil;

		public void Play()
		{
			if (Played(clip)) playingUntil = loop ? float.PositiveInfinity : Time.time + clip.length;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (Played(clip)) playingUntil = Math.Max(playingUntil, Time.time + clip.length);
		}

		public void Stop() { playingUntil = float.NegativeInfinity; }

		bool Played(AudioClip c)
		{
			if (c == null || !enabled || !gameObject.activeInHierarchy) return false;
			Host.Log("sound " + c.name + " on " + gameObject.name);
			return true;
		}
	}

	public class AudioListener : Behaviour
	{
		/// Master volume over all sounds.
		public static float volume = 1f;
	}
}
