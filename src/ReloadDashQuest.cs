/*
 * Quest subclass that only passes Initialize through to Quest; its Update and Main do nothing.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ReloadDashQuest : Quest {
	public ReloadDashQuest() : base() {}
	public override void Initialize(GameObject medalComponent, ArrayList questData){
		base.Initialize(medalComponent, questData);
	}
	
	public virtual void Update(){}
	
	public override void Main (){

	}
}
