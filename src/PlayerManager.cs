/*
 * Keeps the local player's profile and settings for the session: name, pet choice, three coin
 * totals, quality and volume selection indexes and the last created map id. Awake loads them from
 * PlayerPrefs, using fixed defaults for the settings on a first launch. Other scripts read and
 * change the values through the getters and setters during play, and OnApplicationQuit writes them
 * back. InitializeMainMenuGUI pushes the stored settings indexes into the main menu, and the
 * static instance gives other scripts one shared access point.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerManager : MonoBehaviour
{

	/// <summary>
	/// Shared handle set by Main and cleared in OnApplicationQuit; SpawnManager reads the pet type
	/// through it.
	/// </summary>
	public static PlayerManager instance;

	/// <summary>
	/// Like petName and controlledObject, this id lasts only for the session: neither Awake nor
	/// OnApplicationQuit touches it.
	/// </summary>
	private string userId;
	
	private string username;
	
	private int petType;

	private string petName;
	
	private int totalBronze;
	
	private int totalSilver;
	
	private int totalGold;

	private int qualitySelectionIndex;
	
	private int masterVolumeSelectionIndex;
	
	private int musicVolumeSelectionIndex;

	private int lastCreatedMapId;
	
	private GameObject controlledObject;

	public PlayerManager()
	{
	}

	public virtual void OnApplicationQuit()
	{
		// Only these nine values are written. Awake reads the same key names on the next launch,
		// so a key renamed here must be renamed there too.
		PlayerPrefs.SetString("PlayerName", username);
		PlayerPrefs.SetInt("PetType", petType);
		PlayerPrefs.SetInt("TotalBronze", totalBronze);
		PlayerPrefs.SetInt("TotalSilver", totalSilver);
		PlayerPrefs.SetInt("TotalGold", totalGold);
		PlayerPrefs.SetInt("QualitySelectionIndex", qualitySelectionIndex);
		PlayerPrefs.SetInt("MasterVolumeSelectionIndex", masterVolumeSelectionIndex);
		PlayerPrefs.SetInt("MusicVolumeSelectionIndex", musicVolumeSelectionIndex);
		PlayerPrefs.SetInt("LastCreatedMapId", lastCreatedMapId);
		// Cleared so the static field does not keep pointing at a manager that is being destroyed.
		instance = null;
	}

	public virtual void Awake()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so on a fresh install the flag reads 0
		// and the settings take defaults; the end of Awake stores 1 so later launches read the
		// saved values.
		bool firstTimePlay = PlayerPrefs.GetInt("FirstTimePlay") == 0;
		// Read on every launch. On a fresh install these come back as the PlayerPrefs defaults: an
		// empty name and 0 for the pet type and coin totals.
		username = PlayerPrefs.GetString("PlayerName");
		petType = PlayerPrefs.GetInt("PetType");
		totalBronze = PlayerPrefs.GetInt("TotalBronze");
		totalSilver = PlayerPrefs.GetInt("TotalSilver");
		totalGold = PlayerPrefs.GetInt("TotalGold");

		if(firstTimePlay)
		{
			// Example: a first launch gives quality index 2 and both volume indexes 5, which
			// OnApplicationQuit then saves as the user's settings.
			qualitySelectionIndex = 2;
			masterVolumeSelectionIndex = 5;
			musicVolumeSelectionIndex = 5;	
			lastCreatedMapId = 0;
		}
		else
		{
			qualitySelectionIndex = PlayerPrefs.GetInt("QualitySelectionIndex");
			masterVolumeSelectionIndex = PlayerPrefs.GetInt("MasterVolumeSelectionIndex");
			musicVolumeSelectionIndex = PlayerPrefs.GetInt("MusicVolumeSelectionIndex");
			lastCreatedMapId = PlayerPrefs.GetInt("LastCreatedMapId");
		}
		PlayerPrefs.SetInt("FirstTimePlay", 1);
	}

	public virtual void InitializeMainMenuGUI()
	{
		// GameObject.Find returns null when no object has this name, so calling this outside the
		// main menu scene throws on the next line.
		GameObject mainMenuGUI = GameObject.Find("MainMenuGUI");
		mainMenuGUI.BroadcastMessage("SetQualityIndex", qualitySelectionIndex);
		mainMenuGUI.BroadcastMessage("SetMasterSoundIndex", masterVolumeSelectionIndex);
		mainMenuGUI.BroadcastMessage("SetMusicSoundIndex", musicVolumeSelectionIndex);
		// Sent after the three index messages so receivers already hold the stored settings when
		// they initialise.
		mainMenuGUI.BroadcastMessage("Init");
	}
	
	// ----------------------------------------------------------------------
	public virtual void SetId(string userId)
	{
		this.userId = userId;
	}

	public virtual string GetId()
	{
		return userId;
	}
	
	// ----------------------------------------------------------------------
	public virtual void SetName(string username)
	{
		this.username = username;
	}

	public virtual string GetName()
	{
		return username;
	}
	
	// ----------------------------------------------------------------------
	public virtual void SetPetType(int petType)
	{
		this.petType = petType;
	}
	
	public virtual int GetPetType()
	{
		return petType;
	}
	
	// ----------------------------------------------------------------------
	
	public virtual void SetPetName(string petName)
	{
		this.petName = petName;
	}
	
	public virtual string GetPetName()
	{
		return petName;
	}
	
	// ----------------------------------------------------------------------
	public virtual void SetTotalBronze(int amount)
	{
		totalBronze = amount;
	}

	public virtual int GetTotalBronze()
	{
		return totalBronze;
	}

	// ----------------------------------------------------------------------
	public virtual void SetTotalSilver(int amount)
	{
		totalSilver = amount;
	}

	public virtual int GetTotalSilver()
	{
		return totalSilver;
	}

	// ----------------------------------------------------------------------
	public virtual void SetTotalGold(int amount)
	{
		totalGold = amount;
	}

	public virtual int GetTotalGold()
	{
		return totalGold;
	}
	
	// ----------------------------------------------------------------------
	public virtual void SetQualitySelectionIndex(int index)
	{
		qualitySelectionIndex = index;
	}
	
	public virtual int GetQualitySelectionIndex()
	{
		return qualitySelectionIndex;
	}
	// ----------------------------------------------------------------------
	public virtual void SetMasterVolumeSelectionIndex(int index)
	{
		masterVolumeSelectionIndex = index;
	}
	
	public virtual int GetMasterVolumeSelectionIndex()
	{
		return masterVolumeSelectionIndex;
	}
	
	// ----------------------------------------------------------------------
	public virtual void SetMusicVolumeSelectionIndex(int index)
	{
		musicVolumeSelectionIndex = index;
	}
	
	public virtual int GetMusicVolumeSelectionIndex()
	{
		return musicVolumeSelectionIndex;
	}
	
	// ----------------------------------------------------------------------
	public virtual void SetLastCreatedMapId(int mapId)
	{
		lastCreatedMapId = mapId;
	}
	
	public virtual int GetLastCreatedMapId()
	{
		return lastCreatedMapId;
	}
	
	// ----------------------------------------------------------------------
	public virtual void SetControlledObject(GameObject go)
	{
		controlledObject = go;
	}
	
	public virtual GameObject GetControlledObject()
	{
		return controlledObject;
	}
	
	// MAIN
	public virtual void Main()
	{
		// Main is the script's top-level code, run at load after Awake, so instance is set at load.
		instance = (PlayerManager)FindObjectOfType(typeof(PlayerManager));

		if (instance == null) Debug.Log("Could not locate an PlayerManager object. You have to have exactly one PlayerManager in the scene.");
	}
}
