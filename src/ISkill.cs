using UnityEngine;

/// <summary>
/// Base of the skill objects that hit through the caster: Init caches the transform and the "Body"
/// child, AttackOne hits the caster's target, DoAttackAll hits every enemy.
/// </summary>
public abstract class ISkill : MonoBehaviour
{
    [HideInInspector]
    public Transform myTransform, myBody;

    public void Init()
    {
        myTransform = transform;
        myBody = myTransform.Find("Body");
    }

    public void AttackOne(LivingEntity standardMob, float dmg)
    {
        standardMob.targetMob.TakeDamage(standardMob, dmg, 2);
    }

    // Backwards, as the other skills walk bossMobList.
    public void DoAttackAll(LivingEntity standardMob, float dmg)
    {
        for (int i = FightManager.Instance.bossMobList.Count - 1; i >= 0; i--)
        {
            FightManager.Instance.bossMobList[i].TakeDamage(standardMob, dmg, 2);
        }
    }
}
