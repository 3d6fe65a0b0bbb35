/*
 * Sets a target frame rate of 60 when the component wakes.
 */
using UnityEngine;

[System.Serializable]
public class Limiter : MonoBehaviour
{
	public Limiter()
	{
	}

	public virtual void Awake() => Application.targetFrameRate = 60;
	
	public new virtual void Main()
	{
	}
}
