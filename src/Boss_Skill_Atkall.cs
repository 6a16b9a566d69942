/*
 * Fires a boss volley that damages every spawned monster at once. DelayShoot aims the object at a
 * random monster; one second later it moves the object there and rains the Arrows down around the
 * player's head. DelayDespawn is started alongside: it applies the damage at 1.5 s and despawns
 * 3.5 s after that. The falling arrows are only the visual.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

// 보스 스킬.
// 모든 몬스터 공격.
public class Boss_Skill_Atkall : MonoBehaviour
{
    [HideInInspector]
    public Transform myTransform; // 내 트랜스폼.

    public Transform[] Arrows;
    public SpriteRenderer[] ArrowRenders;

    private float AnimationTime = 3.5f;

    private void Awake()
    {
        this.myTransform = transform;
        // Hiding the arrows here means a freshly pooled object shows none until the volley starts.
        SetOffArrows(); // 처음에 끄고 시작한다.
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

    private void SetOffArrows()
    {
        for (int i = 0; i < Arrows.Length; i++)
        {
            Arrows[i].gameObject.SetActive(false);
        }
    }

    public void DoAnimation(LivingEntity standardMob)
    {
        StartCoroutine("DelayShoot", standardMob);
    }

    private IEnumerator DelayShoot(LivingEntity standardMob)
    {
        ParticleManager.Instance.SpawnBossChagrgeParticle(standardMob.HitStandard.position);
        SetOffArrows(); // 위치 조종할때는 꺼놓습니다.

        StartCoroutine("DelayDespawn", standardMob);
        myTransform.position = standardMob.ShootPos.position;
        standardMob.targetMob = FightManager.Instance.GetRandomMonster();
        if (standardMob.targetMob == null)
        {
            GameManager.SetDespawn(myTransform);
            yield break;
        }

        // Only x comes from the target, offset by 0.5; y stays at the shoot position, so the move
        // is horizontal.
        Vector3 endPos = new Vector3(standardMob.targetMob.myTransform.position.x + 0.5f, myTransform.position.y);
        GameManager.SetRot(myTransform, endPos); // 해당 곳으로 회전값이 정해진다.

        yield return new WaitForSeconds(1f);
        if (!standardMob.isAlive || !FightManager.Instance.StartFight)
        {
            GameManager.SetDespawn(myTransform);
            yield break;
        }

        // The head position is read before the move, so the arrows use where the head was when the
        // 0.15 s move began.
        Vector2 StandardPos = FightManager.Instance.playerHeadObj.myTransform.position;

        myTransform.DOMove(endPos, 0.15f).OnComplete(() => {
            for (int i = 0; i < Arrows.Length; i++)
            {
                int index = i;
                // Each arrow lands within ±1.5 of the head's y and ±2 of its x, and it starts 9 to
                // 12 units above its landing y. Arrow i starts 0.05 × i s after the move ends
                // (index 4 after 0.2 s) and falls for 0.8 s.
                float DefaultY = StandardPos.y + Random.Range(-1.5f, 1.5f);
                Arrows[index].position = new Vector2(StandardPos.x + Random.Range(-2f, 2f), DefaultY + Random.Range(9f, 12f));
                Arrows[index].rotation = Quaternion.Euler(0, 0, 180);
                Arrows[index].DOMoveY(DefaultY, 0.8f).SetEase(Ease.InBack).SetDelay(index * 0.05f).OnStart(() => {
                    Arrows[index].gameObject.SetActive(true);
                }).OnComplete(() => {
                    Arrows[index].gameObject.SetActive(false);
                    ParticleManager.Instance.SpawnSkillP_8_Poof(Arrows[index].position);
                });
            }
        });
    }

    private IEnumerator DelayDespawn(LivingEntity standardMob)
    {
        yield return new WaitForSeconds(1.5f);
        DoAttackAll(standardMob);
        yield return new WaitForSeconds(AnimationTime);
        GameManager.SetDespawn(myTransform);
    }

    private void DoAttackAll(LivingEntity standardMob)
    {
        if (!FightManager.Instance.StartFight) return;

        float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 1.2f);
        // Each list entry takes the hit; walking from the end keeps lower indices valid if an
        // entry leaves the list during the loop.
        for (int i = MixManager.Instance.CurrentSpawnedMonster.Count - 1; i >= 0; i--)
        {
            MixManager.Instance.CurrentSpawnedMonster[i].TakeDamage(standardMob, damage, 2);
        }
    }
}
