// Stand-in for the Unity engine's audio (AudioClip, AudioSource, AudioListener): records what plays in the host's log; no sound.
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
		public bool loop;
		[System.NonSerialized] float playingUntil;
		[System.NonSerialized] string playing;

		public void Play() { Played(clip, loop); }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { Played(clip, false); }

		/// Stopping a clip that still plays is recorded too.
		public void Stop()
		{
			if (Time.time < playingUntil) Host.Log("sound stopped " + playing + " on " + gameObject.name);
			playingUntil = 0;
		}

		void Played(AudioClip c, bool looping)
		{
			if (c == null || !enabled || !gameObject.activeInHierarchy) return;
			Host.Log("sound " + c.name + " on " + gameObject.name);
			playing = c.name;
			playingUntil = looping ? float.PositiveInfinity : Time.time + c.length;
		}
	}

	public class AudioListener : Behaviour
	{
		/// Master volume over all sounds.
		public static float volume = 1f;
	}
}
