/*
 * Swings a blade that strikes one random boss and heals the attacker. DelayAni hides and resets
 * Body above the centre, shows it after 0.4 s and rotates it from 20 to -110 degrees in 0.2 s. On
 * completion DoAttack hits if the attacker lives, and the object despawns either way.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Skill_BROWN_10 : MonoBehaviour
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

    public void DoAnimation(LivingEntity standardMob)
    {
        StartCoroutine("DelayAni", standardMob);
    }

    private IEnumerator DelayAni(LivingEntity standardMob)
    {
        Body.gameObject.SetActive(false);
        myTransform.position = new Vector2(Enums.CenterPosition.x, 5.25f);
        Body.rotation = Quaternion.Euler(0, 0, 20);
        yield return new WaitForSeconds(0.4f);
        Body.gameObject.SetActive(true);

        Quaternion endRot = Quaternion.Euler(0, 0, -110);
        SoundManager.Instacne.DoSkillSound(6);
        Body.DORotateQuaternion(endRot, 0.2f).SetEase(Ease.InBack).OnComplete(() =>
        {
            if (standardMob.isAlive)
            {
                DoAttack(standardMob); // 한명뿐이다.
            }

            GameManager.SetDespawn(myTransform);
        });
    }

    private void DoAttack(LivingEntity standardMob)
    {
        // The puff appears at the attacker, not at the boss that is hit.
        ParticleManager.Instance.SpawnSkill_BROWN_10_Poof(standardMob.HitStandard.position);
        // 무작위한 보스한명만.
        LivingEntity randomBoss = FightManager.Instance.GetRandomBoss();
        float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 2.75f);
        randomBoss.TakeDamage(standardMob, damage, 2);
        // The heal is half the dealt damage, rounded with Mathf.Round: a damage of 47.2 gives
        // 23.6, which heals 24.
        standardMob.GetHeal(Mathf.Round(damage / 2));
    }
}
