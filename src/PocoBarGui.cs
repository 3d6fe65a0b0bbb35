/*
 * Feeds the shared bar with the owner's current poco against its total. PocoBar and the total are
 * looked up once, when the owner first appears.
 */
using UnityEngine;

public class PocoBarGui : GuiBarGui {
	
	public PocoBar pocoBarScript;
	
	public PocoBarGui()
	{}
	
	public override void Update()
	{
		if((playerStatus.GetOwnerObject()!=null))
		{
			if((pocoBarScript==null))
			{
				pocoBarScript=(PocoBar)playerStatus.GetOwnerObject().GetComponentInChildren(typeof(PocoBar));
				maxNumber=pocoBarScript.GetTotalPoco();
			}
		}
		else
		{
			return;
		}
		currentNumber=pocoBarScript.GetCurrentPoco();
		base.Update();
	}
	
}
