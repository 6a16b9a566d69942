/*
 * Sends an icon across the screen and then damages every boss in FightManager's bossMobList.
 * DoAnimation resets the body, places it at startPos and starts DelayAni. After 0.3 s DelayAni
 * moves the icon to endPos in 0.35 s and starts DelayDespawn at the same moment. That coroutine's
 * 0.35 s wait matches the flight, so DoAttackAll fires as the icon arrives, and the object
 * despawns one second later.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

// 스킬 B - 10페이지
public class Skill_B_10 : MonoBehaviour
{
    public Transform myBody;                // 몸체.

    private Transform myTransform;          // 트랜스폼.

    private Vector3 startPos = new Vector3(-1.5f, 7, 0);
    private Vector3 endPos = new Vector3(15, 4, 0);

    private void Awake()
    {
        this.myTransform = transform;
        // Init only hides the body; DoAnimation calls it again and then shows the body, so each
        // reuse from the pool starts from the hidden state.
        Init();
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

    private void Init()
    {
        myBody.gameObject.SetActive(false);
    }

    public void DoAnimation(LivingEntity standardMob)
    {
        Init(); // 초기화 해준다.
        myTransform.position = startPos;
        myBody.gameObject.SetActive(true);      // 아이콘은 무조건 키고 시작한다.
        StartCoroutine("DelayAni", standardMob);
    }

    // 스킬 지원.
    private IEnumerator DelayAni(LivingEntity standardMob)
    {
        yield return new WaitForSeconds(0.3f);
        SoundManager.Instacne.DoSkillSound(6);

        myTransform.DOMove(endPos, 0.35f).SetEase(Ease.Linear).OnComplete(() =>
        {
            myBody.gameObject.SetActive(false);
        });
        StartCoroutine("DelayDespawn", standardMob);
    }

    private IEnumerator DelayDespawn(LivingEntity standardMob)
    {
        yield return new WaitForSeconds(0.35f);
        DoAttackAll(standardMob);
        yield return new WaitForSeconds(1f);
        GameManager.SetDespawn(myTransform);
    }

    private void DoAttackAll(LivingEntity standardMob)
    {
        // If the fight is not running no damage is dealt, but DelayDespawn still despawns the
        // object a second later.
        if (!FightManager.Instance.StartFight) return;

        if (!standardMob.isAlive)
        {
            GameManager.SetDespawn(myTransform);
            return;
        }
        float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 2f);
        for (int i = FightManager.Instance.bossMobList.Count - 1; i >= 0; i--)
        {
            FightManager.Instance.bossMobList[i].TakeDamage(standardMob, damage, 2);
            ParticleManager.Instance.SpawnSkill_B_10_Arrived(FightManager.Instance.bossMobList[i].HitStandard.position);
        }
    }
}
