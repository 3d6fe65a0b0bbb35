/// <summary>
/// A quest type whose setup is delegated to Quest and whose per-frame Update is empty.
/// </summary>
[System.Serializable]
public class DashBumpQuest : Quest {
    public override void Initialize(UnityEngine.GameObject medalComponent, System.Collections.ArrayList questData) => base.Initialize(medalComponent, questData);
    public virtual void Update() {
    }
}
