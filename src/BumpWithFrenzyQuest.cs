/// <summary>
/// A quest type whose initialization passes straight to Quest and whose Update does nothing.
/// </summary>
[System.Serializable]
public class BumpWithFrenzyQuest : Quest {
    public override void Initialize(UnityEngine.GameObject medalComponent, System.Collections.ArrayList questData) => base.Initialize(medalComponent, questData);
    public virtual void Update() {
    }
}
