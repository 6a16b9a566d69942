/*
 * Stabs with a sword and poisons one random boss. DelayHit places the object on the attacker,
 * shows Body after 0.25 s and swings it from 20 to -110 degrees in 0.2 s. On completion
 * DoAttackPoison applies the poison if the attacker lives, and the object is hidden and despawned
 * either way.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

// 스킬P - 10페이지
// 검으로 찔러서 독 상태에 빠트림.
public class Skill_P_10 : MonoBehaviour
{
    public Transform Body;                  // 몸체.
    private Transform myTransform;          // 트랜스폼.

    private void Awake()
    {
        this.myTransform = transform;
    }

    // 풀링 객체 스폰됬을 때 호출
    public void OnSpawned()
    {
        SkillManager.Instance.AddOnList(myTransform);
    }

    // 풀링 객체 디스폰됬을 때 호출
    public void OnDespawned()
    {
        StopAllCoroutines(); // 코루틴 멈춤.
        SkillManager.Instance.RemoveOnList(myTransform);
    }

    // 스킬을 사용하기 시작한다.
    public void DoAnimation(LivingEntity standardMob)
    {
        StartCoroutine("DelayHit", standardMob);
    }

    private IEnumerator DelayHit(LivingEntity standardMob)
    {
        Body.gameObject.SetActive(false);
        myTransform.position = standardMob.myTransform.position;
        Body.rotation = Quaternion.Euler(0, 0, 20);
        yield return new WaitForSeconds(0.25f);
        Body.gameObject.SetActive(true);

        Quaternion endRot = Quaternion.Euler(0, 0, -110);
        SoundManager.Instacne.DoSkillSound(10);
        Body.DORotateQuaternion(endRot, 0.2f).SetEase(Ease.InBack).OnComplete(() =>
        {
            if (standardMob.isAlive)
            {
                DoAttackPoison(standardMob);
            }
            Body.gameObject.SetActive(false);
            GameManager.SetDespawn(myTransform);
        });
    }

    private void DoAttackPoison(LivingEntity standardMob)
    {
        // With the fight stopped no poison is applied, but the completion callback still despawns
        // the object.
        if (!FightManager.Instance.StartFight) return;

        if (!standardMob.isAlive)
        {
            GameManager.SetDespawn(myTransform);
            return;
        }

        // The poison strength is startDamage, not CurrentDamage, and the boss is picked only at
        // impact, not when the swing began.
        float myDamage = standardMob.startDamage;
        standardMob.targetMob = FightManager.Instance.GetRandomBoss();
        // The call takes 5f and the attacker's startDamage; both particle calls below mark the
        // same boss.
        standardMob.targetMob.GetPoison(5f, myDamage);
        ParticleManager.Instance.Skill_P_10_Arrived(standardMob.targetMob.HitStandard.position);
        ParticleManager.Instance.SpawnSkill_P_10_Arrived(standardMob.targetMob.HitStandard.position);
    }
}
