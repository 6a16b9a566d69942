/*
 * Despawn timing runs on this component's coroutines, so disabling or destroying its GameObject
 * stops them, and particles still waiting are then left spawned. Every effect is timed by the same
 * ParticleLifeTime, however long its own particle system plays.
 */
using System.Collections;
using EZ_Pooling;
using UnityEngine;

/// <summary>
/// Spawns the skills' particle effects from the pool and despawns each after ParticleLifeTime.
/// One prefab field per method, named after it.
/// </summary>
public class ParticleManager : MonoBehaviour
{
    public static ParticleManager Instance;

    /// <summary>
    /// Each field is assigned in the inspector and used only by the method of matching name.
    /// </summary>
    public Transform Particle_AttackOneArrivedPrefab;
    public Transform Particle_StunStonePoofPrefab;
    public Transform Skill_B_6Prefab;
    public Transform Skill_G_6_ArrivedPrefab;
    public Transform Skill_G_7_ArrivedPrefab;
    public Transform Skill_P_10_ArrivedPrefab;
    public Transform Skill_R_6_ArrivedPrefab;
    public Transform SpawnBossChagrgeParticlePrefab;
    public Transform SpawnChargeParticle_Blue_8Prefab;
    public Transform SpawnChargeParticle_Green_6Prefab;
    public Transform SpawnChargeParticle_Red_10Prefab;
    public Transform SpawnChargeParticle_Yellow_7Prefab;
    public Transform SpawnSkillP_8_PoofPrefab;
    public Transform SpawnSkill_BROWN_10_PoofPrefab;
    public Transform SpawnSkill_B_10_ArrivedPrefab;
    public Transform SpawnSkill_G_10_ArrivedPrefab;
    public Transform SpawnSkill_P_10_ArrivedPrefab;
    public Transform SpawnSkill_Y_10_ArrivedPrefab;
    public Transform SpawnSmokeParticlePrefab;
    /// <summary>
    /// SpawnHitParticle picks an entry from this array by its index argument, so valid indexes run
    /// from 0 to Length - 1.
    /// </summary>
    public Transform[] HitParticles;

    /// <summary>
    /// This is in seconds of scaled time, since WaitForSeconds follows Time.timeScale.
    /// </summary>
    private float ParticleLifeTime = 1f;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Each wrapper passes its own prefab and the position straight to SpawnParticle.
    /// </summary>
    public void Particle_AttackOneArrived(Vector3 pos)
    {
        SpawnParticle(Particle_AttackOneArrivedPrefab, pos);
    }

    public void Particle_StunStonePoof(Vector3 pos)
    {
        SpawnParticle(Particle_StunStonePoofPrefab, pos);
    }

    public void Skill_B_6(Vector3 pos)
    {
        SpawnParticle(Skill_B_6Prefab, pos);
    }

    public void Skill_G_6_Arrived(Vector3 pos)
    {
        SpawnParticle(Skill_G_6_ArrivedPrefab, pos);
    }

    public void Skill_G_7_Arrived(Vector3 pos)
    {
        SpawnParticle(Skill_G_7_ArrivedPrefab, pos);
    }

    public void Skill_P_10_Arrived(Vector3 pos)
    {
        SpawnParticle(Skill_P_10_ArrivedPrefab, pos);
    }

    public void Skill_R_6_Arrived(Vector3 pos)
    {
        SpawnParticle(Skill_R_6_ArrivedPrefab, pos);
    }

    public void SpawnBossChagrgeParticle(Vector3 pos)
    {
        SpawnParticle(SpawnBossChagrgeParticlePrefab, pos);
    }

    public void SpawnChargeParticle_Blue_8(Vector3 pos)
    {
        SpawnParticle(SpawnChargeParticle_Blue_8Prefab, pos);
    }

    public void SpawnChargeParticle_Green_6(Vector3 pos)
    {
        SpawnParticle(SpawnChargeParticle_Green_6Prefab, pos);
    }

    public void SpawnChargeParticle_Red_10(Vector3 pos)
    {
        SpawnParticle(SpawnChargeParticle_Red_10Prefab, pos);
    }

    public void SpawnChargeParticle_Yellow_7(Vector3 pos)
    {
        SpawnParticle(SpawnChargeParticle_Yellow_7Prefab, pos);
    }

    public void SpawnSkillP_8_Poof(Vector3 pos)
    {
        SpawnParticle(SpawnSkillP_8_PoofPrefab, pos);
    }

    public void SpawnSkill_BROWN_10_Poof(Vector3 pos)
    {
        SpawnParticle(SpawnSkill_BROWN_10_PoofPrefab, pos);
    }

    public void SpawnSkill_B_10_Arrived(Vector3 pos)
    {
        SpawnParticle(SpawnSkill_B_10_ArrivedPrefab, pos);
    }

    public void SpawnSkill_G_10_Arrived(Vector3 pos)
    {
        SpawnParticle(SpawnSkill_G_10_ArrivedPrefab, pos);
    }

    public void SpawnSkill_P_10_Arrived(Vector3 pos)
    {
        SpawnParticle(SpawnSkill_P_10_ArrivedPrefab, pos);
    }

    public void SpawnSkill_Y_10_Arrived(Vector3 pos)
    {
        SpawnParticle(SpawnSkill_Y_10_ArrivedPrefab, pos);
    }

    public void SpawnSmokeParticle(Vector3 pos)
    {
        SpawnParticle(SpawnSmokeParticlePrefab, pos);
    }

    public void SpawnHitParticle(Vector3 pos, int index)
    {
        // An index outside HitParticles throws before anything is spawned.
        SpawnParticle(HitParticles[index], pos);
    }

    private void SpawnParticle(Transform prefab, Vector3 pos)
    {
        // The spawned transform is handed straight to its own coroutine, so overlapping effects
        // each despawn on their own schedule.
        StartCoroutine(DelayDespawn(EZ_PoolManager.Spawn(prefab, pos, Quaternion.identity)));
    }

    private IEnumerator DelayDespawn(Transform particle)
    {
        // A timeScale of 0 holds this wait, so paused effects stay until time runs again.
        yield return new WaitForSeconds(ParticleLifeTime);
        // The transform goes back to the pool rather than being destroyed, so later spawns of the
        // same prefab can reuse it.
        GameManager.SetDespawn(particle);
    }
}
