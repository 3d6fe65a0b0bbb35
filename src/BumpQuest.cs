/// <summary>
/// Tracks a bump-count quest for one player and settles its completion on the server. SetOwner
/// finds the owner's Bump component, StartQuest passes the current medal's time window to it, and
/// Update checks isQuestAchieved each frame while the quest is started. On a match, the server
/// sends its counters to every peer through SynchronizeValues, checks the goal again with its own
/// values, and tells every peer to upgrade the medal through UpgradeQuest. A client instead asks
/// the server through the AchieveQuest RPC. Every RPC handler looks players up by GameObject name,
/// so owner names must be unique.
/// </summary>
[System.Serializable]
public class BumpQuest : Quest {
    private Bump bumpObj;
    public override void Initialize(UnityEngine.GameObject medalComponent, System.Collections.ArrayList questData) => base.Initialize(medalComponent, questData);
    public virtual void Update() {
        if (isStarted && isQuestAchieved(bumpObj, base.GetCurrentMedal())) {
            // The server runs AchieveQuest directly, while a client only sends the owner's name to
            // the server and never upgrades the medal on its own.
            if (UnityEngine.Network.isServer) StartCoroutine_Auto(AchieveQuest(ownerObject.name)); else networkView.RPC("AchieveQuest", UnityEngine.RPCMode.Server, new object[]{ownerObject.name});
        }
    }
    public override void SetOwner(UnityEngine.GameObject ownerObject) {
        base.SetOwner(ownerObject);
        // The path depends on a direct child named BumpComponent under the owner; if Find returns
        // null, the GetComponent call throws.
        bumpObj = UnityEngine.GameObject.Find(this.ownerObject.name + "/BumpComponent").GetComponent<Bump>();
    }
    public override void StartQuest() {
        base.StartQuest();
        // Must run after SetOwner, because bumpObj stays null until SetOwner assigns it.
        bumpObj.SetTimeForBump(base.GetCurrentMedal().GetTimeInSeconds());
    }
    public override string GetStatusInString() {
        Medal medal = base.GetCurrentMedal();
        int amount = medal.GetAmount();
        float timeInSeconds = medal.GetTimeInSeconds();
        string title = string.Empty;
        string progress = string.Empty;
        // A zero time means the medal has no time window; for example, amount 5 with IsInARow and
        // 3 combos shows "Total Bump Combo ( type ) : 3 / 5".
        if (timeInSeconds == 0) {
            if (medal.IsInARow()) {
                title = "Total Bump Combo";
                progress = bumpObj.GetBumpComboCount() + " / " + amount;
            } else {
                title = "Total Bump";
                progress = bumpObj.GetBumpCount() + " / " + amount;
            }
        } else {
            title = "Total Bump within " + timeInSeconds;
            progress = bumpObj.GetBumpCountInTime() + " / " + amount;
        }
        // Appends " - Done" only when the current state is Done.
        return title + " ( " + base.GetCurrentMedal().GetMedalTypeName() + " ) : " + progress + (base.GetCurrentState() != QuestState.Done ? string.Empty : " - Done");
    }
    public override void UpgradeMedal() => base.UpgradeMedal();
    public override void SetCurrentState(QuestState currentState) => base.SetCurrentState(currentState);
    public override QuestState GetCurrentState() => base.GetCurrentState();
    [UnityEngine.RPC]
    public virtual bool isQuestAchieved(Bump bump, Medal medal) {
        int amount = medal.GetAmount();
        float timeInSeconds = medal.GetTimeInSeconds();
        // Uses the same three-way choice of counter as GetStatusInString, and returns true only
        // when the chosen counter equals amount exactly.
        if (timeInSeconds == 0) {
            if (medal.IsInARow() && bump.GetBumpComboCount() == amount) return true;
            if (!medal.IsInARow() && bump.GetBumpCount() == amount) return true;
            return false;
        }
        return bump.GetBumpCountInTime() == amount;
    }
    [UnityEngine.RPC]
    public virtual System.Collections.IEnumerator AchieveQuest(string ownerName) {
        UnityEngine.GameObject playerObj = UnityEngine.GameObject.Find(ownerName);
        Bump bump = playerObj.GetComponentInChildren<Bump>();
        Medal currentMedal = playerObj.GetComponentInChildren<BumpQuest>().GetCurrentMedal();
        if (UnityEngine.Network.isServer) {
            // Sends the server's counters to all peers before the check; clients overwrite their
            // local Bump values in SynchronizeValues, and the server ignores the call.
            networkView.RPC("SynchronizeValues", UnityEngine.RPCMode.All, new object[]{ownerName, bump.GetBumpCount(), bump.GetBumpComboCount(), bump.GetBumpCountInTime()});
            // The check uses the server's own counters, so a client's request alone never upgrades
            // the medal.
            if (isQuestAchieved(bump, currentMedal)) {
                // Every peer, including the server, upgrades the named owner's BumpQuest.
                networkView.RPC("UpgradeQuest", UnityEngine.RPCMode.All, new object[]{ownerName});
                yield return new UnityEngine.WaitForSeconds(2f);
            } else UnityEngine.Debug.Log("Trying to cheat?");
        }
    }
    [UnityEngine.RPC]
    public virtual void UpgradeQuest(string ownerName) {
        UnityEngine.GameObject playerObj = UnityEngine.GameObject.Find(ownerName);
        BumpQuest bumpQuest = playerObj.GetComponentInChildren<BumpQuest>();
        bumpQuest.UpgradeMedal();
    }
    [UnityEngine.RPC]
    public virtual void SynchronizeValues(string ownerName, int bumpCount, int bumpComboCount, int bumpCountInTime) {
        if (!UnityEngine.Network.isServer) {
            UnityEngine.GameObject playerObj = UnityEngine.GameObject.Find(ownerName);
            Bump bump = playerObj.GetComponentInChildren<Bump>();
            bump.SetBumpCount(bumpCount);
            bump.SetBumpComboCount(bumpComboCount);
            bump.SetBumpCountInTime(bumpCountInTime);
        }
    }
}
