using UnityEngine;
using System.Collections;

/// <summary>
/// Invulrable effect. Require for each player.
/// </summary>

[System.Serializable]
public class InvulrableEffect : MonoBehaviour {
	
	public GameObject ownerObject;
	public Renderer[] bodyRenderers;
	public bool flashing;
	
	public float flashInterval = 3;
	public float delayBeforeFlashing = 1;
	public float intervalBetweenFlashing = 0.06f;
	
	private Transform thisTransform;
	// Counts the flashing timers started, so only the latest one ends the flashing.
	private int flashingCount;
	
	public void Awake () {
		thisTransform = transform;
		// Expects to sit under the player object, which becomes the owner.
		ownerObject = thisTransform.parent.gameObject;
	}
	
	public void Start () {
		// Replaces any renderers set in the inspector with every renderer under this object.
		bodyRenderers = gameObject.GetComponentsInChildren<Renderer>();
	}
	
	public UnityScript.Lang.Array GetBodyRenderers( GameObject[] bodys )
	{
		UnityScript.Lang.Array bodyRenderers = new UnityScript.Lang.Array();
		foreach( GameObject body in bodys )
			bodyRenderers.Add( body.renderer );
		
		return bodyRenderers;
	}
	
	public IEnumerator OnTeleporting()
	{
		// Stopped by name to match the start by name below, so a new teleport restarts the
		// flashing.
		StopCoroutine("FlashRenderers");
		
		yield return new WaitForSeconds( delayBeforeFlashing );
		
		
		// The owner is tagged InvuPlayer only while flashing, then returns to Player.
		ownerObject.tag = "InvuPlayer";
		yield return StartCoroutine("FlashRenderers", flashInterval);
		ownerObject.tag = "Player";
	}
	
	public IEnumerator SetFlashing(bool flashing, float interval)
	{
		this.flashing = flashing;
		int count = ++flashingCount;
		yield return new WaitForSeconds(interval);
		// Flips the flag back after the interval, which ends the loop in FlashRenderers; a timer
		// of an earlier teleport leaves the new flashing running.
		if (count == flashingCount)
			this.flashing = !flashing;
	}
	
	public IEnumerator FlashRenderers (float flashInterval)
	{
		StartCoroutine_Auto (SetFlashing(true, flashInterval));
		
		while (flashing) {
			foreach (Renderer thisRenderer in bodyRenderers)
				thisRenderer.enabled = !thisRenderer.enabled;
			
			yield return new WaitForSeconds(intervalBetweenFlashing);
		}
		
		// Toggling can end with some renderers hidden, so all are shown again.
		foreach (Renderer thisRenderer in bodyRenderers)
			thisRenderer.enabled = true;
	}
}
