using System;

/// <summary>
/// How a value moves from its start to its end over a fade: at an even pace, starting slowly,
/// ending slowly, or both.
/// </summary>
[Serializable]
public enum EaseType
{
	linear,
	easeIn,
	easeOut,
	easeInOut
}
