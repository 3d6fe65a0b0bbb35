/*
 * Serializable set of skill upgrade values read through virtual getters. Spells use the radius
 * value as their size and effects use the effect value as their duration. The marker adds the
 * damage value to orb counts and uses the knock-back value as the drag strength.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeStatModel {

    public float radiusModifier;

    public float manaConsumptionModifier;

    public float effectModifier;

    public float knockBackModifier;

    public float damageModifier;

    public virtual float GetDamageModifier()
    {
        return damageModifier;
    }

    public virtual float GetRadiusModifier()
    {
        return radiusModifier;
    }

    public virtual float GetManaConsumptionModifier()
    {
        return manaConsumptionModifier;
    }

    public virtual float GetEffectModifier()
    {
        return effectModifier;
    }

    public virtual float GetKnockBackModifier()
    {
        return knockBackModifier;
    }

    public virtual void Main()
    {
    }
}
