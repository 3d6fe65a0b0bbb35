/*
 * Holds one attack record: the enemy and owner names, the attacking element and its ElementResult.
 * The constructor fills all four, and the virtual accessors read or replace each one without
 * checks.
 */
using UnityEngine;

[System.Serializable]
public class AttackDataModel
{
	private string enemyName;

	private string ownerName;

	private ElementTypes elementAttackElement;

	private ElementResult elementResult;

	/// <summary>
	/// Arguments arrive untyped. Names are cast to string and the enum arguments are unboxed
	/// directly; both throw if another type is passed.
	/// </summary>
	public AttackDataModel(object enemyName, object ownerName, object elementAttackElement, object elementResult)
	{
		// A null name passes the string cast and is stored as null, but a null enum argument
		// throws when it is unboxed.
		this.enemyName = (string)enemyName;

		this.ownerName = (string)ownerName;

		this.elementAttackElement = (ElementTypes)elementAttackElement;

		this.elementResult = (ElementResult)elementResult;
	}

	#region GetterAndSetter	

	public virtual void SetEnemyName(string enemyName) => this.enemyName = enemyName;

	public virtual string GetEnemyName() => enemyName;

	public virtual void SetOwnerName(string ownerName) => this.ownerName = ownerName;

	public virtual string GetOwnerName() => ownerName;

	public virtual void SetElementAttackElement(ElementTypes elementAttackElement) => this.elementAttackElement = elementAttackElement;

	public virtual ElementTypes GetElementAttackElement() => elementAttackElement;

	public virtual void SetElementResult(ElementResult elementResult) => this.elementResult = elementResult;

	public virtual ElementResult GetElementResult() => elementResult;

	#endregion
	public new virtual void Main()
	{
	}
}
