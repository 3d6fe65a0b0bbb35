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

		public void Play() { Played(clip); }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { Played(clip); }
		public void Stop() { }

		void Played(AudioClip c)
		{
			if (c != null && enabled && gameObject.activeInHierarchy) Host.Log("sound " + c.name + " on " + gameObject.name);
		}
	}

	public class AudioListener : Behaviour
	{
		/// Master volume over all sounds.
		public static float volume = 1f;
	}
}
