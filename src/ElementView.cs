/// <summary>
/// Base behaviour for one element icon on the HUD. SetIsSelected sets the target size and offset
/// for the selected or default look and tells the selection ring. Update swaps the icon between
/// normal and grey textures and acts on a pending activation. The hub sets isActivated, and the
/// next Update clears it, either casting through the controller, paying poco and starting a
/// cooldown, or playing the disabled sound.
/// </summary>
[System.Serializable]
[UnityEngine.RequireComponent (typeof (UnityEngine.AudioSource))]
public class ElementView : UnityEngine.MonoBehaviour {
	public float coolDownTimer;
	public float coolDownInterval = 3;
	public float coolDownIntervalModifier;
	public UnityEngine.AudioClip elementMenuSoundFx;
	public UnityEngine.AudioClip elementMenuDisabledSoundFx;
	public ElementState currentElementState = ElementState.Active;
	public string buttonName;
	public bool isActivated;
	public Controller controller;
	public PlayerStatus playerStatus;
	public ElementTypes currentElement;
	public bool isSelected;
	public float targetScale;
	public float targetX;
	public float targetY;
	public float defaultScale = 128;
	public float defaultOffSetX;
	public float defaultOffSetY;
	public float selectedScale = 200;
	public float selectedOffSetX;
	public float selectedOffSetY;
	public float smoothTime = 0.3f;
	protected float xVelocity;
	protected float yVelocity;
	protected float wVelocity;
	public ElementTextureModel[] elementTexture;
	public PocoBar pocoBar;
	public ElementSelectionRingGui elementSelectionRing;
	
	public virtual void Awake() {
		// Takes the first ElementSelectionRingGui found in the scene; SetIsSelected calls it
		// whenever this view is selected.
		elementSelectionRing = (ElementSelectionRingGui)FindObjectOfType(typeof(ElementSelectionRingGui));
	}
	
	public virtual void SetIsSelected(bool isSelected) {
		this.isSelected = isSelected;
		
		if (isSelected) {
			targetScale = selectedScale;
			targetX = selectedOffSetX;
			targetY = selectedOffSetY;
			// The element enum value is cast to an int to serve as the ring's selection index.
			elementSelectionRing.SetCurrentSelection((int)currentElement);
		} else {
			targetScale = defaultScale;
			targetX = defaultOffSetX;
			targetY = defaultOffSetY;	
		}
	}
	
	public virtual void Update () {
		// Skill level 1 maps to elementTexture[0], so the array needs one entry per skill level.
		int skillLevel = controller.GetCurrentSkillLevel() - 1;
		
		if (currentElementState == ElementState.Active) {
			// A cast needs strictly more poco than its cost: with a cost of 20, a bar at exactly
			// 20 shows the grey icon and refuses.
			if (pocoBar.GetCurrentPoco() > controller.GetPocoRequiredToCast()) {
				guiTexture.texture = elementTexture[skillLevel].GetNormalElementTexture();
				
				if (isActivated) {
					if (elementMenuSoundFx != null) {
						audio.clip = elementMenuSoundFx;
						audio.Play();
					}
					controller.Activate();
					isActivated = false;
					pocoBar.ReducePoco(controller.GetPocoRequiredToCast());
					currentElementState = ElementState.CoolDowning;
				}
			} else {
				guiTexture.texture = elementTexture[skillLevel].GetGreyElementTexture();
				
				if (isActivated) {
					audio.clip = elementMenuDisabledSoundFx;
					audio.Play();
					isActivated = false;
				}
			}

		} else if (currentElementState == ElementState.CoolDowning) {
			guiTexture.texture = elementTexture[skillLevel].GetGreyElementTexture();
				
			if (isActivated) {
				audio.clip = elementMenuDisabledSoundFx;
				audio.Play();
				isActivated = false;
			}
			
			coolDownTimer += UnityEngine.Time.deltaTime;
			// With the defaults of 3 and 0, the icon stays grey for just over three seconds after
			// a cast.
			if (coolDownTimer > coolDownInterval + coolDownIntervalModifier) {
				currentElementState = ElementState.Active;
				coolDownTimer = 0;
			}
			
		} 
		
	}

	public virtual void SetIsActivated(bool isActivated) {
		this.isActivated = isActivated;	
	}
	
	[System.Serializable]
	public enum ElementState {
		Active,
		CoolDowning
	}

}
