/*
 * Base behaviour for a spell object. Once set up with an owner and an upgrade model, it counts its
 * own age each frame and destroys itself after lifeSpan seconds. Subclasses extend Update and
 * SetupObject. The coroutine overload of SetupObject waits delayInterval seconds before playing
 * the sound, spawning the visual and enabling the spell.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(NetworkView))]
public class ElementBaseSpell : MonoBehaviour {
	//Owner Script
	public GameObject ownerObject;
	
	//0 = Fire, 1 = Water, 2 = wood
	public int spellElement;
	public bool isCurrentPlayer;
	
	public float multiplier = 1;
	public Transform visualPrefab;
	
	public float lifeSpan;
	public float timer;

	public UpgradeStatModel upgradeStatModel;

	public virtual void Update()
	{
		// Update runs only while the component is enabled, so the age is counted from the point
		// where either SetupObject sets enabled to true.
		timer += Time.deltaTime;
		if (timer > lifeSpan)
		  {
			DestroyThisGameObject(); 
		  }
	}
	
	public virtual void SetupObject (string ownerName, bool isCurrentPlayer, UpgradeStatModel upgradeStatModel)
	{
		ownerObject = GameObject.Find (ownerName);
		this.upgradeStatModel = upgradeStatModel;
		this.isCurrentPlayer = isCurrentPlayer;
		enabled = true;
	}
	
	public virtual IEnumerator SetupObject (string ownerName,  bool isCurrentPlayer, UpgradeStatModel upgradeStatModel, float delayInterval)
	{
		ownerObject = GameObject.Find (ownerName);
		this.upgradeStatModel = upgradeStatModel;
		this.isCurrentPlayer = isCurrentPlayer;
		
		yield return new WaitForSeconds(delayInterval);
		
		audio.Play();
		Instantiate(visualPrefab, transform.position, transform.rotation);
		
		enabled = true;
	}
	
	public virtual GameObject GetOwnerObject()
	{
		return ownerObject;
	}
	
	public virtual void DestroyThisGameObject()
	{
		Destroy (gameObject);	
	}
	
	public void Main(){}
}
