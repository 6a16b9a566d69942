/*
 * Drops a stone onto the boss head and then stuns every mob in the boss list for the given time.
 * DoAnimation sets a start point 10 units and a landing point 1 unit above the boss head, then
 * starts delayDo. After 0.5 s, delayDo either despawns the object when no fight is running or
 * bounces it down over 0.6 s. DelayPoof fires a particle partway through the fall. On landing the
 * body hides, the stun is applied and the object despawns 2.5 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EZ_Pooling;

public class Pet_StunAll : MonoBehaviour
{
    [HideInInspector]
    public Transform myTransform;
        [HideInInspector]
    public Transform myBody;
    [HideInInspector]
    public SpriteRenderer myRender;
    Vector2 startPos;
    Vector2 endPos;
    float AnimationTime = 0.6f;

    private void Awake()
    {
        myTransform = transform;
        myBody = myTransform.Find("Body");
        myRender = myBody.GetComponent<SpriteRenderer>();
    }

    public void OnSpawned()
    {
        SkillManager.Instance.AddOnList(myTransform);
    }

    public void OnDespawned()
    {
        // Cancels a pending delayDo, DelayPoof or DelayDespawn, so a reused pooled object does not
        // continue an earlier sequence.
        StopAllCoroutines();
        SkillManager.Instance.RemoveOnList(myTransform);
    }

    public void DoAnimation(float t)
    {
        // Both points are fixed when the skill starts, so a boss that moves afterwards is not
        // followed.
        Vector2 bosspos = FightManager.Instance.BossHeadObj.myTransform.position;
        startPos = new Vector2(bosspos.x, bosspos.y + 10f);
        endPos = new Vector2(bosspos.x, bosspos.y + 1f);

        myTransform.position = startPos;
        myBody.gameObject.SetActive(true);
        StartCoroutine("delayDo",t);
    }

    IEnumerator delayDo(float t)
    {
        yield return new WaitForSeconds(0.5f);
        // The fight may have ended during the half-second wait; the object then leaves without
        // falling or stunning.
        if (!FightManager.Instance.StartFight)
        {
            GameManager.SetDespawn(myTransform);
            yield break;
        }

        SoundManager.Instacne.DoSkillSound(3);
        StartCoroutine(DelayPoof());
        myTransform.DOMove(endPos, AnimationTime, false).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            DoStunAll(t);
            SoundManager.Instacne.DoSkillSound(4);
            myBody.gameObject.SetActive(false);
            StartCoroutine("DelayDespawn",2.5f);
        });
    }

    IEnumerator DelayPoof()
    {
        // With AnimationTime 0.6 the puff appears 0.39 s into the fall, at the position the stone
        // has reached by then.
        yield return new WaitForSeconds(AnimationTime*0.65f);
        ParticleManager.Instance.Particle_StunStonePoof(myTransform.position);
    }

    IEnumerator DelayDespawn(float t)
    {
        yield return new WaitForSeconds(t);
        GameManager.SetDespawn(myTransform);
    }

    void DoStunAll(float t)
    {
        // Every mob in bossMobList receives the same stun duration t.
        for (int i = FightManager.Instance.bossMobList.Count - 1; i >= 0 ; i--)
        {
            FightManager.Instance.bossMobList[i].GetSturn(t);
        }
    }
}
