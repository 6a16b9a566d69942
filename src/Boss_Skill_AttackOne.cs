/*
 * Fires a single boss shot at one random spawned monster. After a 0.5 s wait DelayShoot despawns
 * early if the attacker is dead, the fight has stopped or no target exists. Otherwise it aims from
 * ShootPos at the target's HitStandard and flies there; the completion hits through AtkOne, spawns
 * an arrival particle and despawns.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

// 보스 스킬.
// 몬스터 1마리 공격. 영상 시간
public class Boss_Skill_AttackOne : ISkill
{
    /// <summary>
    /// Both points are overwritten on every shot, so nothing carries over between pooled uses.
    /// </summary>
    private Vector3 startPos;
    private Vector3 endPos;
    private float spd = 15.0f;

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

    // 스킬 애니메이션 실행.
    public void DoAnimation(LivingEntity standardMob)
    {
        StartCoroutine("DelayShoot", standardMob);
    }

    private IEnumerator DelayShoot(LivingEntity standardMob)
    {
        // 잠시 뒤에 동작해야 한다.
        yield return new WaitForSeconds(0.5f);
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

        standardMob.targetMob = FightManager.Instance.GetRandomMonster();
        if (standardMob.targetMob == null)
        {
            GameManager.SetDespawn(myTransform);
            yield break;
        }
        startPos = standardMob.ShootPos.position;
        endPos = standardMob.targetMob.HitStandard.position;   // 목표의 위치값.
        myTransform.position = startPos;
        GameManager.SetRot(myTransform, endPos);       // 회전각도 얻어옴.
        // SetSpeedBased makes spd a speed of 15 units per second rather than a duration, so a
        // 6-unit flight takes 0.4 s.
        myTransform.DOMove(endPos, spd).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
        {
            // Only the attacker's life is checked at arrival; AtkOne then requires a non-null
            // targetMob.
            if (standardMob.isAlive) // 살아있을 때 명중.
            {
                AtkOne(standardMob);
            }

            ParticleManager.Instance.Particle_AttackOneArrived(myTransform.position);
            GameManager.SetDespawn(myTransform);
        });
    }

    private void AtkOne(LivingEntity standardMob)
    {
        if (standardMob.targetMob == null) return;

        float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 2f);
        standardMob.targetMob.TakeDamage(standardMob, damage, 2);
    }
}
