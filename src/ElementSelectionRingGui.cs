/*
 * Slides a ring texture sideways to the selected element slot, easing its pixelInset x toward a
 * target each frame.
 */
using UnityEngine;

public class ElementSelectionRingGui : MonoBehaviour {
	
	private int currentSelection;
	
	private float targetX;
	
	public float smoothTime =0.3f;
	
	public float defaultStartX;
	
	public float distanceBetweenElement;
	
	private float pVelocity = 0.0f;
	
	public ElementSelectionRingGui(){}
	
	public virtual void Update()
	{
		// The target is linear in the selection; with defaultStartX 10 and distanceBetweenElement
		// 40, selection 2 targets 90.
		targetX=( (currentSelection)*distanceBetweenElement+defaultStartX);
		// SmoothDamp updates pVelocity, so it must live in a field to carry across frames.
		float tempX = Mathf.SmoothDamp(guiTexture.pixelInset.x,targetX,ref pVelocity, smoothTime);
		Rect temp;
		temp=guiTexture.pixelInset;
		temp.x=tempX;
		guiTexture.pixelInset=temp;
	}
	
	public	virtual void SetCurrentSelection(int currentSelection)
	{
		this.currentSelection=currentSelection;
	}
	
}
