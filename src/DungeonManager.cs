using EZ_Pooling;
using UnityEngine;

/// <summary>
/// The three dungeons: their rows and pets (from DataManager.DungeonLevels), the dungeon fight
/// against a strong boss, and the way home. Pet values per Enums.Pet_*: pet 1 damage, pet 2 heal
/// share, pet 3 stun seconds.
/// </summary>
public class DungeonManager : MonoBehaviour
{
    public static DungeonManager Instance;

    public DungeonPet[] PetArray;
    public DungeonColumn[] DungeonColumns;
    public DungeonBackGround dungeonBackGround;
    public Color ButtonEnableColor, ButtonDisableColor;

    private float PetCoolTime = 10f;
    private float BossSkillCoolTime = 5f;
    private float BossSturnTime = 2f;
    private int currentDungeonIndex;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        InitColumns(false);
    }

    /// <summary>
    /// Pet 1: its share of the stage enemy's health (SkillManager.PetSkill_1 takes it from the stage
    /// it fires at); pet 2: share of each monster's max health; pet 3: stun seconds.
    /// </summary>
    public float GetDamage(int index)
    {
        return GetPetValue(index, DataManager.DungeonLevels[index]);
    }

    public float GetTime(int index)
    {
        return PetCoolTime;
    }

    public string GetDamageText(int index, int level)
    {
        float value = GetPetValue(index, level);
        switch (index)
        {
            case 0:
                return string.Format("DMG {0}%", GameManager.GetFormatedFloat(value * Enums.DisplayPercentageMultiplePow));
            case 1:
                return string.Format("HEAL {0}%", GameManager.GetFormatedFloat(value * Enums.DisplayPercentageMultiplePow));
        }
        return string.Format("STUN {0}s", value);
    }

    public string GetTimeText(int index, int level)
    {
        return string.Format("{0}s", PetCoolTime);
    }

    private float GetPetValue(int index, int level)
    {
        switch (index)
        {
            case 0:
                return Enums.Pet_1_DefaultDamagePercentage + level * Enums.Pet_1_SkillPow;
            case 1:
                return Enums.Pet_2_DefaultHealPercentage + level * Enums.Pet_2_SkillPow;
        }
        return Enums.Pet_3_DefaultTime + level * Enums.Pet_3_SkillPow;
    }

    public void InitColumns(bool isInDungeon)
    {
        for (int i = 0; i < DungeonColumns.Length; i++)
        {
            DungeonColumns[i].Init(isInDungeon, DataManager.DungeonLevels[i]);
        }
    }

    /// <summary>
    /// A row's button. The stage fight gives way (FightManager listens to OnDungeonFightInit), the
    /// field revives and fights the dungeon's boss.
    /// </summary>
    public void StartDungeon(int index)
    {
        currentDungeonIndex = index;
        FightManager.Instance.currentFightMode = CurrentFightMode.DUNGEON;
        GameManager.OnDungeonFightInit();
        dungeonBackGround.SetEnable(index);
        InitColumns(true);
        FightManager.Instance.ReviveMonsters();

        int level = Enums.GetDungeonBossAbilityLevel(DataManager.DungeonLevels[index], index);
        bool isStunDungeon = index.Equals(2);
        LivingEntity boss = EZ_PoolManager.Spawn(FightManager.Instance.EnemyPrefab.transform, FightManager.Instance.BossHeadObj.myTransform.position, Quaternion.identity).GetComponent<LivingEntity>();
        boss.isBoss = true;
        boss.myAttackType = AttackType.Melee;
        boss.myBossType = BossType.TYPE_1;
        boss.myBossSkillType = isStunDungeon ? BossSkillType.DUNGEON_STURN : BossSkillType.DUNGEON_ATKALL;
        boss.SkillCoolTime = BossSkillCoolTime;
        boss.SkillContinuesTime = BossSturnTime;
        boss.startHealth = GameManager.GetFormatedFloat(Enums.returnNormalMobHp(level) * (isStunDungeon ? Enums.DungeonStunBossPow : Enums.DungeonNormalBossPow));
        boss.startDamage = Enums.returnNormalMobDamage(level);
        FightManager.Instance.bossMobList.Add(boss);
        boss.Init(false);
        FightManager.Instance.StartFight = true;
    }

    /// <summary>
    /// Called by FightManager when the dungeon fight ends (its enemies already despawned).
    /// </summary>
    public void EndDungeon(bool isWin)
    {
        if (isWin)
        {
            DataManager.DungeonLevels[currentDungeonIndex]++;
            DataManager.Save();
        }
        dungeonBackGround.gameObject.SetActive(false);
        FightManager.Instance.currentFightMode = CurrentFightMode.NORMAL;
        GameManager.OnDungeonToHomeFin();
        InitColumns(false);
        FightManager.Instance.ReviveMonsters();
    }
}
