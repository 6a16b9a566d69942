/*
 * Spawns pooled missiles for shooting mobs and bosses, and tracks live missiles so a fight reset
 * or a rebirth can clear them. SpawnMissile and SpawnBossMissile map the shooter's type to a
 * prefab and spawn it at the shooter's ShootPos through EZ_PoolManager. They then initialise it
 * with the shooter, its current target and the damage. AddMissileOnList and RemoveMissileOnList
 * maintain currentSpwanedMissile, and DespawnAllMissiles returns every listed missile to the pool
 * and empties the list. Instance is assigned in Awake, so callers can reach it only after this
 * object has awoken.
 */
using System.Collections.Generic;
using EZ_Pooling;
using UnityEngine;

public class MissileManager : MonoBehaviour
{
    /// <summary>
    /// Singleton reference assigned in Awake; a second instance would overwrite it.
    /// </summary>
    public static MissileManager Instance;

    /// <summary>
    /// One prefab per shooting boss type; for the array field, one variant is picked at random for
    /// each shot.
    /// </summary>
    public MissileObject BossMissile_Type9;
    public MissileObject BossMissile_Type8;
    public MissileObject BossMissile_Type5;
    public MissileObject[] BossMissile_Type3;

    /// <summary>
    /// Prefabs for the mob types that shoot. The numeric suffixes do not line up with the MobType
    /// names, so ReturnMissileTransform is the only place that maps them.
    /// </summary>
    public MissileObject Missle_3;
    public MissileObject Missle_6;
    public MissileObject Missle_9;
    public MissileObject Missle_12;
    public MissileObject Missle_13;
    public MissileObject Missle_17;

    public MissileObject Missle_21;
    public MissileObject Missle_24;
    public MissileObject Missle_25;
    public MissileObject Missle_26;

    public MissileObject[] Missile_30;
    public MissileObject[] Missile_32;
    public MissileObject Missle_37;
    public MissileObject Missle_38;
    public MissileObject Missle_41;

    public MissileObject[] Missile_42;
    public MissileObject[] Missile_45;
    public MissileObject Missle_51;
    public MissileObject Missle_53;

    public MissileObject Missle_56;
    public MissileObject Missle_60;

    /// <summary>
    /// Missiles currently out of the pool, with each missile listed at most once.
    /// </summary>
    public List<MissileObject> currentSpwanedMissile = new List<MissileObject>();


    private void Awake()
    {
        Instance = this;
        // A fight reset and a rebirth both clear every live missile.
        GameManager.OnResetFight += OnResetFight;
        GameManager.OnRebirth += DespawnAllMissiles;
    }

    private void OnResetFight()
    {
        DespawnAllMissiles();
    }

    public void DespawnAllMissiles()
    {
        // Iterating from the end keeps indexes valid if despawning removes entries from this list;
        // Clear then empties whatever remains.
        for (int i = currentSpwanedMissile.Count - 1; i >= 0; i--)
        {
            GameManager.SetDespawn(currentSpwanedMissile[i].myTransform);
        }
        currentSpwanedMissile.Clear();
    }


    public void AddMissileOnList(MissileObject missile)
    {
        // The Contains check keeps a missile from being listed twice when it is added again.
        if (!currentSpwanedMissile.Contains(missile))
        {
            currentSpwanedMissile.Add(missile);
        }
    }

    public void RemoveMissileOnList(MissileObject missile)
    {
        // Removing a missile that is not listed does nothing.
        if (currentSpwanedMissile.Contains(missile))
        {
            currentSpwanedMissile.Remove(missile);
        }
    }

    public void SpawnMissile(LivingEntity standardMob,MobType myType, float dmg)
    {
        Vector2 shootPos = standardMob.ShootPos.position;
        // The missile starts at the shooter's ShootPos with no rotation, and Init receives the
        // targetMob the shooter has at spawn time.
        MissileObject tempObj = EZ_PoolManager.Spawn(ReturnMissileTransform(myType), shootPos, Quaternion.identity).GetComponent<MissileObject>();
        tempObj.Init(shootPos, standardMob, standardMob.targetMob, dmg);
    }

