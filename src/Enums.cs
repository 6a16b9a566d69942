/*
 * Static tuning table: positions, balance constants, pet, passive, artifact and shop parameters,
 * animation names and layers. It also holds formulas that derive dungeon unlock stages and
 * normal-mob stats from a stage number. The bonus arrays are mutable statics of six entries each,
 * shared by any code that writes them. No member needs an instance, even though the class is a
 * MonoBehaviour.
 */
using UnityEngine;

public class Enums : MonoBehaviour
{
    public static Vector2 CenterPosition = new Vector2(6.25f, -24);
    public static Vector3 CamDefaultPos = new Vector3(6.275f, 0f, -10f);
    public static Vector3 CamFightStartPos = new Vector3(3.1f, 0f, -10f);


    public const int DefaultSupplyCount = 12;

    public const float MiddleBoss_Pow = 1.5f;
    public const float Boss_Pow = 1.5f;
    public const float BigBoss_Pow = 10f;

    public const float DungeonNormalBossPow = 50f;
    public const float DungeonStunBossPow = 200f;

    public const int Boss_RewardGold = 12;
    public const int Boss_DefaultCoinCount = 4;
    public const int Boss_MiddleBossCoinCount = 8;
    public const int Boss_BossCoinCount = 11;
    public const int Boss_BigBossCoinCount = 15;

    public const float Pet_1_SkillPow = 0.05f;
    public const float Pet_1_DefaultDamagePercentage = 0.25f;

    public const float Pet_2_SkillPow = 0.05f;
    public const float Pet_2_DefaultHealPercentage = 0.25f;

    public const float Pet_3_SkillPow = 1f;
    public const float Pet_3_DefaultTime = 2f;

    public const int Skill_PotionUseCount = 1;

    public const float MonsterRandomMoveXOffset = 1f;
    public const float MonsterRandomMoveYOffset = 0.5f;


    public const int LAYER_DROPBOX = 11;
    public const int LAYER_UI = 5;

    public const string FlyingMobTpName = "FlyingMobDefault";
    public const string MyLocalHeadName = "LocalHead";

    public const string Animation_Attack = "attack";
    public const string Animation_Dead = "dead";
    public const string Animation_Idle = "idle";
    public const string Animation_Skill = "skill";

    public const float FlyingMob_DefaultY = 2.2f;
    public const int DefaultFirstBossReward = 10;
    public const float DeafultAnimationSpeed = 1f;
    public const int Rebirth_MinStage = 10;
    public const int Rebirth_PotionCount = 5;
    public const int Default_StartGold = 10000;
    public const int Default_StartDia = 50;
    public const int Default_Potion = 3;


    public const int TimeShop_Level_1_Cost = 10;
    public const int TimeShop_Level_2_Cost = 20;
    public const int TimeShop_Level_3_Cost = 30;
    public const int TimeShop_RangeMax = 30;

    public const int DefaultGachaCost = 1000;
    public const float Gacha_SuffleTime = 3600;
    public const int DefaultInstanceDiaCost = 5;

    public const float MOB_SPAWN_X_MIN = -2f;
    public const float MOB_SPAWN_X_MAX = 0f;
    public const float MOB_IDLE_MAX_Y_DEFAULT = 5.5f;
    public const float MOB_IDLE_MIN_Y_DEFAULT = 3f;
    public const float MOB_Y_OFFSET = 2.25f;

    public const float MOB_ROTATION_MAX = 17.5f;

    public const float MOB_X_ONSPAWN = -3f;

    public const float ATTACK_MEELE_RANGE = 2f;
    public const float CamMoveSpeed = 2f;

    public const float MissileSpeed = 12f;

    public const float DamageTextXOffset = 0.4f;

    public const float BodyRealeaseSpeed = 11f;

    public const int Passive_C_MaxCount = 3;
    public const float Passive_D_MultiplyOffset = 1.1f;
    public const float Passive_D_Max = 1f;

    public const int Passive_E_MaxCount = 5;

    public const int Passive_F_MaxCount = 10;
    public const float Passive_F_MultiplyOffset = 1.1f;

    public const int Passive_G_Range = 1;
    public const int Passive_G_Damage = 100;

    public const float Passive_H_SkillGageMinusOffset = 1f;

    public const float Passive_I_SturnTime = 2f;

    public const int Passive_K_Count = 1;
    public const float Passive_K_RecoveryOffset = 0.5f;

    public const float Passive_M_ReturnDamageOffset = 0.2f;

    public const float Passive_N_healOffset = 0.2f;

    #region 6star

    /// <summary>
    /// The six 6-star indices are consecutive, from 54 through 59.
    /// </summary>
    public const int S_1_Index = 54;
    public const int S_2_Index = 55;
    public const int S_3_Index = 56;
    public const int S_4_Index = 57;
    public const int S_5_Index = 58;
    public const int S_6_Index = 59;


    public const float STAR_6_1_HPBONUS = 0.1f;
    public const float STAR_6_3_HPBONUS = 0.35f;
    public const float STAR_6_4_HPBONUS = 0.35f;
    public const float STAR_6_5_HPBONUS = 0.1f;

