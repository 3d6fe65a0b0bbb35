/*
 * Jet pack medal quest that watches the owner's Dash component and asks the server to confirm
 * progress. SetOwner must run first to find the Dash child; StartQuest then copies the current
 * medal's time into Dash. While the quest is started, each Update checks the current medal
 * locally. When it is met, a server runs AchieveQuest itself and a client sends it to the server
 * as an RPC. The server re-checks against the named player's components, broadcasts its Dash
 * counters, and on success broadcasts UpgradeQuest so every peer advances that player's medal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class JetPackQuest : Quest {
	/// <summary>
	/// Dash component on the owner's "DashComponent" child, assigned in SetOwner and null before
	/// then; Update, StartQuest and GetStatusInString all read it.
	/// </summary>
	private Dash dashObj;
	
	public JetPackQuest() : base() {}
	public override void Initialize(GameObject medalComponent, ArrayList questData){
		base.Initialize(medalComponent, questData);
	}
	
	public virtual void Update(){
		// activated all medal require Dash
		
		if (isStarted){
			// went to this statement only player wants to upgrade medal
			if (isQuestAchieved(dashObj, GetCurrentMedal())){
				if (Network.isServer)
					StartCoroutine(AchieveQuest(ownerObject.name));
				else
					networkView.RPC("AchieveQuest", RPCMode.Server, ownerObject.name);
			}
		}
	}
	
	public override void SetOwner(GameObject ownerObject){
		base.SetOwner(ownerObject);
		// Looks the child up by the scene path owner name + "/DashComponent". If no such object
		// exists, GameObject.Find returns null and the GetComponent call throws.
		dashObj = (Dash) GameObject.Find(this.ownerObject.name + "/DashComponent").GetComponent(typeof(Dash));
	}
	
	public override void StartQuest(){
		base.StartQuest();
		// UpgradeQuest repeats this after each upgrade, so Dash keeps the time of whichever medal
		// is current.
		dashObj.SetTimeForARow(GetCurrentMedal().GetTimeInSeconds());
	}
	
	public override string GetStatusInString(){
		Medal medal = GetCurrentMedal();
		
		int amount = medal.GetAmount();
		float time = medal.GetTimeInSeconds();
		string leftSide = string.Empty;
		string rightSide = string.Empty;
		
		// For example, an in-a-row medal with time 5 and amount 3, after 2 activations, gives
		// "Activate Jet Pack for at least 5 second(s)" and "2 / 3"; other medals compare total
		// active time with the medal's seconds.
		if (medal.IsInARow()){
			leftSide = "Activate Jet Pack for at least " + time + " second(s)";
			rightSide = dashObj.GetActiveTimeCount() + " / " + amount;
		}else{
			leftSide = "Total Time of Jet Pack Activation";
			rightSide = Math.GetDecimalPlace(dashObj.GetActiveTime(), 2) + " / " + time;
		}
		
		// Both branches build the same layout: the left side, the medal type name in parentheses,
		// the progress, and " - Done" once the state is Done.
		return (!medal.IsInARow()) ? 
			leftSide + " ( " + GetCurrentMedal().GetMedalTypeName() + " ) : " + rightSide + ((GetCurrentState() == QuestState.Done)? " - Done" : string.Empty) :
			leftSide + " ( " + GetCurrentMedal().GetMedalTypeName() + " ) : " + rightSide + ((GetCurrentState() == QuestState.Done)? " - Done" : string.Empty);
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
	public virtual bool isQuestAchieved(Dash dash, Medal medal){
		int amount = medal.GetAmount();
		float time = medal.GetTimeInSeconds();
		// An in-a-row medal needs the count to equal amount exactly: with amount 3, a count of 3
		// passes but 2 or 4 do not. Otherwise total active time must reach the medal's seconds, so
		// 10.5 passes against 10.
		return (medal.IsInARow() && dash.GetActiveTimeCount() == amount) || (!medal.IsInARow() && dash.GetActiveTime() >= time);
	}
	
	[RPC]
	public virtual IEnumerator AchieveQuest(string ownerName){
		GameObject playerObj = GameObject.Find(ownerName);
		Dash dash = (Dash) playerObj.GetComponentInChildren(typeof(Dash));
		Medal currentMedal = ((JetPackQuest)playerObj.GetComponentInChildren(typeof(JetPackQuest))).GetCurrentMedal();
		
		if (Network.isServer){
			networkView.RPC("SynchronizeValues", RPCMode.All, ownerName, dash.GetActiveTime(), dash.GetActiveTimeCount());
			if (isQuestAchieved(dash, currentMedal)){
				networkView.RPC("UpgradeQuest", RPCMode.All, ownerName);
				// The wait follows the upgrade RPC, so it delays only the end of this coroutine.
				yield return new WaitForSeconds(2);
			}
			else
				Debug.Log("Trying to cheat?");
		}
	}
	
	[RPC]
	public virtual void UpgradeQuest(string ownerName){
		GameObject playerObj = GameObject.Find(ownerName);
		JetPackQuest currentQuest = (JetPackQuest) playerObj.GetComponentInChildren(typeof(JetPackQuest));
		currentQuest.UpgradeMedal();
		// dashObj and GetCurrentMedal belong to this instance, not to the quest just upgraded; the
		// two are the same only when this component is the named player's quest.
		dashObj.SetTimeForARow(GetCurrentMedal().GetTimeInSeconds());
	}
	
	[RPC]
	public virtual void SynchronizeValues(string ownerName, float activeTime, int activeTimeCount){
		// The server keeps its own values; only clients overwrite their copy of the named player's
		// Dash counters.
		if (!Network.isServer){
			GameObject playerObj = GameObject.Find(ownerName);
			Dash dash = (Dash) playerObj.GetComponentInChildren(typeof(Dash));
			
			dash.SetActiveTime(activeTime);
			dash.SetActiveTimeCount(activeTimeCount);
		}
	}
	
	public override void Main (){
	
	}
}
