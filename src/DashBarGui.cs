/*
 * Feeds the shared bar with the owner's dash fuel. The Dash component and its fuel capacity are
 * read once, then current fuel is set each frame before the base bar update.
 */
using UnityEngine;
public class DashBarGui : GuiBarGui {
	
	public Dash dashScript;
	public DashBarGui()
	{
	}
	
	public override void Update()
	{
		if((playerStatus.GetOwnerObject()!=null))
		{
			if((dashScript==null))
			{
				dashScript=(Dash)playerStatus.GetOwnerObject().GetComponentInChildren(typeof(Dash));
				maxNumber=dashScript.GetFuelCapacity();
			}
		}
		else
		{
			return;
		}
		currentNumber=dashScript.GetCurrentJetPackFuel();
		base.Update();
	}
}
