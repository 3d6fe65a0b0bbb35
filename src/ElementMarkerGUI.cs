/*
 * Shows the texture for the owner's current element, finding the ElementMarker once the owner
 * exists and then picking a texture by the element's integer value each frame.
 */
using UnityEngine;
public class ElementMarkerGUI : MonoBehaviour {
	
	public PlayerStatus playerStatus;

	public ElementMarker elementMarker;
	
	public Texture2D[] currentElement;
	public ElementMarkerGUI()
	{}
	
	public virtual void Update()
	{
		if((playerStatus.GetOwnerObject()!=null))
		{
			if((elementMarker==null))
			{
				elementMarker=(ElementMarker)playerStatus.GetOwnerObject().GetComponentInChildren(typeof(ElementMarker));
			}
		}
		else
		{
			return;
		}
		// currentElement needs an entry at every integer value the element can take, in enum
		// order.
		guiTexture.texture=currentElement[(int)elementMarker.GetCurrentElement()];
	}
	
}
