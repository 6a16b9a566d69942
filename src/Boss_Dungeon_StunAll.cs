/*
 * Drops a stone from above the player's head and stuns every living spawned monster that lacks
 * PassiveType.A. DoAnimation sets the start and end points and shows the body. delayDo then waits
 * 0.5 s and despawns early if the attacker has died or the fight is not running; otherwise it
 * tweens the object down. DelayPoof runs beside that tween, and the tween's completion stuns
 * through DoStunAll, hides the body and schedules DelayDespawn.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

// 보스 스킬.
// 전체 몬스터 스턴.
public class Boss_Dungeon_StunAll : MonoBehaviour
{
    [HideInInspector]
    public Transform myTransform; // 내 트랜스폼.
    [HideInInspector]
    public Transform myBody;
    [HideInInspector]
    public SpriteRenderer myRender; // 내 렌더.

    private Vector2 startPos;
    private Vector2 endPos;
    private float AnimationTime = 0.6f;

    private void Awake()
    {
        this.myTransform = transform;
        // Needs a child named "Body" that carries a SpriteRenderer; without one Find returns null
        // and the next line throws.
        myBody = myTransform.Find("Body");
        myRender = myBody.GetComponent<SpriteRenderer>();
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
        Vector2 playerPos = FightManager.Instance.playerHeadObj.myTransform.position;
        // The start is 10 units above the head and the end 1 unit above, so the stone falls 9
        // units in AnimationTime (0.6 s).
        startPos = new Vector2(playerPos.x, playerPos.y + 10);
        endPos = new Vector2(playerPos.x, playerPos.y + 1);
        myTransform.position = startPos;
        myBody.gameObject.SetActive(true);
        ParticleManager.Instance.SpawnChargeParticle_Blue_8(standardMob.myTransform.position);
        StartCoroutine("delayDo", standardMob);
    }
    
    private IEnumerator delayDo(LivingEntity standardMob)
    {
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

        SoundManager.Instacne.DoSkillSound(3);
        StartCoroutine(DelayPoof());

        myTransform.DOMove(endPos, AnimationTime).SetEase(Ease.OutBounce).OnComplete(() => {
            if (standardMob.isAlive)
            {
                DoStunAll(standardMob);
            }
            SoundManager.Instacne.DoSkillSound(4);
            ParticleManager.Instance.Particle_StunStonePoof(myTransform.position);
            myBody.gameObject.SetActive(false);
            StartCoroutine("DelayDespawn", 2.5f);
        });
    }

    private IEnumerator DelayPoof()
    {
        // This is 0.6 × 0.65 = 0.39 s into the 0.6 s drop, so this first puff comes before the
        // impact puff in the completion callback.
        yield return new WaitForSeconds(AnimationTime * 0.65f);
        ParticleManager.Instance.Particle_StunStonePoof(myTransform.position);

    }

    private IEnumerator DelayDespawn(float t)
    {
        yield return new WaitForSeconds(t);
        GameManager.SetDespawn(myTransform);
    }

    private void DoStunAll(LivingEntity standardMob)
    {
        ParticleManager.Instance.Skill_B_6(standardMob.myTransform.position); // 2번째 원이 오면 몬스터가 스턴에 빠진다.
        for (int i = MixManager.Instance.CurrentSpawnedMonster.Count - 1; i >= 0; i--)
        {
            if (!MixManager.Instance.CurrentSpawnedMonster[i].isAlive) continue; // 살아있는 상태가 아니라면 넘김.
            // Monsters with PassiveType.A are left unstunned and only logged.
            if (MixManager.Instance.CurrentSpawnedMonster[i].myPassiveType.Equals(PassiveType.A))
            {
                Debug.Log("Immuned");
            }
            else
            {
                MixManager.Instance.CurrentSpawnedMonster[i].GetSturn(standardMob.SkillContinuesTime);
            }
        }
    }
}
