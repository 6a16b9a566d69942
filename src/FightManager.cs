using System.Collections;
using System.Collections.Generic;
using EZ_Pooling;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the stage fight: spawns the current stage's enemy when no fight runs and a monster stands,
/// ends the fight when one side is down (next stage and gold, or a reset that revives the field),
/// and keeps the two health gauges and the stage text.
/// </summary>
public class FightManager : MonoBehaviour
{
    public static FightManager Instance;

    [HideInInspector]
    public bool StartFight;
    [HideInInspector]
    public CurrentFightMode currentFightMode;
    [HideInInspector]
    public List<LivingEntity> bossMobList = new List<LivingEntity>();

    public HeadObject BossHeadObj, playerHeadObj;
    public LivingEntity EnemyPrefab;
    public Image PlayerHPGage, BossHPGage;
    public Text StageText;

    // The dead stay in bossMobList this long, so skills reading the list right after a hit stay valid.
    private float DeadDelay = 1f;
    private float BossSkillCoolTime = 5f;
    private StageTypes currentStageType;

    private void Awake()
    {
        Instance = this;
        GameManager.OnDungeonFightInit += OnDungeonFightInit;
        GameManager.OnRebirth += OnRebirth;
    }

    private void Start()
    {
        SetStageText();
        CheckAndSetPlayerHPGage();
    }

    private void Update()
    {
        if (StartFight) return;
        if (!currentFightMode.Equals(CurrentFightMode.NORMAL)) return;
        if (bossMobList.Count > 0) return;
        if (GetRandomMonster() == null) return;
        SpawnStageEnemy();
    }

    private void SpawnStageEnemy()
    {
        int stage = DataManager.CurrentStage;
        float pow = 1f;
        LivingEntity enemy = EZ_PoolManager.Spawn(EnemyPrefab.transform, BossHeadObj.myTransform.position, Quaternion.identity).GetComponent<LivingEntity>();
        enemy.isBoss = true;
        enemy.myAttackType = AttackType.Missile;

        if (stage % 50 == 0)
        {
            currentStageType = StageTypes.BigBoss;
            pow = Enums.BigBoss_Pow;
            enemy.myBossType = BossType.TYPE_9;
            enemy.myBossSkillType = BossSkillType.ATTACKALL;
        }
        else if (stage % 10 == 0)
        {
            currentStageType = StageTypes.Boss;
            pow = Enums.Boss_Pow;
            enemy.myBossType = BossType.TYPE_8;
            enemy.myBossSkillType = BossSkillType.ATTACKALL;
        }
        else if (stage % 10 == 5)
        {
            currentStageType = StageTypes.MiddleBoss;
            pow = Enums.MiddleBoss_Pow;
            enemy.myBossType = BossType.TYPE_5;
            enemy.myBossSkillType = BossSkillType.AGGRO;
        }
        else
        {
            currentStageType = StageTypes.Normal;
            enemy.isBoss = false;
            enemy.myAttackType = AttackType.Melee;
            enemy.myBossType = BossType.TYPE_1;
            enemy.myBossSkillType = BossSkillType.NONE;
        }

        enemy.SkillCoolTime = enemy.isBoss ? BossSkillCoolTime : 0;
        enemy.startHealth = GameManager.GetFormatedFloat(Enums.returnNormalMobHp(stage) * pow);
        enemy.startDamage = Enums.returnNormalMobDamage(stage);
        bossMobList.Add(enemy);
        enemy.Init(false);
        SetStageText();
        StartFight = true;
    }

    /// <summary>
    /// A living monster, or null when none lives.
    /// </summary>
    public LivingEntity GetRandomMonster()
    {
        List<Monster> alive = MixManager.Instance.CurrentSpawnedMonster.FindAll(m => m.isAlive);
        if (alive.Count.Equals(0)) return null;
        return alive[Random.Range(0, alive.Count)];
    }

    /// <summary>
    /// A living enemy; while a dead one waits for its despawn, that one; null when the list is empty.
    /// </summary>
    public LivingEntity GetRandomBoss()
    {
        List<LivingEntity> alive = bossMobList.FindAll(m => m.isAlive);
        if (alive.Count > 0) return alive[Random.Range(0, alive.Count)];
        return bossMobList.Count > 0 ? bossMobList[0] : null;
    }

