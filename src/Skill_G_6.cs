/*
 * Fires a poison shot. A green charge particle plays at the caster, and after 0.5 s the projectile
 * leaves the caster's ShootPos for a random boss on a straight 0.35 s line. On arrival it plays
 * effects and, if the fight is on and the caster alive, poisons that boss for the caster's
 * SkillContinuesTime with damage from factor 1.5, then despawns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Skill_G_6 : ISkill
{
    float AnimationTime = 0.35F;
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
        myBody.gameObject.SetActive(false);
        StartCoroutine("DelayShoot", standardMob);
    }

    IEnumerator DelayShoot(LivingEntity standardMob)
    {
        ParticleManager.Instance.SpawnChargeParticle_Green_6(standardMob.HitStandard.position);
        yield return new WaitForSeconds(0.5f);
        standardMob.targetMob = FightManager.Instance.GetRandomBoss();
        // The target point is fixed at launch, so the shot lands where the boss stood then.
        endPos = standardMob.targetMob.HitStandard.position;
        myTransform.position = standardMob.ShootPos.position;
        GameManager.SetRot(myTransform, endPos);
        myBody.gameObject.SetActive(true);
        SoundManager.Instacne.DoSkillSound(0);
        myTransform.DOMove(endPos, AnimationTime).SetEase(Ease.Linear).OnComplete(delegate 
        {
            ParticleManager.Instance.Skill_G_6_Arrived(myTransform.position);
            SoundManager.Instacne.DoSkillSound(1);
            if (FightManager.Instance.StartFight && standardMob.isAlive)
            {
                float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 1.5f);
                standardMob.targetMob.GetPoison(standardMob.SkillContinuesTime, damage);
            }
            myBody.gameObject.SetActive(false);
            GameManager.SetDespawn(myTransform);
        });
    }
}
