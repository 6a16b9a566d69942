/*
 * Shoots a projectile from the caster at a random boss after a 0.5 s wait. It deals single-target
 * damage through AttackOne, derived from the caster's current damage with factor 1.5, then spawns
 * an arrival particle and despawns. If the caster is dead at the end of the wait, it despawns
 * without firing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Skill_G_7 : ISkill
{
    float spd = 15.0f;
    /// <summary>
    /// Both start values are replaced in DelayShoot before the first move.
    /// </summary>
    Vector3 startPos = new Vector3(3.5f, 12.75f, 0);
    Vector3 endPos = new Vector3(9, 5, 0);

    void Awake()
    {
        Init();
    }

    public void OnSpawned()
    {
        SkillManager.Instance.AddOnList(myTransform);
    }

    public void OnDespawned()
    {
        StopAllCoroutines();
        SkillManager.Instance.RemoveOnList(myTransform);
    }

    public void DoAnimation(LivingEntity standardMob)
    {
        StartCoroutine("DelayShoot", standardMob);
    }

    IEnumerator DelayShoot(LivingEntity standardMob)
    {
        yield return new WaitForSeconds(0.5f);
        if(!standardMob.isAlive)
        {
            GameManager.SetDespawn(myTransform);
            yield break;
        }
        standardMob.targetMob = FightManager.Instance.GetRandomBoss();
        startPos = standardMob.ShootPos.position;
        endPos = standardMob.targetMob.HitStandard.position;
        myTransform.position = startPos;
        GameManager.SetRot(myTransform, endPos);
        // SetSpeedBased makes 15 a speed in units per second, so flight time grows with distance:
        // 7.5 units take 0.5 s.
        myTransform.DOMove(endPos, spd).SetSpeedBased().SetEase(Ease.Linear).OnComplete(delegate
        {
            if(standardMob.isAlive)
            {
                float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 1.5f);
                AttackOne(standardMob, damage);
            }
            ParticleManager.Instance.Skill_G_7_Arrived(myTransform.position);
            GameManager.SetDespawn(myTransform);
        });
    }
}
