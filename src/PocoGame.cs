/*
 * Static lookups of components on a player GameObject. Both log a message and return null when the
 * lookup fails.
 */
using UnityEngine;

[System.Serializable]
public static class PocoGame
{
	public static string GetPlayerName(GameObject playerObject)
	{
		Player_CameraRelative playerCameraRel;

		try
		{
			// Any exception, such as a missing Player_CameraRelative component, is caught and
			// becomes null.
			playerCameraRel = (Player_CameraRelative)playerObject.GetComponentInChildren(typeof(Player_CameraRelative));

			return playerCameraRel.GetPlayerName();
		}
		catch (System.Exception)
		{
			Debug.Log("Unable to return player name, are you sure this is player game object?");

			return null;
		}
	}

	public static Controller GetController(ElementTypes elementControllerType, GameObject playerObject)
	{
		Controller playerController = null;

		// Fire, Water and Wood each select their own controller type. Any other element value
		// leaves the result null.
		switch (elementControllerType)
		{
			case (ElementTypes.Fire):
				playerController = (Controller)playerObject.GetComponentInChildren(typeof(ControllerFire));
				break;

			case (ElementTypes.Water):
				playerController = (Controller)playerObject.GetComponentInChildren(typeof(ControllerWater));
				break;

			case (ElementTypes.Wood):
				playerController = (Controller)playerObject.GetComponentInChildren(typeof(ControllerWood));
				break;
		}

		// Unity's bool conversion treats a missing or destroyed component as false.
		if (playerController) return playerController;

		Debug.Log("Can't find the correct controller, please look through the code");

		return null;
	}
	public static new void Main()
	{
	}
}
