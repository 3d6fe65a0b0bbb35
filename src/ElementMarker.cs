/*
 * Tracks a player's current element, shows its mark and receives element hits from spells. Each
 * hit plays a sound, replaces any effect of the same type, and activates it with the
 * rock-paper-scissors outcome of the attacker's element against the current element. The client
 * owning this marker's network view also shakes the camera, spawns orbs on every client and drags
 * the owner back by the attacker's knock-back stat. Sudden-death notifications multiply orb counts
 * until the game resets.
 */
using UnityEngine;
[System.Serializable]
public class ElementMarker : MonoBehaviour {
	
	public ElementTypes currentElement = ElementTypes.Fire;
	
	/**
	 Element Mark Canvas
	 1 - Fire Mark
	 2 - Water Mark
	 3 - Wood Mark
	**/
	
	public Transform [] elementPrefab;
	/// <summary>
	/// Indexed by the ElementTypes value passed to AddElementMark, in step with hitSound.
	/// </summary>
	public Transform [] elementEffect;
	
	public Transform currentElementMark;
	public Transform ownerObject; //Who own this element spell??
	
	public float offsetX ;
	public float offsetY ;
	public float offsetZ ;
	
	public ElementResult result;
	
	public CameraShake camareShakeScript;
	
	public Wallet wallet;
	
	public bool suddenDeathMode;
	public float suddentDeathMultiplier = 2;
	/// <summary>
	/// Fraction of the knock-back value that is passed to DragForward as the blind time.
	/// </summary>
	public float knockBackSkillHeighValueMultiplier = 0.75f;
	
	public AudioClip [] hitSound;
	private Transform thisTransform;
	GameObject attacker;
	
	public void Awake(){
		thisTransform = transform;
	
	 if( currentElementMark != null )
	 	Destroy(currentElementMark.gameObject); //Destroy the mark to avoid duplication
	 
	 // The player starts with the fire mark, placed 0.25 above the marker and parented to it so it
	 // moves with the player.
	 currentElementMark = (Transform)Instantiate (elementPrefab[0], transform.position + new Vector3(0,0.25f,0), transform.rotation);
	 currentElementMark.transform.parent = thisTransform;
	
	 currentElement = ElementTypes.Fire;
	 
	 NotificationCenter.DefaultCenter().AddObserver(this,"OnSuddenDeath");
	 NotificationCenter.DefaultCenter().AddObserver(this,"OnGameReset");
	 
	}
	 
	public void OnSuddenDeath(Notification notification){
		 suddenDeathMode = true;
	}
	 
	public void OnGameReset(Notification notification){
		 suddenDeathMode = false;
	}
	 
	public void Start(){
		// ownerObject must be assigned before Start, because the wallet, orb factory and movement
		// controller are all looked up under it.
		wallet = (Wallet) ownerObject.GetComponentInChildren(typeof(Wallet));
	}
	
	//Get the attacker
	public GameObject GetAttacker(string attackerName){
		GameObject foundObject = GameObject.Find(attackerName);
		// When no object has that name, the previously found attacker is returned; this is null
		// before any lookup has succeeded.
		if (!foundObject)
			Debug.Log("Attacker not found, something wrong");
		else
			attacker = foundObject;
		return attacker;
	}
	 
	//Determine how many orb will released
	public int GetOrbAmmount (ElementTypes elementType, GameObject attacker, Controller controller){
		// Caches the outcome in the result field, as AddElementMark does for the effect.
		result = GetCombatResult (elementType, currentElement);
		
		Buff buff = (Buff) attacker.GetComponentInChildren(typeof(Buff));

		int ammount = 0;
		// Random.Range with integers excludes the upper bound, so Defeat gives 1 to 5 orbs, Draw 6
		// to 8 and Victory 9 or 10.
		switch (result) {
		case ElementResult.Defeat:
			ammount = Random.Range(1,6);
			break;
		case ElementResult.Draw:
			ammount = Random.Range(6,9);
			break;
		case ElementResult.Victory:
			ammount = Random.Range(9,11);
			break;
		}
        
		// The damage modifier is added before truncation: a Victory roll of 9 with modifier 1.5
		// gives 10, DoubleDamage makes it 20, and sudden death with the default multiplier makes
		// it 40.
		ammount = (int) (ammount + controller.GetCurrentSkillUpgradeStat().GetDamageModifier());
		
		if (buff.GetCurrentPowerUpState() == PowerUpType.DoubleDamage)
			ammount *=2;
	
		if (suddenDeathMode)
			ammount = (int) (ammount * suddentDeathMultiplier);
		
		return ammount;
		
	}
	 
	public void SetCurrentElement(ElementTypes currentElement){
	 	this.currentElement = currentElement;
	}
	
