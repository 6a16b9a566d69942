/*
 * Plays a boss sweep that hits every living spawned monster once. DoAnimation hides Body and
 * starts DelayAni, whose one-second rotation tween applies the hit through DoAttackAll on
 * completion and then despawns the object. OnSpawned and OnDespawned keep the transform listed
 * with SkillManager while it is live.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

// 던전 보스용.
// 모든 몬스터 공격. 영상 시간.
public class Boss_Dungeon_Atkall : MonoBehaviour
{
    public Transform Body;
    private Transform myTransform;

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

    public void DoAnimation(LivingEntity standardMob)
    {
        // The object sits at the fixed spot (3, 12) wherever standardMob is; only the charge
        // particle follows the attacker.
        myTransform.position = new Vector2(3, 12);
        Body.gameObject.SetActive(false);
        ParticleManager.Instance.SpawnChargeParticle_Red_10(standardMob.HitStandard.position);
        StartCoroutine("DelayAni", standardMob);
    }

    private IEnumerator DelayAni(LivingEntity standardMob)
    {
        // Body starts at -110 degrees and, after 0.3 s, swings to 90 with InBack easing, so the
        // hit comes about 1.3 s after DoAnimation.
        Body.rotation = Quaternion.Euler(0, 0, -110);
        yield return new WaitForSeconds(0.3f);
        Body.gameObject.SetActive(true);
        Quaternion endRot = Quaternion.Euler(0, 0, 90);
        SoundManager.Instacne.DoSkillSound(10);
        Body.DORotateQuaternion(endRot, 1f).SetEase(Ease.InBack).OnComplete(() =>
        {
            if (standardMob.isAlive)
            {
                DoAttackAll(standardMob);
            }

            Body.gameObject.SetActive(false);
            GameManager.SetDespawn(myTransform);
        });
    }

    private void DoAttackAll(LivingEntity standardMob)
    {
        if (!FightManager.Instance.StartFight) return;
        float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 0.3f);
        SoundManager.Instacne.DoSkillSound(6);
        // Runs from the end so lower indices stay valid if an entry leaves the list during the
        // loop; dead monsters are skipped.
        for (int i = MixManager.Instance.CurrentSpawnedMonster.Count - 1; i >= 0; i--)
        {
            if (!MixManager.Instance.CurrentSpawnedMonster[i].isAlive) continue;
            MixManager.Instance.CurrentSpawnedMonster[i].TakeDamage(standardMob, damage, 2);
            ParticleManager.Instance.SpawnHitParticle(MixManager.Instance.CurrentSpawnedMonster[i].HitStandard.position, 0);
        }
    }
}
