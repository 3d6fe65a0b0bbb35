/*
 * For any collider entering this trigger, DropToDeathPlatform is broadcast to its GameObject and
 * all children. Receivers without that method are skipped.
 */
using UnityEngine;

[System.Serializable]
public class DeathPlatform : MonoBehaviour
{
	public DeathPlatform()
	{
	}

	public virtual void OnTriggerEnter(Collider other) => other.gameObject.BroadcastMessage("DropToDeathPlatform", SendMessageOptions.DontRequireReceiver);

	public new virtual void Main()
	{
	}
}
