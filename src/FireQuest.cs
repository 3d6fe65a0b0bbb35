/// <summary>
/// Tracks a fire-attack quest. SetOwner binds the owner's ControllerFire, and Update checks each
/// frame whether its attack count equals the current medal's amount. On a match, Update announces
/// the gain to all players through the GameMessageManager and upgrades the medal locally. Awake
/// needs an object named GameMessageManager in the scene.
/// </summary>
[System.Serializable]
public class FireQuest : Quest {
    private ControllerFire controllerFire;
    private GameMessageManager gameMessageManager;
    public virtual void Awake() => gameMessageManager = UnityEngine.GameObject.Find("GameMessageManager").GetComponent<GameMessageManager>();
    public override void Initialize(UnityEngine.GameObject medalComponent, System.Collections.ArrayList questData) => base.Initialize(medalComponent, questData);
    public virtual void Update() {
        if (isStarted && isQuestAchieved()) {
            // If the owner has no Player_CameraRelative component, the cast yields null and the
            // GetPlayerName call throws.
            string playerName = ((Player_CameraRelative)ownerObject.GetComponent(typeof(Player_CameraRelative))).GetPlayerName();
            string medalTypeName = base.GetCurrentMedal().GetMedalTypeName();
            gameMessageManager.SendGameMessage(new GameMessageModel(gameObject, GameMessageType.Notification, playerName + " gains 1 " + medalTypeName), SendingMessageMode.All);
            // The upgrade happens only on this peer, with no server round trip of the kind
            // BumpQuest uses.
            UpgradeMedal();
        }
    }
    public override void SetOwner(UnityEngine.GameObject ownerObject) {
        base.SetOwner(ownerObject);
        controllerFire = ownerObject.GetComponentInChildren<ControllerFire>();
    }
    public override string GetStatusInString() {
        Medal medal = base.GetCurrentMedal();
        int amount = medal.GetAmount();
        string progress = string.Empty;
        // For example, 2 attacks toward a medal of amount 3 read "2 / 3".
        progress = controllerFire.GetAttackCount() + " / " + amount;
        return "Use Fire to Attack " + " ( " + medal.GetMedalTypeName() + " ) : " + progress + (base.GetCurrentState() != QuestState.Done ? string.Empty : " - Done");
    }
    public override void UpgradeMedal() => base.UpgradeMedal();
    public override void SetCurrentState(QuestState currentState) => base.SetCurrentState(currentState);
    public override QuestState GetCurrentState() => base.GetCurrentState();
    public virtual bool isQuestAchieved() {
        int amount = base.GetCurrentMedal().GetAmount();
        // Returns true only when the attack count equals amount exactly.
        return controllerFire.GetAttackCount() == amount;
    }
    public virtual void UpgradeQuest() {
        // Looks up the FireQuest among the owner's children instead of using this instance.
        FireQuest fireQuest = ownerObject.GetComponentInChildren<FireQuest>();
        fireQuest.UpgradeMedal();
    }
}
