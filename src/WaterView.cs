/// <summary>
/// Drives the water icon with its own copy of the element view logic rather than calling the base
/// Update. It eases the square pixel inset toward the selection targets first, even before an owner
/// exists. It then fetches ControllerWater and PocoBar if they are unset and handles textures,
/// activation and cooldown much as the base does.
/// </summary>
[System.Serializable]
public class WaterView : ElementView {
	
	public override void Update () {
		float w = UnityEngine.Mathf.SmoothDamp(guiTexture.pixelInset.width, targetScale, ref wVelocity, smoothTime);
		float x = UnityEngine.Mathf.SmoothDamp(guiTexture.pixelInset.x, targetX, ref xVelocity, smoothTime);
		float y = UnityEngine.Mathf.SmoothDamp(guiTexture.pixelInset.y, targetY, ref yVelocity, smoothTime);
		guiTexture.pixelInset = new UnityEngine.Rect(x, y, w, w);
		
		if (playerStatus.GetOwnerObject()) {
			if (!controller)
				controller = (Controller)playerStatus.GetOwnerObject().GetComponentInChildren(typeof(ControllerWater));
			if (!pocoBar)
				pocoBar = (PocoBar)playerStatus.GetOwnerObject().GetComponentInChildren(typeof(PocoBar));
		}
		else {
			return;
		}
		
		int skillLevel = controller.GetCurrentSkillLevel() - 1;
		
		if (currentElementState == ElementState.Active) {
			// As in the base, poco must be strictly greater than the cast cost.
			if (pocoBar.GetCurrentPoco() > controller.GetPocoRequiredToCast()) {
				guiTexture.texture = elementTexture[skillLevel].GetNormalElementTexture();
			
				if (isActivated) {
					if (elementMenuSoundFx != null) {
						audio.clip = elementMenuSoundFx;
						audio.Play();
					}
					// After a successful cast, the state stays Active here; CoolDowning is entered
					// only through SetElementState.
					controller.Activate();
					pocoBar.ReducePoco(controller.GetPocoRequiredToCast());
					isActivated = false;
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
			if (coolDownTimer > coolDownInterval + coolDownIntervalModifier) {
				currentElementState = ElementState.Active;
				coolDownTimer = 0;
			}
		}
		
	}
	
	/// <summary>
	/// Lets other code set the state directly; a cooldown set this way ends after coolDownInterval
	/// + coolDownIntervalModifier seconds.
	/// </summary>
	public virtual void SetElementState(ElementState currentElementState) {
		this.currentElementState = currentElementState;
	}
	
}
