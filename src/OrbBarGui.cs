/*
 * Feeds the shared bar with the owner's orb count against the number of orbs the GameManager
 * requires to win. The Wallet and that target are read once, when the owner first appears.
 */
using UnityEngine;
public class OrbBarGui : GuiBarGui {
	
	public Wallet walletScript;
	
	public OrbBarGui()
	{}
	
	public override void Update()
	{
		if((playerStatus.GetOwnerObject()!=null))
		{
			if((walletScript==null))
			{
				walletScript=(Wallet)playerStatus.GetOwnerObject().GetComponentInChildren(typeof(Wallet));
				maxNumber=GameManager.instance.GetOrbNumRequiredToWin();
			}
		}
		else
		{
			return;
		}
		currentNumber=walletScript.GetCurrentOrb();
		base.Update();
	}
	
}
