/*
 * Resets this object's world rotation to identity every frame, so it stays unrotated when a parent
 * turns.
 */
using UnityEngine;

[System.Serializable]
public class ObjectWithFixRotation : MonoBehaviour
{
	private Transform thisTransform;

	public ObjectWithFixRotation()
	{
	}

	public virtual void Awake() => thisTransform = transform;

	public virtual void Update() => thisTransform.rotation = Quaternion.identity;
	
	public new virtual void Main()
	{
	}
}
