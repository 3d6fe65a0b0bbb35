/*
 * Tracks which of three elements (Fire, Water, Wood) the local player has selected, reads switch
 * and activate input each frame, and counts skill points. Update fetches the ElementMarker and
 * PocoBar from the player's owner object if they are unset. It turns key presses or wheel scrolls
 * into a switch request, charging poco and starting a cooldown when the element really changes. It
 * then passes a right-click activation to the selected view, whose own Update acts on it. If the
 * owner object is missing or input is disabled, Update returns before reading or acting on
 * anything.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent (typeof (AudioSource))]
public class ElementHub : MonoBehaviour {
	
	public AudioClip selectClip;
	public AudioClip errorClip;
	
	public bool inputEnabled;
	public FireView fireView;
	public WaterView waterView;
	public WoodView woodView;
	public ElementTypes currentElementTypes;
	public ElementHubState currentElementHubState = ElementHubState.Idle;
	public float timer;
	public float interval = 5;
	
	public ElementMarker elementMarker;
	
	public PlayerStatus playerStatus;
	public PocoBar pocoBar;
	public float pocoRequiredToSwitchElement = 25;
	
	public int currentSkillPoint;
	public int totalSkillPoint;
	
	/// <summary>
	/// Grows by 0.1 on each frame the wheel turns and drops to 0 on a still frame; a switch is
	/// requested once it exceeds mouseWheelSensitivity.
	/// </summary>
	public float mouseWheelForce;
	public float mouseWheelSensitivity = 0.1f;
	
	/// <summary>
	/// Reached through the OnLevelUp broadcast sent to this object; raises both the lifetime total
	/// and the unspent count.
	/// </summary>
	public virtual void OnLevelUp() {
		totalSkillPoint++;
		currentSkillPoint++;
	}
	
	/// <summary>
	/// Spends one point from the unspent count only; the total is kept, and 0 is returned in every
	/// case.
	/// </summary>
	public virtual int ReduceSkillPoint() {
		currentSkillPoint--;
		return 0;
	}
	
	public virtual int GetCurrentSkillPoint() {
		return currentSkillPoint;
	}
	
	public virtual void Start () {
		// Fire is the starting element: every view is deselected, then only the fire view is given
		// its selected look.
		currentElementTypes = ElementTypes.Fire;
		SelectAllElement(false);
		fireView.SetIsSelected(true);
		// Registers for the OnGameReset notification, which clears both skill point counts.
		NotificationCenter.DefaultCenter().AddObserver(this, "OnGameReset");
	}
	
	public virtual void OnGameReset(Notification notification) {
		currentSkillPoint = 0;
		totalSkillPoint = 0;
	}
	
	public virtual void SelectAllElement(bool selectAll) {
		fireView.SetIsSelected(selectAll);
		waterView.SetIsSelected(selectAll);
		woodView.SetIsSelected(selectAll);
	}
	
	public virtual void Update () {
		if (playerStatus.GetOwnerObject()) {
			if (!elementMarker)
				elementMarker = (ElementMarker)playerStatus.GetOwnerObject().GetComponentInChildren(typeof(ElementMarker));
			if (!pocoBar)
				pocoBar = (PocoBar)playerStatus.GetOwnerObject().GetComponentInChildren(typeof(PocoBar));
		}
		else {
			return;
		}
		
		bool holdEmoticon;
		bool changeToFire;
		bool changeToWater;
		bool changeToWood;
		bool activateElement;
		float mouseWheel;
		if (inputEnabled) {
			holdEmoticon = Input.GetButton("Emoticon");
			changeToFire = Input.GetButtonDown("Fire");
			changeToWater = Input.GetButtonDown("Water");
			changeToWood = Input.GetButtonDown("Wood");
			activateElement = Input.GetMouseButtonDown(1);
			mouseWheel = Input.GetAxis("Mouse ScrollWheel");
		}
		else {
			return;
		}
		
		// Scrolling down steps Fire to Water to Wood and scrolling up steps back, with no wrap
		// past either end. With the default sensitivity of 0.1, the first scroll frame brings the
		// force to exactly 0.1, which is not greater, so the switch is requested from the second
		// consecutive scroll frame on.
		if (mouseWheel < 0) {
			mouseWheelForce += 0.1f;
			if (mouseWheelForce > mouseWheelSensitivity) {
			 	if (currentElementTypes == ElementTypes.Fire) 
					changeToWater = true;
				else if (currentElementTypes == ElementTypes.Water)
					changeToWood = true;
			}
		} else if (mouseWheel > 0) {
			mouseWheelForce += 0.1f;
			if (mouseWheelForce > mouseWheelSensitivity) {
			 	if (currentElementTypes == ElementTypes.Water) 
					changeToFire = true;
				else if (currentElementTypes == ElementTypes.Wood)
					changeToWater = true;
			}
		} else {
			mouseWheelForce = 0;
		}
		
		// While Idle and Emoticon is not held, any request plays the select sound and deselects
		// all views before the chosen one is selected again.
		if (currentElementHubState == ElementHubState.Idle) {
			if (!holdEmoticon) {
				if (changeToFire || changeToWater || changeToWood) {
					audio.clip = selectClip;
					audio.Play();
					SelectAllElement(false);
				}
				// Choosing a different element costs pocoRequiredToSwitchElement and starts the
				// cooldown; choosing the current one only replays the sound and reselects it at no
				// cost.
				if (changeToFire) {
					if (currentElementTypes != ElementTypes.Fire) {
						pocoBar.ReducePoco(pocoRequiredToSwitchElement);
						currentElementHubState = ElementHubState.CoolDowning;
					}
					currentElementTypes = ElementTypes.Fire;
					fireView.SetIsSelected(true);
				}
				else if (changeToWater) {
					if (currentElementTypes != ElementTypes.Water) {
						pocoBar.ReducePoco(pocoRequiredToSwitchElement);
						currentElementHubState = ElementHubState.CoolDowning;
					}
					currentElementTypes = ElementTypes.Water;
					waterView.SetIsSelected(true);
				}
				else if (changeToWood) {
					if (currentElementTypes != ElementTypes.Wood) {
						pocoBar.ReducePoco(pocoRequiredToSwitchElement);
						currentElementHubState = ElementHubState.CoolDowning;
					}
					currentElementTypes = ElementTypes.Wood;
					woodView.SetIsSelected(true);
				}
				// The marker on the player is told the element for every request, including a
				// reselection of the same element.
				if (changeToFire || changeToWater || changeToWood)
					elementMarker.SwitchElement(currentElementTypes);
			}
		}
		else if (currentElementHubState == ElementHubState.CoolDowning) {
			if (changeToFire || changeToWater || changeToWood) {
				audio.clip = errorClip;
				audio.Play();
			}
				
			timer += Time.deltaTime;
			if (timer > interval) {
				currentElementHubState = ElementHubState.Idle;
				timer = 0;
			}
		}
		
		// Activation is forwarded in either hub state; the view then decides from its own cooldown
		// and the poco bar whether a cast happens.
		if (activateElement) {
			if (currentElementTypes == ElementTypes.Fire) {
				fireView.SetIsActivated(true);
			} else if (currentElementTypes == ElementTypes.Water) {
				waterView.SetIsActivated(true);
			} else if (currentElementTypes == ElementTypes.Wood) {
				woodView.SetIsActivated(true);
			}
		}
		
	}
	
	public virtual ElementTypes GetCurrentElementTypes() {
		return currentElementTypes;
	}
	
	public virtual void SetInputEnabled(bool inputEnabled) {
		this.inputEnabled = inputEnabled;
	}
	
}
