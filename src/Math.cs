using System;

/// <summary>
/// Number helpers. This global class hides System.Math inside the game's own code.
/// </summary>
[Serializable]
public class Math
{
	// Rounds to the given number of decimal places, e.g. (3.14159, 2) gives 3.14.
	public static float GetDecimalPlace(float value, int places)
	{
		return (float)System.Math.Round(value, places, MidpointRounding.AwayFromZero);
	}
}
