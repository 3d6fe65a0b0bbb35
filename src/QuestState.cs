/*
 * Quest progress: medal tiers 0 to 2, with Idle 100 and Done 200 set apart.
 */
using UnityEngine;

public enum QuestState { Idle = 100, Bronze = 0, Silver = 1, Gold = 2, Done = 200 }
