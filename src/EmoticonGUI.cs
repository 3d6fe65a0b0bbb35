/*
 * Plays a short emoticon animation above a player and shares it with other clients. While idle,
 * OnGUI reads the emoticon key combinations, starts the chosen animation locally and sends it over
 * the network by the owner's name. While an animation plays, input is ignored; each GUI pass
 * projects the owner's world position to the screen and draws the animated texture there until
 * animationDuration has passed.
 */
using UnityEngine;
using System;

[Serializable]
public class EmoticonGUI : MonoBehaviour {
	
	public GameObject ownerObject;
	public Texture2D[] emoticonTextures;
	public float animationDuration;
	private UnityScript.Lang.Array materialList;
	private bool isPlayingAnimation;
	private GameObject playerCamera;
	private GameObject emoticonObject;
	public GUIAnimatedItem emoticonAnimation;
	public bool inputEnabled;
	private float startAnimationTime;
	public float offsetX;
	public float offsetY;
	public float cameraOffset;
	
	public virtual void Start () {
		isPlayingAnimation = false;
		playerCamera = GameObject.Find("Main Camera");
		emoticonObject = GameObject.Find(ownerObject.name + "/Emoticon");
	}
	
	public virtual void OnGUI() {
		
		if (!isPlayingAnimation) {
			if (inputEnabled) {
				// Emoticon must be held while one of eight keys is pressed; each key picks an
				// index from 0 to 7 into emoticonTextures, so that array needs at least eight
				// textures.
				if (Input.GetButton("Emoticon")) {
					if (Input.GetButtonDown("Emoticon-Smile")) {
						NetworkPlayEmoticon(0);
					} else if (Input.GetButtonDown("Emoticon-Cry")) {
						NetworkPlayEmoticon(1);
					} else if (Input.GetButtonDown("Emoticon-Contempt")) {
						NetworkPlayEmoticon(2);
					} else if (Input.GetButtonDown("Emoticon-Angry")) {
						NetworkPlayEmoticon(3);
					} else if (Input.GetButtonDown("Emoticon-Shock")) {
						NetworkPlayEmoticon(4);
					} else if (Input.GetButtonDown("Emoticon-Love")) {
						NetworkPlayEmoticon(5);
					} else if (Input.GetButtonDown("Emoticon-Ray")) {
						NetworkPlayEmoticon(6);
					} else if (Input.GetButtonDown("Emoticon-Dumbass")) {
						NetworkPlayEmoticon(7);
					}
				}
			}
		} else {	
			// Time is measured from the Time.time stored at the start, so the animation ends on
			// the first GUI pass at or past animationDuration.
			if (Time.time - startAnimationTime >= animationDuration) {
				StopPlayingAnimation();
			} else {
				if (playerCamera == null) {
					playerCamera = GameObject.Find("Main Camera");
				}
				Vector3 emoticonPosition = ((Camera)playerCamera.GetComponent(typeof(Camera))).WorldToScreenPoint(ownerObject.transform.position);
				// WorldToScreenPoint counts y from the bottom while GUI rectangles count from the
				// top, hence Screen.height minus y; the extra downward offset grows with camera
				// distance, scaled by cameraOffset.
				emoticonAnimation.animationPosition = new Rect(emoticonPosition.x + offsetX, Screen.height - emoticonPosition.y + offsetY + Vector3.Distance(playerCamera.transform.position, ownerObject.transform.position)*cameraOffset, 64, 64);
				GUIAnimated.DrawTexture(emoticonAnimation);
			}
		}
		
	}
	
	public virtual void NetworkPlayEmoticon(int animationId) {
		StartPlayingAnimation(animationId);
		// RPCMode.All also runs PlayEmoticon on this machine, which starts the same animation
		// again and resets its start time.
		networkView.RPC("PlayEmoticon", RPCMode.All, ownerObject.name, animationId);
	}
	
	[RPC]
	public virtual void PlayEmoticon(string ownerName, int animationId) {
		// The receiver finds the owner by GameObject name, so the name sent must match an object
		// on each client.
		GameObject ownerObject = GameObject.Find(ownerName);
		EmoticonGUI ownerEmoticonGUI = (EmoticonGUI)ownerObject.GetComponentInChildren(typeof(EmoticonGUI));
		ownerEmoticonGUI.StartPlayingAnimation(animationId);
	}
	
	public virtual void StartPlayingAnimation(int animationId) {
		emoticonAnimation.texture.texture = emoticonTextures[animationId];
		emoticonAnimation.texture.Initialize();
		
		startAnimationTime = Time.time;
		isPlayingAnimation = true;
	}
	
	public virtual void StopPlayingAnimation() {
		isPlayingAnimation = false;
	}
}