    public void SpawnBossMissile(LivingEntity standardMob, BossType bossType, float dmg)
    {
        Vector2 shootPos = standardMob.ShootPos.position;
        MissileObject tempObj = EZ_PoolManager.Spawn(ReturnBossMissileTransform(bossType), shootPos, Quaternion.identity).GetComponent<MissileObject>();
        tempObj.Init(shootPos, standardMob, standardMob.targetMob, dmg);
    }

    /// <summary>
    /// TYPE_3 picks one of its variants with Random.Range, whose upper bound is exclusive, so with
    /// 3 entries the index is 0, 1 or 2. Any boss type without a case returns null.
    /// </summary>
    Transform ReturnBossMissileTransform(BossType type)
    {
        Transform temp = null;
        switch (type)
        {
            case BossType.TYPE_3:
                temp = BossMissile_Type3[Random.Range(0,BossMissile_Type3.Length)].myTransform;
                break;
            case BossType.TYPE_5:
                temp = BossMissile_Type5.myTransform;
                break;
            case BossType.TYPE_8:
                temp = BossMissile_Type8.myTransform;
                break;
            case BossType.TYPE_9:
                temp = BossMissile_Type9.myTransform;
                break;
        }
        return temp;
    }

    /// <summary>
    /// Maps each shooting mob type to its prefab; any type without a case returns null. Array
    /// fields choose at random: with 2 prefabs in Missile_30, Random.Range(0, 2) yields 0 or 1.
    /// </summary>
    Transform ReturnMissileTransform(MobType type)
    {
        Transform temp = null;
        switch (type)
        {
            case MobType.LEVEL_E_3:
                temp = Missle_3.myTransform;
                break;
            case MobType.LEVEL_E_6:
                temp = Missle_6.myTransform;
                break;
            case MobType.LEVEL_D_3:
                temp = Missle_9.myTransform;
                break;
            case MobType.LEVEL_D_7:
                temp = Missle_12.myTransform;
                break;
            case MobType.LEVEL_D_8:
                temp = Missle_13.myTransform;
                break;
            case MobType.LEVEL_D_12:
                temp = Missle_17.myTransform;
                break;
            case MobType.LEVEL_C_4:
                temp = Missle_21.myTransform;
                break;
            case MobType.LEVEL_C_7:
                temp = Missle_24.myTransform;
                break;
            case MobType.LEVEL_C_8:
                temp = Missle_25.myTransform;
                break;
            case MobType.LEVEL_C_9:
                temp = Missle_26.myTransform;
                break;
            case MobType.LEVEL_B_1:
                temp = Missile_30[Random.Range(0, Missile_30.Length)].myTransform;
                break;
            case MobType.LEVEL_B_3:
                temp = Missile_32[Random.Range(0, Missile_32.Length)].myTransform;
                break;
            case MobType.LEVEL_B_8:
                temp = Missle_37.myTransform;
                break;
            case MobType.LEVEL_B_9:
                temp = Missle_38.myTransform;
                break;
            case MobType.LEVEL_B_12:
                temp = Missle_41.myTransform;
                break;
            case MobType.LEVEL_A_1:
                temp = Missile_42[Random.Range(0, Missile_42.Length)].myTransform;
                break;
            case MobType.LEVEL_A_4:
                temp = Missile_45[Random.Range(0, Missile_45.Length)].myTransform;
                break;
            case MobType.LEVEL_A_10:
                temp = Missle_51.myTransform;
                break;
            case MobType.LEVEL_A_12:
                temp = Missle_53.myTransform;
                break;
            case MobType.LEVEL_S_3:
                temp = Missle_56.myTransform;
                break;
            case MobType.LEVEL_S_6:
                temp = Missle_60.myTransform;
                break;
        }
        return temp;
    }
}
