/*
 * Base for status effects placed on a hit player. Activate finds the root object and takes the
 * duration from the attacker's upgrade stats, scaling it by the combat outcome if effectReward is
 * set. Subclasses apply the effect and later remove it, and DestroyGameObject removes it on every
 * client through the marker's RPC.
 */
using UnityEngine;

[System.Serializable]
public class ElementEffect : MonoBehaviour {
	
	public MovementController movementController;
	public ElementMarker elementMarker;
	public float lifeSpan=5;
	public float victoryRate=2;
	public float drawRate=1;
	public float loseRate=0.5f;
	public bool effectReward;
	public ElementTypes currentElementType;
	
	public GameObject root;

	public virtual void Activate(ElementResult elementResult, GameObject attacker){
		
		root = transform.root.gameObject;
		
		Controller controller = PocoGame.GetController(currentElementType, attacker);
		
		// The duration comes from the attacker's effect modifier, then the reward below scales it
		// by the hit's outcome.
		lifeSpan = controller.GetCurrentSkillUpgradeStat().GetEffectModifier();
		
		// With effectReward on and an effect modifier of 4, the effect lasts 2 seconds on Defeat,
		// 4 on Draw and 8 on Victory.
		if (effectReward) {
			switch (elementResult) {
			case ElementResult.Defeat:
				lifeSpan *= 0.5f;
				break;
			case ElementResult.Draw:
				break;
			case ElementResult.Victory:
				lifeSpan *= 2;
				break;
			}
		}
		
		enabled = true;

	}
	
	public virtual void DestroyGameObject(){
		// gameObject.name already carries the clone suffix, which is what DeleteAllEffect compares
		// against exactly.
		elementMarker.gameObject.networkView.RPC("DeleteAllEffect",RPCMode.All, gameObject.name);
	}
	
	public virtual void OnTeleporting(){
		Destroy(gameObject);
	}
	public void Main(){}
}
