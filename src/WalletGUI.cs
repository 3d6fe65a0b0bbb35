/*
 * Shows the wallet's current orb count as text each frame while a wallet is assigned.
 */
using UnityEngine;
public class WalletGUI : MonoBehaviour {
	
	public Wallet wallet;
	
	public GUIText text;
	
	public WalletGUI()
	{}
	
	public virtual void Update()
	{
		if((wallet!=null))
		{
			text.text=("Current Orb is "+wallet.GetCurrentOrb());
		}
	}
}
