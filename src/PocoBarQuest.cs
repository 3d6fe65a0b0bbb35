/*
 * Poco bar medal quest with the same server-confirmed flow as the jet pack quest, but it tracks
 * only the owner's PocoBar activation count. SetOwner finds the PocoBar on the owner's
 * "PocoBarComponent" child. Each started Update compares that count with the current medal's
 * amount and, on a match, routes AchieveQuest to the server. The server broadcasts the count,
 * re-checks it, and on success has every peer upgrade the named player's medal through
 * UpgradeQuest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PocoBarQuest : Quest {
	/// <summary>
	/// Assigned in SetOwner and null before then; Update and GetStatusInString read it.
	/// </summary>
	private PocoBar pocoBarObj;
	
	public PocoBarQuest() : base() {}
	public override void Initialize(GameObject medalComponent, ArrayList questData){
		base.Initialize(medalComponent, questData);
	}
	
	public virtual void Update(){
		if (isStarted){
			// went to this statement only player wants to upgrade medal
			if (isQuestAchieved(pocoBarObj, GetCurrentMedal())){
				if (Network.isServer)
					StartCoroutine(AchieveQuest(ownerObject.name));
				else
					networkView.RPC("AchieveQuest", RPCMode.Server, ownerObject.name);
			}
		}
	}
	
	public override void SetOwner(GameObject ownerObject){
		base.SetOwner(ownerObject);
		// If the "PocoBarComponent" child is missing, GameObject.Find returns null and
		// GetComponent throws.
		pocoBarObj = (PocoBar) GameObject.Find(this.ownerObject.name + "/PocoBarComponent").GetComponent(typeof(PocoBar));
	}
	
	public override string GetStatusInString(){
		Medal medal = GetCurrentMedal();
		
		int amount = medal.GetAmount();
		string leftSide = string.Empty;
		string rightSide = string.Empty;
		
		leftSide = "Activate Poco Frenzy ";
		// Progress is shown as count / amount, so 2 activations against an amount of 5 reads "2 /
		// 5".
		rightSide = pocoBarObj.GetActiveCount() + " / " + amount;
		
		return leftSide + " ( " + medal.GetMedalTypeName() + " ) : " + rightSide + ((GetCurrentState() == QuestState.Done)? " - Done" : string.Empty);
	}
	
	public override void UpgradeMedal(){
		base.UpgradeMedal();
	}
	
	public override void SetCurrentState(QuestState currentState){
		base.SetCurrentState(currentState);
	}
	
	public override QuestState GetCurrentState(){
		return base.GetCurrentState();
	}

	[RPC]		
	public virtual bool isQuestAchieved(PocoBar pocoBar, Medal medal){
		int amount = medal.GetAmount();
		// Only an exact match passes: with amount 5, counts of 4 and 6 both fail.
		return (pocoBar.GetActiveCount() == amount);
	}
	
	[RPC]
	public virtual IEnumerator AchieveQuest(string ownerName){
		GameObject playerObj = GameObject.Find(ownerName);
		PocoBar pocoBar = (PocoBar) playerObj.GetComponentInChildren(typeof(PocoBar));
		Medal currentMedal = ((PocoBarQuest)playerObj.GetComponentInChildren(typeof(PocoBarQuest))).GetCurrentMedal();
		
		if (Network.isServer){
			// The count goes to all peers before the re-check, so clients get the server's value
			// even when the check fails.
			networkView.RPC("SynchronizeValues", RPCMode.All, ownerName, pocoBar.GetActiveCount());
			if (isQuestAchieved(pocoBar, currentMedal)){
				networkView.RPC("UpgradeQuest", RPCMode.All, ownerName);
				yield return new WaitForSeconds(2);
			}
			else
				Debug.Log("Trying to cheat?");
		}
	}
	
	[RPC]
	public virtual void UpgradeQuest(string ownerName){
		GameObject playerObj = GameObject.Find(ownerName);
		PocoBarQuest currentQuest = (PocoBarQuest) playerObj.GetComponentInChildren(typeof(PocoBarQuest));
		currentQuest.UpgradeMedal();
	}
	
	[RPC]
	public virtual void SynchronizeValues(string ownerName, int activeCount){
		// Logs on every receiver, the server included, before the client-only overwrite below.
		Debug.Log(ownerName + "," + activeCount);
		if (!Network.isServer){
			GameObject playerObj = GameObject.Find(ownerName);
			PocoBar pocoBar = (PocoBar) playerObj.GetComponentInChildren(typeof(PocoBar));
			pocoBar.SetActiveCount(activeCount);
		}
	}
	
	public override void Main (){
	
	}
}
