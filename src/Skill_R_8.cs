/*
 * Launches a body from a fixed point high on the board at a random boss chosen the moment
 * DoAnimation runs. It waits 0.65 s, then flies to that boss in 0.35 s and deals single-target
 * damage with factor 2.3 via AttackOne if the caster is still alive. It reuses Skill_R_6's arrival
 * particle, hides the body and despawns 2.5 s after impact. If the fight has ended during the
 * wait, it despawns without the shot.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class Skill_R_8 : ISkill
{
    float AnimationTime = 0.35F;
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
        myTransform.position = startPos;
        standardMob.targetMob = FightManager.Instance.GetRandomBoss();
        // Captured before the wait, so the shot goes to where the boss stood when the skill began.
        endPos = standardMob.targetMob.HitStandard.position;
        GameManager.SetRot(myTransform, endPos);
        myBody.gameObject.SetActive(true);
        StartCoroutine("delayDo", standardMob);
    }

    IEnumerator delayDo(LivingEntity standardMob)
    {
        yield return new WaitForSeconds(0.65f);
        if (!FightManager.Instance.StartFight)
        {
            GameManager.SetDespawn(myTransform);
            yield break;
        }
        SoundManager.Instacne.DoSkillSound(3);
        myTransform.DOMove(endPos, AnimationTime).SetEase(Ease.Linear).OnComplete(delegate
        {
            if (standardMob.isAlive)
            {
                float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 2.3f);
                AttackOne(standardMob, damage);
            }
            SoundManager.Instacne.DoSkillSound(4);
            ParticleManager.Instance.Skill_R_6_Arrived(myTransform.position);
            myBody.gameObject.SetActive(false);
            StartCoroutine("DelayDespawn", 2.5f);
        });
    }

    IEnumerator DelayDespawn(float t)
    {
        yield return new WaitForSeconds(t);
        GameManager.SetDespawn(myTransform);
    }
}
