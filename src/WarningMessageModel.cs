/*
 * One warning text that stays visible for textDisplayDuration and then fades. The owner calls
 * UpdateData repeatedly and drops the warning once it returns false.
 */
using UnityEngine;

[System.Serializable]
public class WarningMessageModel
{
	public string messageText;

	public int textSize;

	public float textAlpha;

	public float textDisplayDuration;

	public float textFadingDuration;

	private float displayTimer;

	private float fadingSpeed;

	private float previousTime;

	public WarningMessageModel(string messageText, int textSize, float textAlpha, float textDisplayDuration, float textFadingDuration)
	{
		this.messageText = string.Empty;

		this.textSize = 40;

		this.textAlpha = 1;

		this.textDisplayDuration = 0.25f;

		this.textFadingDuration = 0.75f;

		this.messageText = messageText;

		this.textSize = textSize;

		this.textAlpha = textAlpha;

		this.textDisplayDuration = textDisplayDuration;

		this.textFadingDuration = textFadingDuration;

		this.displayTimer = 0;

		// With alpha 1, a 0.25-second display and a 0.75-second fade, alpha drops at about 1.33
		// per second. UpdateData first returns false just after one second.
		this.fadingSpeed = textAlpha / textFadingDuration;

		this.previousTime = Time.time;
	}

	public virtual bool UpdateData()
	{
		// Elapsed time comes from Time.time since the last call, not from the frame delta.
		var deltaTime = Time.time - previousTime;

		displayTimer += deltaTime;

		if (displayTimer > textDisplayDuration)
			if (textAlpha > 0)
				textAlpha -= fadingSpeed * deltaTime;
			else
				return false;

		previousTime = Time.time;

		return true;
	}

	public new virtual void Main()
	{
	}
}
