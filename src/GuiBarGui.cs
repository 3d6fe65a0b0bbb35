/*
 * Base class for the HUD bars. Subclasses set currentNumber and maxNumber and then call this
 * Update, which scales the ratio to a pixel width and eases the texture's pixelInset width toward
 * it.
 */
using UnityEngine;

public class GuiBarGui : MonoBehaviour {
	
	public float currentNumber = 100;
	
	public float maxNumber = 100;
	
	public float maxPixel = 330;
	
	public float targetPixel;
	
	public PlayerStatus playerStatus;
	
	public float smoothTime =0.3f;
	
	public bool reverseMode;
	
	private float pVelocity = 0.0f;
	
	public GuiBarGui()
	{
		
	}
	
	public virtual void Update()
	{
		// For example, 50 of 100 with maxPixel 330 gives 165; a maxNumber of zero makes the float
		// division infinite or NaN.
		targetPixel=( maxPixel*currentNumber/maxNumber);
		if(!reverseMode)
		{
			// In normal mode the width is capped at maxPixel when current exceeds max.
			if((targetPixel >= maxPixel))
			{
				targetPixel=maxPixel;
			}
		}
		else
		{
			if((targetPixel <= maxPixel))
			{
				targetPixel=maxPixel;
			}
			else if((targetPixel > 0))
			{
				targetPixel=0;
			}
		}
		Rect pixelInset=guiTexture.pixelInset;
		// pVelocity holds SmoothDamp's velocity between frames.
		pixelInset.width=Mathf.SmoothDamp(pixelInset.width,targetPixel, ref pVelocity, smoothTime);
		guiTexture.pixelInset=pixelInset;
	}
	
	public	virtual void SetMaxNumber(float maxNumber)
	{
		this.maxNumber=maxNumber;
	}
}
