/*
 * Plays a skill effect above the arena centre. After a short delay the body appears tilted, then
 * swings down with a bounce and, on landing, damages every boss using the caster's current damage.
 * The object registers with SkillManager on spawn and unregisters on despawn, where its coroutines
 * stop. If the caster has died by the time the body appears, it despawns early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Skill_B_6 : MonoBehaviour
{
    public Transform Body;
    private Transform myTransform;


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

    public void DoAnimation(LivingEntity standardMob)
    {
        myTransform.position = new Vector2(Enums.CenterPosition.x, 6.25f);
        Body.gameObject.SetActive(false);
        StartCoroutine("DelayAni", standardMob);
    }

    IEnumerator DelayAni(LivingEntity standardMob)
    {
        yield return new WaitForSeconds(0.25f);
        Body.rotation = Quaternion.Euler(0, 0, 20);
        Body.gameObject.SetActive(true);
        if (!standardMob.isAlive)
        {
            GameManager.SetDespawn(myTransform);
            yield break;
        }

        Quaternion endRot = Quaternion.Euler(0, 0, -110);
        SoundManager.Instacne.DoSkillSound(6);
        // Swings from 20 to -110 degrees in 0.375 s; the caster is checked again on completion
        // because it can die during the swing.
        Body.DORotateQuaternion(endRot, 0.375f).SetEase(Ease.OutBounce).OnComplete(delegate
        {
            if(standardMob.isAlive)
                DoAttackAll(standardMob);
            StartCoroutine("DelayDespawn");
            SoundManager.Instacne.DoSkillSound(4);
            ParticleManager.Instance.SpawnSkillP_8_Poof(new Vector2(9f, 5));
        });
    }

    IEnumerator DelayDespawn()
    {
        Body.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        GameManager.SetDespawn(myTransform);
    }

    void DoAttackAll(LivingEntity standardMob)
    {
        if (!FightManager.Instance.StartFight)
            return;
        float damage = GameManager.ReturnSkillDamage(standardMob.CurrentDamage, 1.2f);
        // Iterating from the end keeps the loop valid if TakeDamage removes a boss from the list.
        for (int i = FightManager.Instance.bossMobList.Count - 1; i >= 0; i--)
        {
            FightManager.Instance.bossMobList[i].TakeDamage(standardMob, damage);
        }
    }
}
