using System;
using UnityEngine;

/// <summary>
/// The main menu of the Menu scene, on the object named "MainMenuGUI": Play opens the lobby
/// (ConnectGui), and the quality, master volume and music volume settings are shown and changed
/// with < and > buttons. Each change is saved through PlayerManager and applied at once: the
/// quality level through QualitySettings, the volumes as InGameHUD's Escape menu does.
/// </summary>
[Serializable]
public class MainMenuGUI : MonoBehaviour
{
	public Font menuFont;
	// The same table as InGameHUD.musicVolumeDataList, so a saved index means the same level in
	// both menus.
	public MusicVolumeData[] musicVolumeDataList;
	public string[] qualityNames = new string[] {"Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic"};
	public string title = "Main Menu";
	public int titleSize = 60;
	public int buttonTextSize = 42;
	public int optionTextSize = 24;
	public float optionTextSpacing = 10;
	public Color textColor = new Color(0.451f, 0.8431f, 0.7843f, 1);
	public Color shadowColor = new Color(0.1176f, 0.1176f, 0.1176f, 1);
	public float shadowOffset = 2;
	
	private ConnectGui connectGui;
	private GUIStyle buttonStyle;
	private int qualityIndex;
	private int masterSoundIndex;
	private int musicSoundIndex;
	
	/// <summary>
	/// Gets the saved settings (PlayerManager calls back SetQualityIndex, SetMasterSoundIndex,
	/// SetMusicSoundIndex, then Init) and starts the menu song. A "ShowConnectGui" object, left by
	/// a player who quit a game, opens the lobby at once and is removed.
	/// </summary>
	public virtual void Start()
	{
		connectGui = (ConnectGui)FindObjectOfType(typeof(ConnectGui));
		buttonStyle = new GUIStyle();
		PlayerManager.instance.InitializeMainMenuGUI();
		SoundManager.instance.PlayMainMenuSong();
		
		GameObject showConnectGui = GameObject.Find("ShowConnectGui");
		if (showConnectGui != null) {
			Destroy(showConnectGui);
			OpenLobby();
		}
	}
	
	// The lobby's "< Back" sends SetEnabled(true) to bring the menu back.
	public virtual void SetEnabled(bool enabled)
	{
		this.enabled = enabled;
	}
	
	public virtual void SetQualityIndex(int index)
	{
		qualityIndex = index;
		QualitySettings.SetQualityLevel(qualityIndex);
	}
	
	public virtual void SetMasterSoundIndex(int index)
	{
		masterSoundIndex = index;
	}
	
	public virtual void SetMusicSoundIndex(int index)
	{
		musicSoundIndex = index;
	}
	
	// Sent after the three indices, so the saved volumes are applied here.
	public virtual void Init()
	{
		UpdateMasterSoundVolume();
		UpdateMusicVolume();
	}
	
	public virtual void OpenLobby()
	{
		enabled = false;
		connectGui.SetEnabled(true);
	}
	
	public virtual void OnGUI()
	{
		GUI.BeginGroup(new Rect(25, 0, Screen.width, Screen.height));
		GUISystemJS.ShowLabel(Screen.width, Screen.height, title, titleSize, 600, menuFont, TextAnchor.UpperLeft, textColor, shadowColor, shadowOffset);
		GUI.EndGroup();
		
		// As in the lobby, the button has no text and the shadowed label over it shows "Play".
		GUI.BeginGroup(new Rect((Screen.width - 300)*0.5f, 220, Screen.width, Screen.height));
		if (GUI.Button(new Rect(0, 0, 300, buttonTextSize*2), "", buttonStyle))
			OpenLobby();
		GUISystemJS.ShowLabel(Screen.width, Screen.height, "Play", buttonTextSize, 300, menuFont, TextAnchor.MiddleCenter, textColor, shadowColor, shadowOffset);
		GUI.EndGroup();
		
		int index = StepIndex(qualityIndex, DrawOption(0, "Quality", qualityNames[qualityIndex]), qualityNames.Length);
		if (index != qualityIndex) {
			SetQualityIndex(index);
			PlayerManager.instance.SetQualitySelectionIndex(qualityIndex);
		}
		index = StepIndex(masterSoundIndex, DrawOption(1, "Master Volume", musicVolumeDataList[masterSoundIndex].displayText), musicVolumeDataList.Length);
		if (index != masterSoundIndex) {
			masterSoundIndex = index;
			UpdateMasterSoundVolume();
			PlayerManager.instance.SetMasterVolumeSelectionIndex(masterSoundIndex);
		}
		index = StepIndex(musicSoundIndex, DrawOption(2, "Music Volume", musicVolumeDataList[musicSoundIndex].displayText), musicVolumeDataList.Length);
		if (index != musicSoundIndex) {
			musicSoundIndex = index;
			UpdateMusicVolume();
			PlayerManager.instance.SetMusicVolumeSelectionIndex(musicSoundIndex);
		}
	}
	
	/// <summary>
	/// One settings row: its name right-aligned left of the centre, then "<", the value and ">".
	/// Returns -1 when "<" is clicked, 1 for ">", else 0.
	/// </summary>
	public virtual int DrawOption(int row, string optionName, string optionValue)
	{
		int change = 0;
		float y = 380 + row*(optionTextSize*2 + optionTextSpacing);
		GUI.BeginGroup(new Rect(Screen.width*0.5f - 320, y, Screen.width, Screen.height));
		GUISystemJS.ShowLabel(Screen.width, Screen.height, optionName, optionTextSize, 300, menuFont, TextAnchor.UpperRight, textColor, shadowColor, shadowOffset);
		GUI.EndGroup();
		
		GUI.BeginGroup(new Rect(Screen.width*0.5f, y, Screen.width, Screen.height));
		if (GUI.Button(new Rect(0, 0, 50, optionTextSize*2), "", buttonStyle))
			change = -1;
		GUISystemJS.ShowLabel(Screen.width, Screen.height, "<", optionTextSize, 50, menuFont, TextAnchor.MiddleCenter, textColor, shadowColor, shadowOffset);
		GUI.BeginGroup(new Rect(50, 0, Screen.width, Screen.height));
		GUISystemJS.ShowLabel(Screen.width, Screen.height, optionValue, optionTextSize, 200, menuFont, TextAnchor.MiddleCenter, textColor, shadowColor, shadowOffset);
		GUI.EndGroup();
		GUI.BeginGroup(new Rect(250, 0, Screen.width, Screen.height));
		if (GUI.Button(new Rect(0, 0, 50, optionTextSize*2), "", buttonStyle))
			change = 1;
		GUISystemJS.ShowLabel(Screen.width, Screen.height, ">", optionTextSize, 50, menuFont, TextAnchor.MiddleCenter, textColor, shadowColor, shadowOffset);
		GUI.EndGroup();
		GUI.EndGroup();
		return change;
	}
	
	// The index moved by change, kept within 0 .. count - 1.
	public virtual int StepIndex(int index, int change, int count)
	{
		return Mathf.Clamp(index + change, 0, count - 1);
	}
	
	// The master level sets AudioListener.volume, which scales all audio; the music level goes
	// through SoundManager.
	private void UpdateMasterSoundVolume()
	{
		AudioListener.volume = musicVolumeDataList[masterSoundIndex].musicVolume;
	}
	
	private void UpdateMusicVolume()
	{
		SoundManager.instance.SetSoundVolumeRate(musicVolumeDataList[musicSoundIndex].musicVolume);
	}
}
