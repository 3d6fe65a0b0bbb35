/// <summary>
/// A quest type that relies on Quest for initialization and has an empty Update.
/// </summary>
[System.Serializable]
public class DashQuest : Quest {
    public override void Initialize(UnityEngine.GameObject medalComponent, System.Collections.ArrayList questData) => base.Initialize(medalComponent, questData);
    public virtual void Update() {
    }
}
