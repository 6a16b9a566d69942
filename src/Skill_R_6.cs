/*
 * Drops a body from a fixed point above the board to the fixed endPos and, on impact, hits all
 * bosses through DoAttackAll with damage from factor 1.2. After 0.05 s it despawns at once if the
 * caster is dead or no fight is running. Otherwise it plays impact sounds and particles, hides the
 * body and waits 2.5 s before despawning. OnDespawned stops the pending coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Skill_R_6 : ISkill
{
    float AnimationTime = 1;
    Vector3 startPos = new Vector3(4, 13.75f, 0);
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
        // Aimed once from the fixed start toward the fixed end, so every cast follows the same
        // path.
        GameManager.SetRot(myTransform, endPos);
        myBody.gameObject.SetActive(true);
        StartCoroutine("delayDo", standardMob);
    }

    IEnumerator delayDo(LivingEntity standardMob)
    {
        yield return new WaitForSeconds(0.05f);
        if (!standardMob.isAlive)
        {
            GameManager.SetDespawn(myTransform);
            yield break;
        }
        if (!FightManager.Instance.StartFight)
        {
            GameManager.SetDespawn(myTransform);
            yield break;
        }
        SoundManager.Instacne.DoSkillSound(3);
        // Ease.InBack first moves slightly away from endPos, then accelerates into it over 1 s.
        myTransform.DOMove(endPos, AnimationTime).SetEase(Ease.InBack).OnComplete(delegate
        {
            if(standardMob.isAlive)
            {
                float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 1.2f);
                DoAttackAll(standardMob, damage);
            }
            SoundManager.Instacne.DoSkillSound(4);
            ParticleManager.Instance.Skill_R_6_Arrived(myTransform.position);
            ParticleManager.Instance.SpawnSkillP_8_Poof(myTransform.position);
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