	public ElementTypes GetCurrentElement(){
		return currentElement;
	}
	 //this function will be called by a spell when he touches a player
	[RPC]
	public void AddElementMark (int elementType, Vector3 elementSpellLocation, string attackerName) {
	
		// Element types outside the range of the sound or effect arrays are ignored instead of
		// being used as an index.
		if (elementType < 0 || elementType >= hitSound.Length || elementType >= elementEffect.Length)
			return;
	
		audio.clip = hitSound[elementType]; 
		audio.Play();
		// Removes an effect of the same type already on this player, so a repeat hit restarts the
		// effect instead of stacking it.
		DeleteExistEffect(elementEffect[elementType].name);
		
		
		Transform effectObject = (Transform) Instantiate (elementEffect[elementType], transform.position + new Vector3(offsetX,offsetY,offsetZ), transform.rotation);
		effectObject.transform.parent = thisTransform;
		ElementEffect elementEffectScript = (ElementEffect) effectObject.GetComponent(typeof(ElementEffect));
		
		
		GameObject attacker = GetAttacker (attackerName);
		result = GetCombatResult ((ElementTypes) elementType, currentElement);
		// Activate runs straight after instantiation and so before the effect's Start, which
		// depends on the root and lifeSpan that Activate sets.
		elementEffectScript.Activate (result, attacker);
		
		// Every client shows the mark and the effect, but only the client owning this network view
		// applies orbs, camera shake and knock-back, so these are not repeated on every client.
		if (networkView.isMine)
		{
			Controller attackerScript = PocoGame.GetController ( (ElementTypes) elementType , attacker);  //get the script of the attacker

            
			OrbFactory ownerOrbFactory = (OrbFactory) ownerObject.GetComponentInChildren (typeof(OrbFactory));
			int orbAmmount = GetOrbAmmount ( (ElementTypes) elementType, attacker, attackerScript);
			
			camareShakeScript.SetShakeNow(true);
			
			// SpawnOrb is run here and sent to the other clients, so all of them create the same
			// number of orbs.
			if (orbAmmount > 0) {
				ownerOrbFactory.SpawnOrb (attackerName,orbAmmount);
				ownerOrbFactory.networkView.RPC("SpawnOrb", RPCMode.Others, attackerName, orbAmmount);
			}
			
			
			float knockBackSKillValue = GetKnockBackSkillValue (attackerScript);
			// With a knock-back value of 4 and the default multiplier of 0.75, the blind time is
			// 3.
			float blindTimeValue = knockBackSKillValue * knockBackSkillHeighValueMultiplier;
			MovementController movementControllerScript = (MovementController)ownerObject.GetComponentInChildren(typeof(MovementController));//current script
			movementControllerScript.DragForward(elementSpellLocation, knockBackSKillValue, blindTimeValue);
		}
	}
	
	public float GetKnockBackSkillValue (Controller controller){
		return controller.GetCurrentSkillUpgradeStat().GetKnockBackModifier() ;
	}
	 //this will be called by a player when he switches his element
	public void SwitchElement(ElementTypes elementType){
	 	
	 if( currentElementMark != null )
	 	Destroy(currentElementMark.gameObject); //Destroy the mark to avoid duplication
	 
	 // elementPrefab is indexed by the ElementTypes value, so its order must match the enum.
	 currentElementMark = (Transform)Instantiate (elementPrefab[ (int) elementType], transform.position + new Vector3(0,0.25f,0), transform.rotation);
	 currentElementMark.transform.parent = transform;
	 currentElement = elementType;
	 
	}
	
	public void DeleteExistEffect(string effectName){
		// Instantiated copies carry Unity's (Clone) suffix, so the prefab name needs it to match
		// the spawned effect.
		effectName +="(Clone)";
		
		foreach(Transform currentEffect in thisTransform){
			if (currentEffect.name.Equals(effectName)){
				Destroy(currentEffect.gameObject);
			}
		}
	}
	[RPC]
	public void DeleteAllEffect(string effectName){
		foreach(Transform currentEffect in thisTransform){
			if (currentEffect.name.Equals(effectName)){
				Destroy(currentEffect.gameObject);
			}
		}
	}
	
	//This is a type converter
	//Convert element rock,paper,scissor into element result
	
	public ElementResult GetCombatResult(ElementTypes elementA, ElementTypes elementB){
		// Starts as Defeat, so any pairing not matched below counts as a loss for elementA; equal
		// elements are set to Draw after the switch. For example, Fire against Wood gives Victory
		// and Fire against Water gives Defeat.
		ElementResult result = ElementResult.Defeat;
		switch (elementA) {
        case ElementTypes.Fire:
                if (elementB == ElementTypes.Wood)
                    result = ElementResult.Victory;
                else if (elementB == ElementTypes.Water)
                    result = ElementResult.Defeat;
			
			break;
		
            case ElementTypes.Water:
                if (elementB == ElementTypes.Fire)
                    result = ElementResult.Victory;
				else if (elementB == ElementTypes.Wood)
                    result = ElementResult.Defeat;
                break;

            case ElementTypes.Wood:
                if (elementB == ElementTypes.Water)
                    result = ElementResult.Victory;
                else if (elementB == ElementTypes.Fire)
                    result = ElementResult.Defeat;
                break;

		}
		if (elementA == elementB)
			result = ElementResult.Draw;

		return result;
	}
	public void Main(){}
}
