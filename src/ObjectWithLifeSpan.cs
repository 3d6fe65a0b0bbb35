/*
 * Destroys its GameObject once the accumulated frame time exceeds lifeSpan, which defaults to one
 * second.
 */
using UnityEngine;

[System.Serializable]
public class ObjectWithLifeSpan : MonoBehaviour
{
	public float timer;

	public float lifeSpan;

	public ObjectWithLifeSpan() => lifeSpan = 1;

	public virtual void Update()
	{
		timer += Time.deltaTime;

		if (timer <= lifeSpan) return;

		Object.Destroy(gameObject);
	}
	
	public new virtual void Main()
	{
	}
}
