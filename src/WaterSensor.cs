/*
 * When anything enters the trigger, every peer spawns a splash at this sensor's own position
 * through an RPC. The entering object also receives an OnDropToWaterSensor broadcast, which
 * objects without that method ignore.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(NetworkView))]
public class WaterSensor : MonoBehaviour
{
	public GameObject waterSplashReference;

	public WaterSensor()
	{
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		networkView.RPC("SpawnWaterSplash", RPCMode.All, transform.position);

		other.gameObject.BroadcastMessage("OnDropToWaterSensor", SendMessageOptions.DontRequireReceiver);
	}

	[RPC()]
	public virtual void SpawnWaterSplash(Vector3 position) => Object.Instantiate(waterSplashReference, transform.position, Quaternion.identity);
	public new virtual void Main()
	{
	}
}
