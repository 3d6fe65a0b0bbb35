/*
 * When a Player-tagged collider enters, starts its MovementController's TouchSpringJump coroutine
 * with jumpHeight and 0.3, then plays the bounce animation and the sound. The player needs a
 * MovementController in its children.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(AudioSource) )]
[RequireComponent(typeof(SphereCollider) )]
public class SpringCoil : MonoBehaviour
{
	private MovementController movementController;
	public float jumpHeight;

	public SpringCoil() => jumpHeight = 1.5f;

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Player") return;

		var movementController = other.gameObject.GetComponentInChildren<MovementController>();

		movementController.StartCoroutine_Auto(movementController.TouchSpringJump(jumpHeight, 0.3f));

		animation.Play("bounce");

		audio.Play();
	}
	public new virtual void Main()
	{
	}
}
