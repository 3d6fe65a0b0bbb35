using UnityEngine;

public class RocketEnabler : MonoBehaviour {

	/// <summary>
	/// Turns emission on or off for the child named "Particle System".
	/// </summary>
	public virtual void activateRocket(bool activate)
	{
		gameObject.transform.Find("Particle System").particleEmitter.emit = 
			activate;
	}

	#region Motherfucking junk
	public virtual void Main ()
	{}
	#endregion

}
