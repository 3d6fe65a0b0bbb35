/*
 * Builds the player's side quests from a text file at start. Each entry names a quest type
 * followed by its criteria. InitializeQuests attaches the matching quest component to the numbered
 * QuestComponent child under the owner, initializes and starts it, and keeps that child so
 * GetQuestByIndex can return it in file order.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MedalSystem : MonoBehaviour {
	
	public GameObject ownerObject;
	public GameObject questComponent;
	public GameObject medalComponent;
	public string filePath = "Data/SideQuests.txt";
	public int numberOfQuests = 3;
	
	private UnityScript.Lang.Array questList;
	private ArrayList questNameList;
	private ArrayList questObjList;
	
	private MedalSystemState currentState = MedalSystemState.Idle;
	
	public virtual void Start() {
		// The file holds the quest string, broken into lines after each ";".
		InitializeQuests(String.Concat(FileSystem.ReadFile(filePath).ToArray()));
	}
	
	public virtual void InitializeQuests(String questString) {
		
		// Entries are split on ';' and fields within an entry on '|', so "JetPack|a|b;Evasion|c"
		// gives two quests, the first with criteria a and b.
		questList = questString.Split(";"[0]);
		
		questObjList = new ArrayList();
		
		// j counts from 1: the first entry goes to QuestComponent1 and the second to
		// QuestComponent2, so the scene needs one such child per entry.
		int j = 1;
		foreach (string currentSideQuest in questList) {
			GameObject sideQuestChild = GameObject.Find(ownerObject.name + "/MedalSystemComponent/QuestComponent" + j);

			//Split on "|" for each line data
			UnityScript.Lang.Array values = currentSideQuest.Split("|"[0]);
			
			//First item must be the quest type
			string componentType = (string)values.Shift();
			
			//Convert remaining values to ArrayList
			ArrayList criterias = new ArrayList(values);
			
			//Create component based on the quest type, fetch reference to it, initialize it then save 
			//the reference to the ArrayList
			Quest component = null;
			// Fire, Water and Wood all attach FireQuest; Evasion, Cliff, HitMore and HitNumber all
			// attach EvasionQuest; JetPack attaches JetPackQuest.
			switch (componentType) {
				case "Fire":
					sideQuestChild.AddComponent(typeof(FireQuest));
					component = (Quest)sideQuestChild.GetComponent("FireQuest");
					break;
				case "Water":
					sideQuestChild.AddComponent(typeof(FireQuest));
					component = (Quest)sideQuestChild.GetComponent("FireQuest");
					break;
				case "Wood":
					sideQuestChild.AddComponent(typeof(FireQuest));
					component = (Quest)sideQuestChild.GetComponent("FireQuest");
					break;
				case "JetPack":
					sideQuestChild.AddComponent(typeof(JetPackQuest));
					component = (Quest)sideQuestChild.GetComponent("JetPackQuest");
					break;
				case "Evasion":
					sideQuestChild.AddComponent(typeof(EvasionQuest));
					component = (Quest)sideQuestChild.GetComponent("EvasionQuest");
					break;
				case "Cliff":
					sideQuestChild.AddComponent(typeof(EvasionQuest));
					component = (Quest)sideQuestChild.GetComponent("EvasionQuest");
					break;
				case "HitMore":
					sideQuestChild.AddComponent(typeof(EvasionQuest));
					component = (Quest)sideQuestChild.GetComponent("EvasionQuest");
					break;
				case "HitNumber":
					sideQuestChild.AddComponent(typeof(EvasionQuest));
					component = (Quest)sideQuestChild.GetComponent("EvasionQuest");
					break;
				default:
					break;	
			}
			// The quest receives the medal component and its criteria, then its owner, and only
			// after that is it started.
			component.Initialize(medalComponent, criterias);
			component.SetOwner(ownerObject);
			component.StartQuest();
			questObjList.Add(sideQuestChild);
			
			j++;
		}		
	}
	
	public virtual GameObject GetQuestByIndex(int index) {
		// An index at or past the end gives null instead of throwing.
		if (index >= questObjList.Count)
			return null;
		else
			return (GameObject)questObjList[index];
	}
	
	public virtual bool HasThisTypeOfQuest(string questName) {
		// With no name list, every type reports false; otherwise names are compared by string
		// value.
		if (questNameList == null)
			return false;
		foreach (string quest in questNameList) {
			if (questName == quest)
				return true;	
		}
		return false;
	}
	
}
