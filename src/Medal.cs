/*
 * Holds the data for one medal: a type index, an amount, a time in seconds and an in-a-row flag,
 * set together by Initialize or one at a time through the setters.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Medal : MonoBehaviour {
	
	private int medalTypeIndex;
	private int amount;
	private float timeInSeconds;
	private bool inARow;
	
	public virtual void Initialize(int medalType, int amount, float timeInSeconds, bool inARow) {
		this.medalTypeIndex = medalType;
		this.amount = amount;
		this.timeInSeconds = timeInSeconds;
		this.inARow = inARow;
	}
	
	public virtual void SetMedalTypeIndex(int index) {
		medalTypeIndex = index;
	}
	
	public virtual int GetMedalTypeIndex() {
		return medalTypeIndex;
	}
	
	/// <summary>
	/// Index 1 gives Bronze, 2 Silver and 3 Gold; any other index, including the default 0, gives
	/// null.
	/// </summary>
	public virtual string GetMedalTypeName() {
		string type = null;
		switch (medalTypeIndex) {
			case 1:
				type = "Bronze";
				break;
			case 2:
				type = "Silver";
				break;
			case 3:
				type = "Gold";
				break;
			default:
				break;
		}
		return type;
	}
	
	public virtual void SetAmount(int param) {
		amount = param;
	}
	
	public virtual int GetAmount() {
		return amount;
	}

	public virtual void SetTimeInSeconds(float param) {
		timeInSeconds = param;
	}
	
	public virtual float GetTimeInSeconds() {
		return timeInSeconds;
	}

	public virtual void SetInARow(bool param) {
		inARow = param;
	}
	
	public virtual bool IsInARow() {
		return inARow;
	}

}
