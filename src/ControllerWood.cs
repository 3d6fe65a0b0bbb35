/*
 * Uses the base Controller's casting and levels unchanged.
 */
using UnityEngine;

public class ControllerWood : Controller {

	#region Motherfucking junk
	public override void Main ()
	{}
	#endregion

}
