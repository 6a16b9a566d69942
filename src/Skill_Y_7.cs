/*
 * Runs an arrow-rain skill on two parallel coroutines. DelayShoot moves the emitter from the
 * caster toward a random boss and, after one second, drops every arrow onto the boss head; the
 * arrows deal no damage themselves. DelayDespawn, started at the same moment, damages every boss
 * 1.5 s in with factor 1.2 and despawns the object 3.5 s later. Damage timing therefore does not
 * depend on the arrows landing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Skill_Y_7 : MonoBehaviour
{
    [HideInInspector]
    public Transform myTransform;
    public Transform[] Arrows;
    public SpriteRenderer[] ArrowRenders;

    float AnimationTime = 3.5F;


    private void Awake()
    {
        myTransform = transform;
        SetOffArrows();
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

    void SetOffArrows()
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

    IEnumerator DelayShoot(LivingEntity standardMob)
    {
        ParticleManager.Instance.SpawnChargeParticle_Yellow_7(standardMob.HitStandard.position);
        SetOffArrows();
        // Started before the first yield, so the 1.5 s damage timer and the 1 s shot wait run from
        // the same moment.
        StartCoroutine("DelayDespawn", standardMob);
        myTransform.position = standardMob.ShootPos.position;
        standardMob.targetMob = FightManager.Instance.GetRandomBoss();
        // The aim point is half a unit right of the boss and at the emitter's own height, so the
        // emitter ends up pointing level toward it.
        Vector3 endPos = new Vector3(standardMob.targetMob.myTransform.position.x + 0.5f, myTransform.position.y);
        GameManager.SetRot(myTransform, endPos);
        yield return new WaitForSeconds(1f);
        if(!standardMob.isAlive || !FightManager.Instance.StartFight)
        {
            GameManager.SetDespawn(myTransform);
            yield break;
        }
        Vector2 StandardPos = FightManager.Instance.BossHeadObj.myTransform.position;
        myTransform.DOMove(endPos, 0.15f).OnComplete(delegate 
        {
            for (int i = 0; i < Arrows.Length; i++)
            {
                // A per-iteration copy is needed: all tween callbacks would otherwise share the
                // single loop variable and read its final value.
                int index = i;
                float DefaultY = StandardPos.y + Random.Range(-1.5f, 1.5f);
                // Each arrow lands within 2 units sideways and 1.5 vertically of the boss head and
                // starts 9 to 12 units above its landing height. With six arrows, the last starts
                // falling 0.25 s after the first.
                Arrows[index].position = new Vector2(StandardPos.x + Random.Range(-2f, 2f), DefaultY + Random.Range(9f, 12f));
                Arrows[index].rotation = Quaternion.Euler(0, 0, 180);
                Arrows[index].DOMoveY(DefaultY, 0.8f)
                    .SetEase(Ease.InBack)
                    .SetDelay(index * 0.05f)
                    .OnStart(delegate { Arrows[index].gameObject.SetActive(true); SoundManager.Instacne.DoSkillSound(8); })
                    .OnComplete(delegate 
                    {
                        Arrows[index].gameObject.SetActive(false);
                        ParticleManager.Instance.SpawnSkillP_8_Poof(Arrows[index].position);
                        SoundManager.Instacne.DoSkillSound(9);
                    });
            }
        });
    }

    IEnumerator DelayDespawn(LivingEntity standardMob)
    {
        yield return new WaitForSeconds(1.5f);
        DoAttackAll(standardMob, GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 1.2f));
        yield return new WaitForSeconds(AnimationTime);
        GameManager.SetDespawn(myTransform);
    }

    void DoAttackAll(LivingEntity standardMob, float damage)
    {
        if (!FightManager.Instance.StartFight)
            return;
        for (int i = FightManager.Instance.bossMobList.Count - 1; i >= 0; i--)
        {
            FightManager.Instance.bossMobList[i].TakeDamage(standardMob, damage);
        }
    }

    public void SetRot(Transform standardPos, Vector3 targetPos)
    {
        // Points up along the line from the transform's x and y to targetPos, keeping targetPos.z
        // in the vector.
        standardPos.up = targetPos - new Vector3(standardPos.position.x, standardPos.position.y, 0);
    }
}
