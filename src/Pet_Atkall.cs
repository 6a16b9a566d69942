/*
 * Plays a pet skill that swings a body sprite down and then damages every mob in the boss list.
 * DoAnimation places the object at a fixed world position and starts DelayAni. DelayAni shows the
 * body after 0.3 s, rotates it from 110 to -90 degrees over one second, then deals damage and
 * despawns the object. Spawning and despawning register the object with SkillManager, and
 * despawning also stops any pending coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EZ_Pooling;

public class Pet_Atkall : MonoBehaviour
{
    public Transform Body;

    Transform myTransform;

    private void Awake()
    {
        myTransform = transform;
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

    public void DoAnimation(float dmg)
    {
        myTransform.position = new Vector2(9.5f, 12f);
        Body.gameObject.SetActive(false);
        StartCoroutine("DelayAni", dmg);
    }

    IEnumerator DelayAni(float dmg)
    {        
        // The start angle is set while the body is still hidden, so it appears already rotated.
        Body.rotation = Quaternion.Euler(0, 0, 110);
        yield return new WaitForSeconds(0.3f);

        Body.gameObject.SetActive(true);
        Quaternion endRot = Quaternion.Euler(0, 0, -90);
        SoundManager.Instacne.DoSkillSound(10);
        Body.DORotateQuaternion(endRot, 1f).SetEase(Ease.InBack).OnComplete(() =>
        {
            DoAttackAll(dmg);
            // The body is hidden and the object despawned even when DoAttackAll returned early
            // outside a fight.
            Body.gameObject.SetActive(false);
            GameManager.SetDespawn(myTransform);
        });
    }

    void DoAttackAll(float dmg)
    {
        // Outside a fight the swing still finishes but deals no damage.
        if (!FightManager.Instance.StartFight) return;

        float finalDMG = GameManager.ReturnSkillDamage(dmg, 1.5f);
        SoundManager.Instacne.DoSkillSound(6);
        // Walking backwards keeps unvisited entries in place if a damaged mob leaves bossMobList
        // during the loop.
        for (int i = FightManager.Instance.bossMobList.Count - 1; i >= 0; i--)
        {
            FightManager.Instance.bossMobList[i].TakeDamage(null,finalDMG,2);
            ParticleManager.Instance.SpawnHitParticle(FightManager.Instance.bossMobList[i].HitStandard.position, 0);
        }
    }
}
