/*
 * Syncs the Dash jetpack state as an int. The writing side sends its state, and the reading side
 * overwrites its local Dash state with it.
 */
using UnityEngine;

public class NetworkDashSync : MonoBehaviour {
	
	public virtual void OnSerializeNetworkView (BitStream stream, NetworkMessageInfo info)
	{
		int serverControllerState = 0;
		if(stream.isWriting == true)
		{
			serverControllerState = (int)((Dash)GetComponent(typeof(Dash))).GetCurrentJetPackState();
			
			stream.Serialize(ref serverControllerState);
		}
		
		else
		{
			stream.Serialize (ref serverControllerState);
			
			((Dash)GetComponent(typeof(Dash))).SetCurrentJetPackState((JetPackState)serverControllerState);
		}
		
	}

	#region Motherfucking junk
	public virtual void Main ()
	{}
	#endregion

}