    public const float STAR_6_2_DAMAGEBONUS = 0.1f;
    public const float STAR_6_3_DAMAGEBONUS = 0.35f;
    public const float STAR_6_4_DAMAGEBONUS = 0.35f;
    public const float STAR_6_6_DAMAGEBONUS = 0.1f;

    /// <summary>
    /// Each array has six entries, all zero until assigned.
    /// </summary>
    public static float[] RACE_HPBONUS = new float[6];
    public static float[] RACE_DAMAGEBONUS = new float[6];

    #endregion

    public const int MinusLevel1MobsIndex = 6;

    #region artifacts

    public static float[] RACE_UPGRADE_HPBONUS = new float[6];
    public static float[] RACE_UPGRADE_DAMAGEBONUS = new float[6];

    public const float Arti_Race_HPPow = 0.2f;
    public const float Arti_Race_ATKPow = 0.2f;

    public const float Upgrade_Race_AtkPow = 0.1f;
    public const float Upgrade_Race_HpPow = 0.1f;

    public const int DisplayPercentageMultiplePow = 100;
    public const int Arti_SupplyPow = 1;

    /// <summary>
    /// Both artifact reward periods are 60 × 60 = 3600.
    /// </summary>
    public const float Arti_Gold_DefaultRewardTime = 60 * 60;
    public const int Arti_Gold_RewardPow = 10000;

    public const float Arti_Dia_DefaultRewardTime = 60 * 60;
    public const int Arti_Dia_RewardPow = 30;

    public const int Arti_GoldCost_Pow = 50;
    public const int Arti_DiaCost_Pow = 50;
    public const int Arti_SupplyCost_Pow = 50;
    public const int Arti_UnitsCost_Pow = 50;
    public const int Arti_SpellCost_Pow = 50;

    public const int Upgrade_Race_Pow = 1000;

    #endregion




    public const float MobsOffset_To_Head_X = 2f;
    public const float MobsOffset_To_Head_Y = 1.25f;  
    
    public const float Character_HalfX = 3.5f;
    public const float Enemy_HalfX = 9;

    public const float Right_OutPos = 17.625f;
    public const float Left_OutPos = -5.125f;

    public const float Heads_Offset_OnPush = 2.5f;
    public const float Heads_Offset_OnPull = 0.75f;
    public const float HeadsMovsSpeed = 1;

    /// <summary>
    /// Column 2 unlocks at 150 plus 150 per next level; other columns unlock at 100 per next level.
    /// At level 0 this gives 300 for column 2 and 100 otherwise; at level 2 it gives 600 and 300.
    /// </summary>
    public static int GetDungeonTargetStage(int myLevel, int ColumnIndex)
    {
        return ColumnIndex.Equals(2) ? 150 + ((myLevel+1) * 150) : ((myLevel + 1) * 100);
    }

    /// <summary>
    /// This is the target stage plus 30, so column 0 at level 1 gives 230.
    /// </summary>
    public static int GetDungeonBossAbilityLevel(int myLevel, int ColumnIndex)
    {
        return ColumnIndex.Equals(2) ? 150 + ((myLevel + 1) * 150) + 30 : ((myLevel + 1) * 100) + 30;
    }

    /// <summary>
    /// Below stage 14, HP grows linearly as 10 + 10 per stage. From stage 14 that base is
    /// multiplied by 1 + stage × GetPow(stage), so stage 13 gives 140 but stage 14 jumps to 150 ×
    /// 1.42 = 213. At stage 20 the base is 210 and the factor 1.6, giving 336 before
    /// GameManager.GetFormatedFloat.
    /// </summary>
    public static float returnNormalMobHp(int currentStage)
    {
        float returnValue = 0;

        if (currentStage < 14)
        {
            returnValue = (10 + (10 * currentStage));
        }
        else
        {
            returnValue = (10 + (10 * currentStage)) * (1 + (currentStage * GetPow(currentStage)));
        }
            
        return GameManager.GetFormatedFloat(returnValue);
    }

    /// <summary>
    /// Damage follows the HP formula with a base of 2 + 2 per stage, so stage 20 gives 42 × 1.6 =
    /// 67.2 before formatting.
    /// </summary>
    public static float returnNormalMobDamage(int currentStage)
    {
        float returnValue = 0;

        if (currentStage < 14)
        {
            returnValue = (2 + (2 * currentStage));
        }
        else
        {
            returnValue = (2 + (2 * currentStage)) * (1 + (currentStage * GetPow(currentStage)));
        }
            
        return GameManager.GetFormatedFloat(returnValue);
    }

    /// <summary>
    /// Adds 0.01 for each step of 50 while the remaining stage is above 50. Stage 50 gives 0.03,
    /// stages 51 to 100 give 0.04, and stage 101 gives 0.05.
    /// </summary>
    static float GetPow(int currentStage)
    {
        float returnFloat = 0f;
       
        int redundancyLoop = currentStage;

        while (redundancyLoop > 50)
        {
            redundancyLoop -= 50;

            // Each step adds 0.01 in floating point, so the sum can differ slightly from the exact
            // decimal.
            returnFloat += 0.01f;
        }
        return 0.03f + returnFloat;
    }


}
