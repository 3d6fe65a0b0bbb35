/*
 * Component that stores the current game mode state for other code to read or replace through its
 * getter and setter.
 */
using UnityEngine;

[System.Serializable]
public class GameMode : MonoBehaviour
{
	public GameModeState currentGameMode;

	public GameMode()
	{
	}
	#region  GetterAndSetter 

	public virtual void SetCurrentGameMode(GameModeState currentGameMode) => this.currentGameMode = currentGameMode;

	public virtual GameModeState GetCurrentGameMode() => currentGameMode;

	#endregion
	public new virtual void Main()
	{
	}
}
