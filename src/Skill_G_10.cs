/*
 * Throws a stone at one random boss, damaging and poisoning it. DoAnimation hides the body and
 * starts DelayShoot, which aims from ShootPos at the target, shows the body after 0.25 s and
 * tweens the stone there in AnimationTime. The completion hits if the attacker still lives, and
 * DelayDespawn removes the object after one second.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

// 큰 몬스터쪽으로 돌 던져서 맞응면 풀중독상태에 빠트림.
public class Skill_G_10 : ISkill
{
    private float AnimationTime = 0.25f;    // 돌이 날라가는 시간.
    /// <summary>
    /// Overwritten with the target's position on every throw before it is used.
    /// </summary>
    private Vector3 endPos = new Vector3(9, 5, 0);     // 마지막 위치.

    private void Awake()
    {
        base.Init();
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

    public void DoAnimation(LivingEntity standardMob)
    {
        // 스킬 동작.
        myBody.gameObject.SetActive(false);
        StartCoroutine("DelayShoot", standardMob);
    }

    private IEnumerator DelayShoot(LivingEntity standardMob)
    {
        // 잠시 뒤에 동작해야 한다.
        standardMob.targetMob = FightManager.Instance.GetRandomBoss();

        Vector2 startPos = standardMob.ShootPos.position;
        endPos = standardMob.targetMob.myTransform.position;
        myTransform.position = startPos;
        GameManager.SetRot(myTransform, endPos);
        yield return new WaitForSeconds(0.25f);
        myBody.gameObject.SetActive(true);
        SoundManager.Instacne.DoSkillSound(0);
        // Both amounts are fixed before the 0.25 s flight, so changes to CurrentDamage mid-flight
        // don't alter this hit; the poison takes the raw CurrentDamage, not the 3.5 factor.
        float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 3.5f);
        float poisionDamage = standardMob.CurrentDamage;
        myTransform.DOMove(endPos, AnimationTime).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (standardMob.isAlive)
            {
                AttackOne(standardMob, damage);
                standardMob.targetMob.GetPoison(2f, poisionDamage);
                ParticleManager.Instance.SpawnSkill_G_10_Arrived(standardMob.targetMob.HitStandard.position);
                SoundManager.Instacne.DoSkillSound(1);
            }
            StartCoroutine("DelayDespawn");
        });
    }

    private IEnumerator DelayDespawn()
    {
        myBody.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        GameManager.SetDespawn(myTransform);
    }
}
