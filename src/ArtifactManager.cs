/*
 * Runs the artifact tab's purchases and keeps the static race bonus tables in Enums in line with
 * the saved levels. Awake publishes Instance and writes the bonuses before the saved monsters are
 * spawned. Start pushes each row's level and cost into its column and initialises the gem totem.
 * Both buy methods follow the same order: check the balance, spend through DataManager, raise the
 * level, recompute the bonuses (which re-stats every spawned monster), save, then refresh the row.
 * A row's array index also serves as its type's enum value.
 */
using UnityEngine;

/// <summary>
/// The artifact tab: totems bought with gems, race upgrades bought with gold.
/// </summary>
public class ArtifactManager : MonoBehaviour
{
    /// <summary>
    /// The scene's buttons call BuyTotem and BuyUpgrade through this instance.
    /// </summary>
    public static ArtifactManager Instance;

    public TotemColumn[] TotemColumns;     // index = (int)myTotemColumnType
    public UpgradeColumn[] UpgradeColumns; // index = (int)UpgradeColumnType
    public DiaTotem diaTotem;

    /// <summary>
    /// This matches the six-entry race level arrays in DataManager.
    /// </summary>
    private const int RaceCount = 6;

    // The bonuses are in place before the saved monsters are spawned in MixManager.Start.
    private void Awake()
    {
        Instance = this;
        ApplyRaceBonuses();
    }

    private void Start()
    {
        for (int i = 0; i < TotemColumns.Length; i++)
        {
            InitTotem(i);
        }
        for (int i = 0; i < UpgradeColumns.Length; i++)
        {
            InitUpgrade(i);
        }
        diaTotem.Init();
    }

    public void BuyTotem(int index)
    {
        // The cost is read before the level rises. At level 0, a totem costs its multiplier times
        // 1, and after the purchase the row shows the multiplier times 2.
        int cost = GetTotemCost(index);
        if (DataManager.DIA < cost)
        {
            UIManager.Instance.DiaDenied();
            return;
        }
        // SetDia stores the new gem count itself. Save, called below, writes only the levels.
        DataManager.SetDia(false, cost);
        AddTotemLevel(index);
        ApplyRaceBonuses();
        DataManager.Save();
        InitTotem(index);
        // A higher supply level raises DataManager.MaxSupplyCount, so the supply text is
        // rewritten. A higher gem level re-initialises the gem totem.
        switch ((myTotemColumnType)index)
        {
            case myTotemColumnType.SUPPLY:
                DictionaryManager.Instance.SetSupplyText();
                break;
            case myTotemColumnType.DIA:
                diaTotem.Init();
                break;
        }
    }

    public void BuyUpgrade(int index)
    {
        int cost = GetUpgradeCost(index);
        if (DataManager.GOLD < cost)
        {
            UIManager.Instance.CoinDenied();
            return;
        }
        DataManager.SetCoin(false, cost);
        // The upgrade row index is used directly as the race index, 0 to 5.
        DataManager.RaceUpgradeLevels[index]++;
        ApplyRaceBonuses();
        DataManager.Save();
        InitUpgrade(index);
        UpgradeColumns[index].DoAnimation();
    }

    private void InitTotem(int index)
    {
        TotemColumns[index].Init(GetTotemLevel(index), GetTotemCost(index));
    }

    private void InitUpgrade(int index)
    {
        UpgradeColumns[index].Init(DataManager.RaceUpgradeLevels[index], GetUpgradeCost(index));
    }

    private int GetUpgradeCost(int index)
    {
        // The cost grows linearly. At level 0 an upgrade costs Upgrade_Race_Pow; at level 2 it
        // costs three times that.
        return Enums.Upgrade_Race_Pow * (DataManager.RaceUpgradeLevels[index] + 1);
    }

    // Race rows come in pairs from RED_ATTACK: attack then HP, one pair per MonsterRace.
    private int GetRace(int index)
    {
        // With RED_ATTACK as R, row R is race 0 attack, R + 1 is race 0 HP and R + 3 is race 1 HP.
        // So (3) / 2 gives 1, and the remainder 1 marks an HP row.
        return (index - (int)myTotemColumnType.RED_ATTACK) / 2;
    }

    private bool IsHpRow(int index)
    {
        return (index - (int)myTotemColumnType.RED_ATTACK) % 2 == 1;
    }

    private int GetTotemLevel(int index)
    {
        switch ((myTotemColumnType)index)
        {
            case myTotemColumnType.SUPPLY: return DataManager.SupplyArtiLevel;
            case myTotemColumnType.GOLD: return DataManager.GoldArtiLevel;
            case myTotemColumnType.DIA: return DataManager.DiaArtiLevel;
        }
        return IsHpRow(index) ? DataManager.RaceHpArtiLevels[GetRace(index)] : DataManager.RaceAtkArtiLevels[GetRace(index)];
    }

    private void AddTotemLevel(int index)
    {
        switch ((myTotemColumnType)index)
        {
            case myTotemColumnType.SUPPLY: DataManager.SupplyArtiLevel++; return;
            case myTotemColumnType.GOLD: DataManager.GoldArtiLevel++; return;
            case myTotemColumnType.DIA: DataManager.DiaArtiLevel++; return;
        }
        if (IsHpRow(index)) DataManager.RaceHpArtiLevels[GetRace(index)]++;
        else DataManager.RaceAtkArtiLevels[GetRace(index)]++;
    }

    private int GetTotemCost(int index)
    {
        // Race rows keep the shared units multiplier. Only the three special totems change it.
        int pow = Enums.Arti_UnitsCost_Pow;
        switch ((myTotemColumnType)index)
        {
            case myTotemColumnType.SUPPLY: pow = Enums.Arti_SupplyCost_Pow; break;
            case myTotemColumnType.GOLD: pow = Enums.Arti_GoldCost_Pow; break;
            case myTotemColumnType.DIA: pow = Enums.Arti_DiaCost_Pow; break;
        }
        return pow * (GetTotemLevel(index) + 1);
    }

    // Writes the race bonuses from the saved levels; the monsters on the field take them.
    private void ApplyRaceBonuses()
    {
        for (int r = 0; r < RaceCount; r++)
        {
            // Each bonus is its level times a fixed step. All four tables are rewritten, not
            // adjusted step by step, so calling this again gives the same result.
            Enums.RACE_DAMAGEBONUS[r] = DataManager.RaceAtkArtiLevels[r] * Enums.Arti_Race_ATKPow;
            Enums.RACE_HPBONUS[r] = DataManager.RaceHpArtiLevels[r] * Enums.Arti_Race_HPPow;
            Enums.RACE_UPGRADE_DAMAGEBONUS[r] = DataManager.RaceUpgradeLevels[r] * Enums.Upgrade_Race_AtkPow;
            Enums.RACE_UPGRADE_HPBONUS[r] = DataManager.RaceUpgradeLevels[r] * Enums.Upgrade_Race_HpPow;
        }
        // Awake also calls this method, so MixManager.Instance and its CurrentSpawnedMonster must
        // already exist by the time ArtifactManager wakes.
        foreach (Monster m in MixManager.Instance.CurrentSpawnedMonster)
        {
            m.SetStats();
        }
    }
}
