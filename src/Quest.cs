/*
 * Holds a quest's medal objects and steps its state through Bronze, Silver and Gold to Done.
 * Initialize must run first to fill the medal list that GetCurrentMedal reads. StartQuest moves an
 * Idle quest to Bronze, UpgradeMedal advances one tier per call, and disabling the component
 * destroys every medal object.
 */
using System;
using System.Collections;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
public class Quest : MonoBehaviour {
	
	public GameObject	ownerObject;
	protected Array		medals		=	new Array();
	
	protected QuestState	currentState 	= 	QuestState.Idle;
	protected int			obtainedMedal	=	0;
	protected bool			isStarted		=	false;
	
	/// <summary>
	/// Reads the gold list, the exp list and the completion flag from questData slots 0, 1 and 2.
	/// An empty list string is replaced by three zero entries.
	/// </summary>
	public virtual void Initialize ( GameObject medalComponent , ArrayList questData ) {
		Array goldArray;
		Array expArray;
		bool canComplete;
		if ( (string)questData[0] != string.Empty ) {
			goldArray	=	((string)questData[0]).Split( ',' );
		} else {
			goldArray	=	new Array ( new object[]{ "0" , "0" , "0"} );
		}
		if ( (string)questData[1] != string.Empty ) {
			expArray	=	((string)questData[1]).Split( ',' );
		} else {
			expArray	=	new Array ( new object[]{ "0" , "0" , "0"} );
		}
		if ( (string)questData[2] == "true" ) {
			canComplete	=	true;
		} else {
			canComplete	=	false;
		}
		// One medal is made per gold entry, numbered from 1, and each takes the next exp entry in
		// order. For example, gold "10,20,30" gives medals 1, 2 and 3 worth 10, 20 and 30.
		int medalNum	=	1;
		
		foreach ( string strGold in goldArray ) {
			GameObject medalObject;
			medalObject	=	(GameObject)UnityEngine.Object.Instantiate( medalComponent , Vector3.zero , Quaternion.identity);
			((Medal)medalObject.GetComponent ( typeof (Medal) )).Initialize(
					medalNum ,
					int.Parse(strGold) ,
					float.Parse( (string)expArray.Shift() ) ,
					canComplete
					);
			medals.Add ( medalObject );
			
			medalNum++;
		}
	}
	
	
	
	public virtual void SetOwner ( GameObject ownerObject ) {
		this.ownerObject	=	ownerObject;
	}
	public virtual GameObject GetOwner () {
		return ownerObject;
	}
	
	
	public virtual void StartQuest () {
		isStarted	=	true;
		if ( currentState == QuestState.Idle ) {
			currentState = QuestState.Bronze;
		}
	}
	public virtual void StopQuest () {
		isStarted	=	false;
	}
	/// <summary>
	/// Each call moves one tier and records how many medals are won. Reaching Done also stops the
	/// quest, and any other state is left unchanged.
	/// </summary>
	public virtual void UpgradeMedal () {
		switch ( currentState ) {
		case QuestState.Bronze:
			obtainedMedal	=	1;
			currentState	=	QuestState.Silver;
			break;
		case QuestState.Silver:
			obtainedMedal	=	2;
			currentState	=	QuestState.Gold;
			break;
		case QuestState.Gold:
			obtainedMedal	=	3;
			currentState	=	QuestState.Done;
			StopQuest();
			break;
		}
	}
	public virtual Medal GetCurrentMedal () {
		GameObject medalObject	=	null;
		// The state's integer value indexes the medal list, and a state past the end of the list
		// reuses the last medal.
		if ( (int)currentState < medals.length ) {
			medalObject	=	(GameObject)medals[(int)currentState];
		} else {
			medalObject	=	(GameObject)medals[medals.length-1];
		}
		return (Medal)medalObject.GetComponent ( typeof (Medal) );
	}
	
	
	
	public virtual void SetCurrentState ( QuestState currentState ) {
		this.currentState	=	currentState;
	}
	public virtual QuestState GetCurrentState () {
		return currentState;
	}
	public virtual void SetObtainedMedal ( MedalType medalType ) {
		obtainedMedal	=	(int)medalType;
	}
	public virtual MedalType GetObtainedMedal () {
		return (MedalType)obtainedMedal;
	}
	
	
	
	public virtual string GetStatusInString () {
		
		return null;
	}
	
	
	
	public virtual void OnDisable () {
		while ( medals.length > 0 ) {
			Destroy ( (UnityEngine.Object)medals.Pop() );
		}
	}
	
	
	
	public virtual void Main () {}
}
