/*
 * Runs an in-game chat: pressing the Chat button opens a text field and disables player controls,
 * and pressing it again sends the text. The text is shown locally and sent to other peers by RPC,
 * and each line then fades out of an on-screen log. SetCurrentPlayer has to run before Start,
 * because Start reads its components from currentPlayer. ApplyGlobalChatText adds and caps
 * entries, while DrawGlobalChatGUI ages, fades and removes them on each GUI pass.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Chat : MonoBehaviour
{	//chat
	public GUISkin chatGuiSkin;
	public int chatInputMaxLength = 50;//Max input char.
	public int maxChatLog = 5;//Max log row.
	public float chatLogDuration = 10;//Seconds per log row.
	
	GameObject currentPlayer;//Current player gameobject reference.
	
	ArrayList entries;//chat Contents.

	Player_CameraRelative playerCameraRelative;
	MovementController movementController;//Player movement controller.
	ElementHub elementHub;//Player mode changer.
	Dash dash;
	
	public GameObject[] upgradeButtons;
	
	float chatInputBoxWidth;
	float chatInputBoxHeight;
	Rect chatInputBoxRect;
	string chatInputText;
	GUIStyle chatLogStyle;
	int chatLogTextSize;
	float chatLogTextHeight;
	Color chatLogTextColor;
	bool showChatTextBox;
	bool showChatLog;
	float previousTime;
	
	public AudioClip chatSoundClip;
	
	public bool isFocus;
	
	public virtual void Start (){
		playerCameraRelative = (Player_CameraRelative) currentPlayer.GetComponentInChildren(typeof(Player_CameraRelative));
		movementController = (MovementController) currentPlayer.GetComponentInChildren(typeof(MovementController));
		elementHub = (ElementHub) GameObject.Find("ElementHub").GetComponent(typeof(ElementHub));
		dash = (Dash) currentPlayer.GetComponentInChildren(typeof(Dash));
		
		upgradeButtons = GameObject.FindGameObjectsWithTag("UpgradeButton");
		
		entries = new ArrayList();
		chatInputBoxWidth = 350;
		chatInputBoxHeight = 34;
		// Centers the box horizontally with its bottom 90 px above the screen bottom; for a
		// 1024-wide screen, x = (1024-350)*0.5 = 337.
		chatInputBoxRect = new Rect((Screen.width-chatInputBoxWidth)*0.5f, Screen.height-chatInputBoxHeight-90, chatInputBoxWidth, chatInputBoxHeight);
		chatInputText = string.Empty;
		chatLogTextSize = chatGuiSkin.GetStyle("label").fontSize;
		// Each log row is 1.6 times the font size, so a 20 px font gives 32 px rows.
		chatLogTextHeight = chatLogTextSize*1.6f;
		chatLogTextColor = chatGuiSkin.GetStyle("label").normal.textColor;
		showChatTextBox = false;
		showChatLog = true;
		previousTime = Time.time;
	}

	
	//Window layout.
	public virtual void OnGUI (){
		GUI.skin = chatGuiSkin;
		GUI.depth = 10;
		// The box opens only after a 0.1 s delay, so the same button press is not also seen by
		// DrawChatBoxGUI as a request to close it.
		if(!showChatTextBox && Input.GetButtonDown("Chat")){//Open chat box.
			StartCoroutine(SetShowChatTextBox(true));
			EnablePlayerInput(false);
		}
		if(showChatTextBox){
			DrawChatBoxGUI();
		}
		if(showChatLog){
			DrawGlobalChatGUI();
		}
		
		GUI.depth = 0;
	}

	//Chat text box.
	public virtual void DrawChatBoxGUI (){
		if(showChatTextBox && Input.GetButtonDown("Chat")){
			if(chatInputText.Length != 0){
				ApplyGlobalChatText(chatInputText, 1, playerCameraRelative.GetPlayerName());//Apply text to current chat.
				// Peers receive mine = 0, while the local call passes 1.
				networkView.RPC("ApplyGlobalChatText", RPCMode.Others, chatInputText, 0, playerCameraRelative.GetPlayerName());
				chatInputText = string.Empty;
			}
			StartCoroutine(SetShowChatTextBox(false));
			EnablePlayerInput(true);
		}
		GUI.SetNextControlName("ChatInputField");
		chatInputText = GUI.TextField(chatInputBoxRect, chatInputText, chatInputMaxLength);
		// Focus is forced on every pass so that keystrokes go to the field.
		GUI.FocusControl("ChatInputField");
	}

	//Apply chat log.
	public virtual void DrawGlobalChatGUI (){
		float groupHeight = maxChatLog*chatLogTextHeight;
		GUI.BeginGroup(new Rect(20, Screen.height-groupHeight-230, Screen.width-40, Screen.height));
		// i advances only when nothing is removed, because RemoveAt shifts the later entries down.
		for(int i = 0; i<entries.Count; ){
			ChatEntry de = (ChatEntry)entries[i];
			float alpha = de.alphaValue;
			Color alphaColor = chatGuiSkin.GetStyle("label").normal.textColor;
			alphaColor.a = alpha;
			// This writes into the shared skin's label style, so the alpha also applies to later
			// labels that use it.
			chatGuiSkin.GetStyle("label").normal.textColor = alphaColor;
			// The newest entry sits lowest: entry i is placed (Count-i) rows above the group's
			// bottom, then shifted by its fade offset.
			GUI.BeginGroup(new Rect(0, groupHeight-((entries.Count-i)*chatLogTextHeight)+de.offsetY+100, Screen.width, Screen.height));
			GUI.Label(new Rect(0, 0, Screen.width, Screen.height), de.sender +" : "+ de.text);
			GUI.EndGroup();
			
			if(de.isAvailable){
				// Lifespan drops by the time since the last draw pass; previousTime is reset at
				// the end of this method.
				de.lifeSpan -= Time.time-previousTime;
				if(de.lifeSpan <= 0){
					de.isAvailable = false;
				}
			}
			if(!de.isAvailable){
				// Each pass removes 0.02 alpha, so a line disappears after 50 GUI passes.
				de.offsetY -= 0.2f;
				de.alphaValue -= 0.02f;
				if(de.alphaValue <= 0){
					entries.RemoveAt(i);
				}else ++i;
			}else ++i;
		}
		GUI.EndGroup();
		previousTime = Time.time;
	}

	//Set current player.
	public virtual void SetCurrentPlayer ( GameObject currentPlayer  )   {
		this.currentPlayer = currentPlayer;
	}

	//Enable player input.
	public virtual void EnablePlayerInput ( bool isEnabled  )   {
		movementController.SetEnabledJump(isEnabled);//jump
		elementHub.SetInputEnabled(isEnabled);//element shift
		
		dash.SetInputEnabled(isEnabled);
		// The dash engine is turned off whether input is being enabled or disabled.
		dash.OffEngine();
		foreach (GameObject button in upgradeButtons){
			button.SendMessage("SetInputEnabled",isEnabled);
		}
		
	}

	//On chat text box.
	public virtual IEnumerator SetShowChatTextBox ( bool showChatTextBox  )   {
		yield return new WaitForSeconds(0.1f);
		isFocus = false;
		this.showChatTextBox = showChatTextBox;
	}

	//Chat output.
	[RPC]
	public virtual void ApplyGlobalChatText ( string str, int mine, string speakerName  )   {
		
		GetComponent<AudioSource>().clip = chatSoundClip;
		GetComponent<AudioSource>().Play();
		
		ChatEntry newEntry = new ChatEntry();
		newEntry.sender = speakerName;//chat sender.
		newEntry.text = str;//chat string.
		newEntry.isAvailable = true;
		newEntry.alphaValue = 1;
		newEntry.lifeSpan = chatLogDuration;//Life span.
		
		if(mine == 1)//Identify the mine current player.
			newEntry.mine = true;
		else
			newEntry.mine = false;
		entries.Add(newEntry);
		// Walks from newest to oldest, counting live entries; once the count passes maxChatLog,
		// older entries are marked unavailable and start fading. With maxChatLog 5 and six live
		// entries, the oldest one is flagged.
		for(int i = entries.Count-1, effectiveEntryCnt = 0 ; i>=0 ; --i){//Control logs.
			ChatEntry entry = (ChatEntry)entries[i];
			if(entry.isAvailable)
				++effectiveEntryCnt;
			if(effectiveEntryCnt > maxChatLog)
				entry.isAvailable = false;
		}
	}
}
