/*
 * Strikes one random boss with lightning after a delay. DoAnimation hides every thunder sprite and
 * starts DoCoroutine, which after 1.5 s despawns early if the fight has stopped or the attacker
 * died. Otherwise it deals the damage at once, moves onto the boss, flashes the screen and
 * flickers two thunder sprites, then spawns an arrival particle and despawns.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Skill_Y_10 : MonoBehaviour
{
    private Transform myTransform; // 내 트랜스폼.
    public Transform[] thunders;

    private void Awake()
    {
        myTransform = this.transform; // 리소스 절약. (transform 호출 어쩌구~)
    }

    private void Init()
    {
        for (int i = 0; i < thunders.Length; i++)
        {
            thunders[i].gameObject.SetActive(false);
        }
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
        Init();
        StartCoroutine("DoCoroutine", standardMob);
    }

    private IEnumerator DoCoroutine(LivingEntity standardMob)
    {
        yield return new WaitForSeconds(1.5f); // 잠시 기다린다.
        if (!FightManager.Instance.StartFight || !standardMob.isAlive)
        {
            GameManager.SetDespawn(myTransform);
            yield break;
        }

        float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 2f);
        standardMob.targetMob = FightManager.Instance.GetRandomBoss();
        // The damage lands before any of the visuals below, so the flicker is only the effect.
        standardMob.targetMob.TakeDamage(standardMob, damage, 2);

        Vector3 targetPos = standardMob.targetMob.myTransform.position;
        myTransform.position = targetPos;

        SkillManager.Instance.SetSkillFlash(true);
        SoundManager.Instacne.DoSkillSound(14);
        int count = 6;
        bool temp = false;
        // Six 0.025 s steps alternate thunders[0] and thunders[1]: steps 0, 2 and 4 show index 0
        // and steps 1, 3 and 5 show index 1, about 0.15 s in all, so thunders needs at least two
        // entries.
        for (int i = 0; i < count; i++)
        {
            thunders[0].gameObject.SetActive(!temp);
            thunders[1].gameObject.SetActive(temp);
            temp = !temp;
            yield return new WaitForSeconds(0.025f);
        }

        // 도착했습니다.
        ParticleManager.Instance.SpawnSkill_Y_10_Arrived(targetPos);
        GameManager.SetDespawn(myTransform);
    }
}
