/*
 * Tracks one stacked notification that shows, fades and slides up to its slot. The owner calls
 * UpdateData repeatedly, and elapsed time is taken from Time.time since the previous call.
 * StartFading skips the rest of the display time. StartMoving slides the line toward the slot set
 * by messageIndex.
 */
using UnityEngine;

[System.Serializable]
public class NotificationMessageModel
{
	public int messageIndex;

	public string messageText;

	public int textSize;

	public float textAlpha;

	public float textDisplayDuration;

	public float textFadingDuration;

	public float textHeight;

	private float displayTimer;

	private float fadingSpeed;

	private float heightOffset;

	private float movingSpeed;

	private bool isFading;

	private bool isMoving;

	private float previousTime;

	public NotificationMessageModel(int messageIndex, string messageText, int textSize, float textAlpha, float textDisplayDuration, float textFadingDuration)
	{
		this.messageText = string.Empty;

		this.textSize = 40;

		this.textAlpha = 1;

		this.textDisplayDuration = 1f;

		this.textFadingDuration = 0.75f;

		this.textHeight = 25f;

		this.messageIndex = messageIndex;

		this.messageText = messageText;

		this.textSize = textSize;

		this.textAlpha = textAlpha;

		this.textDisplayDuration = textDisplayDuration;

		this.textFadingDuration = textFadingDuration;

		this.displayTimer = 0;

		// Alpha 1 fading over 0.75 seconds drops at about 1.33 per second.
		this.fadingSpeed = textAlpha / textFadingDuration;

		// textHeight is still the default 25 here, so index 2 starts at offset 50.
		this.heightOffset = messageIndex * textHeight;

		this.movingSpeed = textHeight / textFadingDuration;

		this.isFading = false;

		this.isMoving = false;

		this.previousTime = Time.time;
	}

	public virtual bool UpdateData()
	{
		var deltaTime = Time.time - previousTime;

		displayTimer += deltaTime;

		if (displayTimer > textDisplayDuration)
		{
			isFading = true;

			// Returns false only on a call after alpha has reached zero, which tells the owner the
			// message is finished.
			if (textAlpha > 0) textAlpha -= fadingSpeed * deltaTime; else return false;
		}

		if (isMoving)
		{
			// The slide snaps to messageIndex * textHeight. Lowering the index from 2 to 1 before
			// StartMoving moves the offset from 50 to 25 in about 0.75 seconds.
			if (heightOffset <= messageIndex * textHeight)
			{
				heightOffset = messageIndex * textHeight;

				isMoving = false;
			}
			else
			{
				heightOffset -= movingSpeed * deltaTime;
			}
		}

		previousTime = Time.time;

		return true;
	}

	public virtual void StartMoving() => isMoving = true;

	public virtual bool GetIsMoving() => isMoving;

	public virtual void StartFading()
	{
		displayTimer = textDisplayDuration;

		isFading = true;
	}

	public virtual bool GetIsFading() => isFading;

	#region GetterAndSetter
	public virtual float GetHeightOffset() => heightOffset;
	#endregion	
	public new virtual void Main()
	{
	}
}
