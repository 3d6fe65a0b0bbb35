/*
 * Quest for reloads on element transformation that keeps the quest RPC layout. Of its RPC methods,
 * only UpgradeQuest changes anything: it upgrades the medal on the named player's quest component.
 * Its status text carries no progress figure.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ReloadTransformationQuest : Quest {
	public ReloadTransformationQuest() : base() {}
	public override void Initialize(GameObject medalComponent, ArrayList questData){
		base.Initialize(medalComponent, questData);
	}
	
	public virtual void Update(){
		if (isStarted){
			
		}
	}
	
	public override void SetOwner(GameObject ownerObject){ 
		base.SetOwner(ownerObject);
	}
	
	public override string GetStatusInString(){
		Medal medal = GetCurrentMedal();
		
		string rightSide = string.Empty;
		
		// rightSide stays empty, so the text ends at " : " plus " - Done" when finished; "In A
		// Row" is inserted only for in-a-row medals.
		return "Active Reload On Element Transformation " + ((medal.IsInARow())? "In A Row" : string.Empty ) + " ( " + GetCurrentMedal().GetMedalTypeName() + " ) : " + rightSide + ((GetCurrentState() == QuestState.Done)? " - Done" : string.Empty);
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
	public virtual void AchieveQuest(string ownerName){
		if (Network.isServer){
		}
	}
	
	[RPC]
	public virtual void UpgradeQuest(string ownerName){
		// Uses the component found under the named player, so every peer that receives the RPC
		// upgrades the same player's quest.
		GameObject playerObj = GameObject.Find(ownerName);
		ReloadTransformationQuest currentQuest = (ReloadTransformationQuest) playerObj.GetComponentInChildren(typeof(ReloadTransformationQuest));
		currentQuest.UpgradeMedal();
	}
	
	[RPC]
	public virtual void SynchronizeValues(string ownerName, int activeReloadCount, int activeReloadCountInARow){
		if (!Network.isServer){
		}
	}

	public override void Main (){

	}
}