    /// <summary>
    /// Sets the field's health gauge, and the enemy side's with it.
    /// </summary>
    public void CheckAndSetPlayerHPGage()
    {
        float current = 0, max = 0;
        for (int i = 0; i < MixManager.Instance.CurrentSpawnedMonster.Count; i++)
        {
            current += MixManager.Instance.CurrentSpawnedMonster[i].CurrentHealth;
            max += MixManager.Instance.CurrentSpawnedMonster[i].MaxHealth;
        }
        PlayerHPGage.fillAmount = max > 0 ? current / max : 0;

        current = 0;
        max = 0;
        for (int i = 0; i < bossMobList.Count; i++)
        {
            current += bossMobList[i].CurrentHealth;
            max += bossMobList[i].MaxHealth;
        }
        BossHPGage.fillAmount = max > 0 ? current / max : 0;
    }

    /// <summary>
    /// Called by a LivingEntity at zero health. Deaths after the fight has ended change nothing.
    /// </summary>
    public void OnEntityDead(LivingEntity mob)
    {
        if (!StartFight) return;

        if (mob is Monster)
        {
            if (GetRandomMonster() != null) return;
            StartFight = false;
            StartCoroutine("DelayLose");
        }
        else
        {
            if (bossMobList.Exists(m => m.isAlive)) return;
            StartFight = false;
            StartCoroutine("DelayWin");
        }
    }

    private IEnumerator DelayWin()
    {
        yield return new WaitForSeconds(DeadDelay);
        DespawnEnemies();
        if (currentFightMode.Equals(CurrentFightMode.DUNGEON))
        {
            DungeonManager.Instance.EndDungeon(true);
            yield break;
        }

        DataManager.SetStage(DataManager.CurrentStage + 1);
        DataManager.SetCoin(true, Enums.Boss_RewardGold * GetCoinCount(currentStageType));
        for (int i = 0; i < DungeonManager.Instance.DungeonColumns.Length; i++)
        {
            DungeonManager.Instance.DungeonColumns[i].CheckMyButtonAndText();
        }
        SetStageText();
    }

    private IEnumerator DelayLose()
    {
        yield return new WaitForSeconds(DeadDelay);
        GameManager.OnResetFight();
        DespawnEnemies();
        ReviveMonsters();
        if (currentFightMode.Equals(CurrentFightMode.DUNGEON))
        {
            DungeonManager.Instance.EndDungeon(false);
        }
    }

    private int GetCoinCount(StageTypes type)
    {
        switch (type)
        {
            case StageTypes.MiddleBoss:
                return Enums.Boss_MiddleBossCoinCount;
            case StageTypes.Boss:
                return Enums.Boss_BossCoinCount;
            case StageTypes.BigBoss:
                return Enums.Boss_BigBossCoinCount;
        }
        return Enums.Boss_DefaultCoinCount;
    }

    private void DespawnEnemies()
    {
        for (int i = bossMobList.Count - 1; i >= 0; i--)
        {
            GameManager.SetDespawn(bossMobList[i].myTransform);
        }
        bossMobList.Clear();
        CheckAndSetPlayerHPGage();
    }

    public void ReviveMonsters()
    {
        for (int i = 0; i < MixManager.Instance.CurrentSpawnedMonster.Count; i++)
        {
            MixManager.Instance.CurrentSpawnedMonster[i].Init(true);
        }
    }

    // A dungeon replaces the stage fight: its pending end and its enemies go.
    private void OnDungeonFightInit()
    {
        StopAllCoroutines();
        StartFight = false;
        DespawnEnemies();
    }

    // Rebirth sets the stage back: the stage fight restarts from it.
    private void OnRebirth()
    {
        StopAllCoroutines();
        StartFight = false;
        DespawnEnemies();
        ReviveMonsters();
        SetStageText();
    }

    private void SetStageText()
    {
        StageText.text = string.Format("STAGE {0}", DataManager.CurrentStage);
    }
}

/// <summary>
/// Anchor of one side of the fight (the field's monsters or the enemies).
/// </summary>
public class HeadObject : MonoBehaviour
{
    [HideInInspector]
    public Transform myTransform;

    private void Awake()
    {
        myTransform = transform;
    }
}
