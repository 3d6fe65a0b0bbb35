/*
 * Plays background music through two audio sources so that tracks can cross-fade. Update counts
 * timeToNextSong down each frame. At zero it stops tracking after a final song, starts a queued
 * song, or calls Fadeover to move the next track onto the idle source. Interrupt swaps sources to
 * play a one-off clip such as the victory, defeat or sudden death track. The fade coroutines share
 * the isFading and fadingInterrupted flags, which InterruptFadingProcess uses to stop a running
 * fade before new volumes are set.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SoundManager : MonoBehaviour
{
	
	// Only one instance of it.
	public static SoundManager instance;
	
	// ---------- All sound tracks -----------------
	/// <summary>
	/// Array of audio track to be played in the order they are listed in
	/// </summary>

	public AudioClip[] soundTracks;
	
	/// <summary>
	/// Audio track played on victory.
	/// </summary>

	public AudioClip victorySoundTrack;

	public AudioClip defeatSoundTrack;
	
	public AudioClip suddenDeathSoundTrack;

	public float fadeLength;
	
	public float maxVolume;
	
	public float soundVolumeRate;

	/// <summary>
	/// First and second audio source to fade between in a cross-fading manner.
	/// </summary>

	public GameObject source1;

	public GameObject source2;
	
	/// <summary>
	/// 1 means source1 carries the audible track, 2 means source2; Fadeover and Interrupt flip it
	/// each time they switch.
	/// </summary>
	private int currentSourceActive;
	
	private int currentTrack;
	
	/// <summary>
	/// Set while an interruption clip plays, so the next Fadeover replays currentTrack from the
	/// start instead of advancing.
	/// </summary>
	private bool interrupted;
	
	private bool isFading;
	
	private bool fadingInterrupted;

	private bool isSongRepeated;
	
	private bool isSongPlaying;
	
	/// <summary>
	/// Seconds left before Update acts. For a 120 s track and fadeLength 2 it starts at 118, so the
	/// cross-fade begins two seconds before the track ends.
	/// </summary>
	private float timeToNextSong;
	
	private int nextSongIndex;
	
	private bool nextSongRepeated;
	
	private bool isLastSong;
	
	/// <summary>
	/// Set on disconnect so an Interrupt still in its wait does not start its clip;
	/// isStoppingNextSong likewise makes Update drop the next queued song once.
	/// </summary>
	private bool isStoppingInterruption;
	
	private bool isStoppingNextSong;
	
	private int selectedMapMusicId;

	public SoundManager()
	{
		fadeLength = 2f;
		maxVolume = 1f;
		soundVolumeRate = 0.5f;
	}
	
	public virtual void OnApplicationQuit()
	{
		instance = null;
	}

	public virtual void Awake()
	{
		currentSourceActive = 1;
		currentTrack = 0;
		interrupted = false;
		isFading = false;
		fadingInterrupted = false;
		isSongRepeated = false;
		isSongPlaying = false;
		timeToNextSong = 0;
		nextSongIndex = -1;
		nextSongRepeated = false;
		isLastSong = false;
		isStoppingInterruption = false;
		isStoppingNextSong = false;
		
		instance = (SoundManager)FindObjectOfType(typeof(SoundManager));
	}

	public virtual void SetupNotificationCenter()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "OnSuddenDeath");
		NotificationCenter.DefaultCenter().AddObserver(this, "OnGameReset");
	}

	/// <summary>
	/// Does nothing until a song has started. The countdown uses frame time, so the chosen branch
	/// runs on the first frame after timeToNextSong reaches zero or less.
	/// </summary>
	public virtual void Update()
	{
		if (isSongPlaying)
		{
			if ( timeToNextSong > 0 )
				timeToNextSong -= Time.deltaTime;
			else
			if (isLastSong)
			{
				isLastSong = false;
				isSongPlaying = false;
			}
			else
			if (nextSongIndex == -1)
				Fadeover();
			else
			{
				// A queued song follows an interruption, so the flag is cleared here rather than
				// in Fadeover; the queue is emptied whether the song plays or is dropped.
				if (interrupted)
						interrupted = false;
				if (isStoppingNextSong)
						isStoppingNextSong = false;
				else
						PlaySong(nextSongIndex, nextSongRepeated);
				nextSongIndex = -1;
				nextSongRepeated = false;
			}
		}
	}
	
	/// <summary>
	/// Plays the specified song with songIndex.
	/// </summary>
	/// <param name='songIndex'>
	/// Song index.
	/// </param>
	/// <param name='repeatSong'>
	/// Repeat song.
	/// </param>
	public virtual void PlaySong(int songIndex, bool repeatSong)
	{
		// Stops any running fade first so it cannot overwrite the volumes set below. songIndex
		// must lie within soundTracks or the lookup throws.
		InterruptFadingProcess();
		currentTrack = songIndex;
		isSongRepeated = repeatSong;
		
		if (soundTracks.Length == 0)
			return;
		
		source1.audio.volume = maxVolume*soundVolumeRate;
		source2.audio.volume = 0;
		currentSourceActive = 1;
	   
		AudioClip clip = soundTracks[songIndex];
	   
		source1.audio.PlayOneShot(clip);
		timeToNextSong = clip.length - fadeLength;
		isSongPlaying = true;
	}
	
	/// <summary>
	/// Plays the main menu song.
	/// </summary>
	public virtual void PlayMainMenuSong()
	{
		PlaySong(0 /* main_menu index */, true);
	}
	
	/// <summary>
	/// Plays the victory song.
	/// </summary>
	public virtual void PlayVictorySong()
	{
		StartCoroutine(Interrupt(victorySoundTrack, false));
		// Set right away, while Interrupt is still waiting, so that when the clip's countdown ends
		// Update stops instead of cross-fading to a track.
		isLastSong = true;
	}
	
	/// <summary>
	/// Plays the defeat song.
	/// </summary>
	public virtual void PlayDefeatSong()
	{
		StartCoroutine(Interrupt(defeatSoundTrack, false));
		isLastSong = true;
	}
	
	/// <summary>
	/// Plays the in game song.
	/// </summary>
	public virtual void PlayInGameSong()
	{
		PlaySong(selectedMapMusicId /* selected map index */, true);
	}
	
	/// <summary>
	/// Plays the sudden death song.
	/// </summary>
	public virtual void PlaySuddenDeathSong()
	{
		StartCoroutine(Interrupt(suddenDeathSoundTrack, false));
		// Queues soundTracks index 4, repeating, to follow the sudden death clip once its
		// countdown ends.
		nextSongIndex = 4;
		nextSongRepeated = true;
	}
	
	/// <summary>
	/// Stops the current audio track.
	/// </summary>
	public virtual void StopCurrentSong()
	{
		// isSongPlaying and the countdown are left as they are, so Update still acts when
		// timeToNextSong runs out.
		interrupted = false;
		source1.audio.Stop();
		source2.audio.Stop();
	}
	
   public virtual float GetTimeToNextSong()
   {
   		return timeToNextSong;
   }
   
   	public virtual void SetSelectedMapMusicId(int musicId)
	{
		selectedMapMusicId = musicId;
	}
	
	public virtual int GetSelectedMapMusicId()
	{
		return selectedMapMusicId;
	}
	
	public virtual void  Fadeover()
	{
		if (interrupted)
			interrupted = false;
		else
			if (!isSongRepeated)
			{
				// Example: with three tracks and currentTrack 2, the index becomes 3 and wraps to
				// 0. A repeating song keeps its index.
				currentTrack++;
				if (currentTrack >= soundTracks.Length)
					currentTrack = 0;
			}
		
		GameObject currentSource = null;
		GameObject nextSource = null;
		
		if (currentSourceActive == 1)
		{
			currentSource = source1;
			nextSource = source2;
			currentSourceActive = 2;
		}
		else
		{
			currentSource = source2;
			nextSource = source1;
			currentSourceActive = 1;
		}
		
		currentSource.audio.Stop();
		nextSource.audio.PlayOneShot(soundTracks[currentTrack]);
		StartCoroutine(FadeUpDown(nextSource.audio, currentSource.audio,
				fadeLength));
		timeToNextSong = soundTracks[currentTrack].length-fadeLength;
	}

	/// <summary>
	/// Interrupts the current track with the specified audio clip.
	/// </summary>
	/// <param name='withAudioClip'>
	/// With audio clip.
	/// </param>
	/// <param name='fadeIn'>
	/// Boolean value indicating whether the interruption should fade-in.
	/// </param>
	public virtual IEnumerator Interrupt(AudioClip withAudioClip,
	    bool fadeIn)
	{
		// Set first so that the switch after this clip replays the interrupted track.
		interrupted = true;
		InterruptFadingProcess();
		// Two fixed steps let a fade stopped above reach its next step, see fadingInterrupted and
		// clear it. A fade started before then would see the flag and quit at once.
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		
		if (!isStoppingInterruption)
		{
			GameObject currentSource = null;
			GameObject nextSource = null;
	   
			if (currentSourceActive == 1)
			{
				currentSource = source1;
				nextSource = source2;
				currentSourceActive = 2;
			}
			else
			{
				currentSource = source2;
				nextSource = source1;
				currentSourceActive = 1;
			}
		
			nextSource.audio.PlayOneShot(withAudioClip);
	       
			if (fadeIn) 
				StartCoroutine(FadeUpDown(nextSource.audio, currentSource.audio, 1f));
			else
			{
				nextSource.audio.volume = maxVolume*soundVolumeRate;
				StartCoroutine(FadeDown(currentSource.audio, 1f));
			}
		
			// Unlike a track, the full clip length is counted, so Update acts only when the clip
			// has finished.
			timeToNextSong = withAudioClip.length;
			currentSource.audio.Stop();
		}
		isStoppingInterruption = false;
	}
	
	public virtual IEnumerator FadeUpDown(AudioSource upAudio ,AudioSource downAudio,
			float fadeDuration)
	{
		isFading = true;
		float myVolume = 0;
	
		while(!(myVolume >= maxVolume) && !fadingInterrupted)
		{
			// Each fixed step adds deltaTime/fadeDuration. With fadeDuration 2 and a 0.02 s step,
			// myVolume grows by 0.01 and reaches maxVolume 1 after about 100 steps. Both volumes
			// are scaled by soundVolumeRate.
			myVolume += Time.deltaTime/fadeDuration;
			upAudio.volume = myVolume*soundVolumeRate;
			downAudio.volume = (maxVolume-myVolume)*soundVolumeRate;
       		yield return new WaitForFixedUpdate();
		}
		
		if (!fadingInterrupted)
		{
			// The last step can overshoot maxVolume, so the end volumes are set exactly unless the
			// fade was stopped.
			upAudio.volume = maxVolume*soundVolumeRate;
			downAudio.volume = 0;
		}
		
		isFading = false;
		fadingInterrupted = false;
	}
	
	public virtual IEnumerator FadeUp(AudioSource upAudio, float fadeDuration)
	{
		isFading = true;
		float myVolume = 0;
	
		while(!(myVolume >= maxVolume) && !fadingInterrupted)
		{
			myVolume += Time.deltaTime/fadeDuration;
			upAudio.volume = myVolume*soundVolumeRate;
       		yield return new WaitForFixedUpdate();
		}
		if (!fadingInterrupted)
			upAudio.volume = maxVolume*soundVolumeRate;
		
		isFading = false;
		fadingInterrupted = false;
	}
	
	public virtual IEnumerator FadeDown(AudioSource downAudio, float fadeDuration)
	{
		isFading = true;
		float myVolume = maxVolume;

		while(!(myVolume <= 0) && !fadingInterrupted)
		{
			myVolume -= Time.deltaTime/fadeDuration;
			downAudio.volume = myVolume*soundVolumeRate;
       		yield return new WaitForFixedUpdate();
		}
		if (!fadingInterrupted)
			downAudio.volume = 0;
		
		isFading = false;
		fadingInterrupted = false;
	}
	
	public virtual void InterruptFadingProcess()
	{
		// Only a fade that is running gets flagged, so no stale flag stops a later fade before its
		// first step.
		if(isFading)
		{
			fadingInterrupted = true;
			isFading = false;
		}
	}

	public virtual void SetSoundVolumeRate(float percentage)
	{
		soundVolumeRate = percentage;
		GameObject currentSource = null;
	 
		if (currentSourceActive == 1)
			currentSource = source1;
		else
			currentSource = source2;
		// Only the active source changes now; a running fade picks up the new rate on its next
		// step. Example: rate 0.8 with maxVolume 1 gives volume 0.8.
		currentSource.audio.volume = maxVolume*soundVolumeRate;
	}
	
	public virtual void OnDisconnectedFromServer(NetworkDisconnection info) {
		isStoppingInterruption = true;
		isStoppingNextSong = true;
		StopCurrentSong();
	}
	
	public virtual IEnumerator OnNetworkLoadedLevel()
	{
		isStoppingInterruption = false;
		isStoppingNextSong = false;
		// Wait until end of frame to allow all other scripts to finish

		yield return null;
		yield return null;
		StopCurrentSong();
		// In sudden death the game manager is asked to restart that mode; otherwise the selected
		// map's track plays.
		if (GameManager.instance.GetCurrentGmState() == GameManagerState.SuddenDeath)
			GameManager.instance.SuddenDeathGame();
		else
			PlayInGameSong();
	}

	public virtual void OnSuddenDeath(Notification notification)
	{
		PlaySuddenDeathSong();
	}
	
	public virtual void OnGameReset(Notification notification)
	{
		StopCurrentSong();	
		PlayInGameSong();
	}

	public virtual void Main()
	{
		if (instance == null)
			Debug.Log("Could not locate an SoundManager object. You have to have exactly one SoundManager in the scene.");
	}
}
