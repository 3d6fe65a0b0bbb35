/*
 * Tracks a player's experience and derives a level from it, with each level costing more and the
 * level capped at maxLevel. GainExperience adds experience and recomputes the level. On a level
 * change it counts a skill point, spawns a level-up effect on every client and broadcasts
 * OnLevelUp to the ElementHub object. OnGameReset puts experience and level back to their starting
 * values.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PocoExperience : MonoBehaviour {
	
	public int experience;
	public int currentPocoLevel = 1;
	public int maxLevel = 10;
	public int previousPocoLevel = 1;
	public int totalSkillPoint;
	public ElementHub elementHub;
	public Transform levelUpEffect;
	public string levelUpMessage = "You gained one level, please choose your element to upgrade!";
	
	private Transform thisTransform;
	
	public virtual void Awake() {
		thisTransform = transform;
		NotificationCenter.DefaultCenter().AddObserver(this, "OnGameReset");
	}
	
	/// <summary>
	/// Subtracts the cost of every level below the current one: at level 3 with 70 experience, 70 -
	/// 24 - 36 leaves 10.
	/// </summary>
	public virtual int GetExperienceForThisLevel() {
		int currentExperience = experience;
		
		for (int i = 1; i < currentPocoLevel; i++) {
			int requiredExperience = GetExperienceRequiredToLevelUp(i);
			currentExperience = currentExperience - requiredExperience;
		}
		
		return currentExperience;
	}
	 
	public virtual int GetExperienceRequiredToLevelUp(int currentPocoLevel) {
		// The cost for level L is (2L)² + 20, which gives 24 for level 1, 36 for level 2 and 56
		// for level 3.
		return (int)(Mathf.Pow(currentPocoLevel * 2, 2f) + 20);
	}
	
	public virtual int GetExperienceRequiredToLevelUp() {
		return (int)(Mathf.Pow(currentPocoLevel * 2, 2f) + 20);
	}
	
	/// <summary>
	/// Nothing is gained at the cap, and a call that crosses several levels still counts one skill
	/// point.
	/// </summary>
	public virtual void GainExperience(float gainedExperience) {
		if (currentPocoLevel == maxLevel)
			return;
		
		experience = (int)(experience + gainedExperience);
		currentPocoLevel = GetPocoLevel(this.experience);
		
		if (previousPocoLevel != currentPocoLevel) {
			totalSkillPoint++;
			networkView.RPC("SpawnLevelUpEffect", RPCMode.All);
			GetElementHub().BroadcastMessage("OnLevelUp");
		}
		previousPocoLevel = currentPocoLevel;
	}
	
	public virtual bool IsReachMaxLevel() {
		return (currentPocoLevel >= maxLevel);
	}
	
	public virtual void OnGameReset(Notification notification) {
		experience = 0;
		currentPocoLevel = 1;
		previousPocoLevel = 1;
	}
	
	[RPC]
	public virtual void SpawnLevelUpEffect() {
		Transform levelUpEffectObj = (Transform)Instantiate(levelUpEffect, thisTransform.position, thisTransform.rotation);
		levelUpEffectObj.transform.parent = thisTransform;
	}
	
	public virtual ElementHub GetElementHub() {
		if (!elementHub) {
			// Found once by the GameObject name ElementHub and then cached; if that object has no
			// ElementHub component, a message is logged and null is returned.
			ElementHub hub = (ElementHub)GameObject.Find("ElementHub").GetComponent(typeof(ElementHub));
			if (!hub) {
				Debug.Log("Can't find any element hub");
			} else {
				elementHub = hub;
			}
		}
		return elementHub;
	}
	
	public virtual int GetPocoLevel(float experience) {
		// Walks levels from 1, subtracting each cost until experience goes negative; that level is
		// the result, capped at maxLevel.
		if (currentPocoLevel < maxLevel) {
			// With 30 experience: 30 - 24 leaves 6, then 6 - 36 goes negative at i = 2, so the
			// level is 2; with 0 experience the level is 1.
			int currentExperience = (int)experience;
			int i = 0;
			while (true) {
				i++;
				int requiredExperience = GetExperienceRequiredToLevelUp(i);
				currentExperience = currentExperience - requiredExperience;
				if (currentExperience < 0) {
					currentPocoLevel = Mathf.Min(i, maxLevel);
					break;
				}
			}
		}
		return currentPocoLevel;
	}
	
	public virtual int GetCurrentPocoLevel() {
		return currentPocoLevel;
	}
		
}
