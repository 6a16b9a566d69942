using UnityEngine;

/// <summary>
/// The int value indexes the race bonus arrays, so the first six races keep their order. BOSS comes
/// last.
/// </summary>
public enum MonsterRace { HUMAN, ANIMAL, ELF, FOREST, DARK, MACHINE, BOSS }
public enum AttackType { Melee, Missile, Heal }
public enum MoveType { Move, FLYING }
public enum PassiveType { NONE, A, B, C, D, E, F, G, H, I, J, K, L, M, N }
public enum SubPassiveType { NONE, A, B, C, D, E, F }
public enum MobSkillType { NONE, A, B, C, D,E,F,G,H,I,J,K,L,M,N,O,P,Q,R,S,T,U,V,W,X,Y,Z,ZZ,ZZZ }
/// <summary>
/// The grades hold E 6, D to A 12 each, and S 6, which makes 60 values in order.
/// </summary>
public enum MobType { 
        LEVEL_E_1, LEVEL_E_2, LEVEL_E_3, LEVEL_E_4, LEVEL_E_5, LEVEL_E_6, 
        LEVEL_D_1, LEVEL_D_2, LEVEL_D_3, LEVEL_D_4, LEVEL_D_5, LEVEL_D_6, LEVEL_D_7, LEVEL_D_8, LEVEL_D_9, LEVEL_D_10, LEVEL_D_11, LEVEL_D_12, 
        LEVEL_C_1, LEVEL_C_2, LEVEL_C_3, LEVEL_C_4, LEVEL_C_5, LEVEL_C_6, LEVEL_C_7, LEVEL_C_8, LEVEL_C_9, LEVEL_C_10, LEVEL_C_11, LEVEL_C_12, 
        LEVEL_B_1, LEVEL_B_2, LEVEL_B_3, LEVEL_B_4, LEVEL_B_5, LEVEL_B_6, LEVEL_B_7, LEVEL_B_8, LEVEL_B_9, LEVEL_B_10, LEVEL_B_11, LEVEL_B_12, 
        LEVEL_A_1, LEVEL_A_2, LEVEL_A_3, LEVEL_A_4, LEVEL_A_5, LEVEL_A_6, LEVEL_A_7, LEVEL_A_8, LEVEL_A_9, LEVEL_A_10, LEVEL_A_11, LEVEL_A_12, 
        LEVEL_S_1, LEVEL_S_2, LEVEL_S_3, LEVEL_S_4, LEVEL_S_5, LEVEL_S_6, }   //기본 몬스터들의 타입과 아레나 스테이지 보스 타입

public interface IDamageable {
    /// <summary>
    /// type picks the damage number: 0 on an enemy, 1 on a monster, 2 skill.
    /// </summary>
    void TakeDamage(LivingEntity hittedMob, float damage, int type);
    void Init(bool isReinit);
}

/// <summary>
/// A monster on the player's field. Its data comes from one MonsterTable.csv row (MixManager builds
/// one template per row); damage and health take the race totem and race upgrade bonuses.
/// </summary>
public class Monster : LivingEntity
{
    public MobType myType;
    public MonsterRace myRace;
    public string myName;
    public int myStarLevel;
    public MobSkillType mySkillType;
    public PassiveType myPassiveType;
    public SubPassiveType mySubPassiveType;
    public int ResellCost;

    public int GetMyRaceIndex()
    {
        return (int)myRace;
    }

    public int GetMyTypeIndex()
    {
        return (int)myType;
    }

    public override void SetStats()
    {
        int race = GetMyRaceIndex();
        CurrentDamage = GameManager.GetFormatedFloat(startDamage * (1 + Enums.RACE_DAMAGEBONUS[race] + Enums.RACE_UPGRADE_DAMAGEBONUS[race]));
        MaxHealth = GameManager.GetFormatedFloat(startHealth * (1 + Enums.RACE_HPBONUS[race] + Enums.RACE_UPGRADE_HPBONUS[race]));
    }

    protected override LivingEntity FindTarget()
    {
        return FightManager.Instance.GetRandomBoss();
    }

    protected override void DoAttack()
    {
        if (myAttackType.Equals(AttackType.Missile))
            MissileManager.Instance.SpawnMissile(this, myType, CurrentDamage);
        else
            targetMob.TakeDamage(this, CurrentDamage, 0);
    }

    protected override void DoSkill()
    {
        SkillManager.Instance.DoMobSkill(this, mySkillType);
    }

    // Pool callback: a sold monster leaves the field's list.
    public void OnDespawned()
    {
        MixManager.Instance.RemoveMonster(this);
    }
}
