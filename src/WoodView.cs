/// <summary>
/// Drives the wood icon. Once the player's owner object exists, it fetches the ControllerWood and
/// PocoBar beneath it if they are unset. It then eases the icon's square pixel inset toward the
/// targets set by SetIsSelected and runs the shared ElementView logic.
/// </summary>
[System.Serializable]
public class WoodView : ElementView {
	
	// inherit update
	public override void Update () {
		if (playerStatus.GetOwnerObject()) {
			if (!controller)
				controller = (Controller)playerStatus.GetOwnerObject().GetComponentInChildren(typeof(ControllerWood));
			if (!pocoBar)
				pocoBar = (PocoBar)playerStatus.GetOwnerObject().GetComponentInChildren(typeof(PocoBar));
		}
		else {
			return;
		}
		
		float w = UnityEngine.Mathf.SmoothDamp(guiTexture.pixelInset.width, targetScale, ref wVelocity, smoothTime);
		float x = UnityEngine.Mathf.SmoothDamp(guiTexture.pixelInset.x, targetX, ref xVelocity, smoothTime);
		float y = UnityEngine.Mathf.SmoothDamp(guiTexture.pixelInset.y, targetY, ref yVelocity, smoothTime);
		guiTexture.pixelInset = new UnityEngine.Rect(x, y, w, w);
		
		base.Update();
	}
	
}
