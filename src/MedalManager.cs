/*
 * Keeps the player's running totals of bronze, silver and gold medals as plain values, overwritten
 * and read through matching setters and getters.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MedalManager : MonoBehaviour {
	
	public GameObject ownerObject;
	private int totalBronze;
	private int totalSilver;
	private int totalGold;
	
	public virtual void SetTotalBronze(int amount) {
		totalBronze = amount;
	}
	
	public virtual int GetTotalBronze() {
		return totalBronze;
	}
	
	public virtual void SetTotalSilver(int amount) {
		totalSilver = amount;
	}
	
	public virtual int GetTotalSilver() {
		return totalSilver;
	}
	
	public virtual void SetTotalGold(int amount) {
		totalGold = amount;
	}
	
	public virtual int GetTotalGold() {
		return totalGold;
	}
}
