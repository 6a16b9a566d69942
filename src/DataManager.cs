/*
 * Keeps the saved game state in static fields and reads and writes it through ObscuredPrefs. Awake
 * loads every value, falling back to the first-start defaults, and empties the field's supply
 * count. Gold, gems and potions are each written at once by their own setter, which also refreshes
 * the money texts. Stage, artifact, upgrade and dungeon levels are written together by Save, which
 * callers run after changing them. Per-index values are stored under a prefix key with the index
 * appended.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// The saved game state, loaded when the scene starts; every change is saved at once.
/// </summary>
public class DataManager : MonoBehaviour
{
    public static int GOLD, DIA, POTION;
    public static bool NOADS;
    public static int CurrentSupplyCount;
    /// <summary>
    /// The maximum is computed on every read. For example, with SupplyArtiLevel 2 it is
    /// DefaultSupplyCount plus twice Arti_SupplyPow.
    /// </summary>
    public static int MaxSupplyCount => Enums.DefaultSupplyCount + SupplyArtiLevel * Enums.Arti_SupplyPow;
    public static int CurrentStage = 1, MaxStageData;
    public static int SupplyArtiLevel, GoldArtiLevel, DiaArtiLevel;
    /// <summary>
    /// Six entries per race table and three dungeon levels. The loops below use these sizes.
    /// </summary>
    public static int[] RaceAtkArtiLevels = new int[6], RaceHpArtiLevels = new int[6],
        RaceUpgradeLevels = new int[6], DungeonLevels = new int[3];

    private const string DB_Gold = "GOLD";
    private const string DB_Dia = "DIA";
    private const string DB_Potion = "POTION";
    private const string DB_NoAds = "NOADS";
    private const string DB_CurrentStage = "CURRENT_STAGE";
    private const string DB_MaxStage = "MAX_STAGE";
    private const string DB_SupplyArti = "SUPPLY_ARTI";
    private const string DB_GoldArti = "GOLD_ARTI";
    private const string DB_DiaArti = "DIA_ARTI";
    /// <summary>
    /// The index is appended to the prefix: race 2's attack level is stored as RACE_ATK_ARTI_2.
    /// </summary>
    private const string DB_RaceAtkArti = "RACE_ATK_ARTI_";
    private const string DB_RaceHpArti = "RACE_HP_ARTI_";
    private const string DB_RaceUpgrade = "RACE_UPGRADE_";
    private const string DB_Dungeon = "DUNGEON_";

    private void Awake()
    {
        // The defaults are the first start's values.
        GOLD = ObscuredPrefs.GetInt(DB_Gold, Enums.Default_StartGold);
        DIA = ObscuredPrefs.GetInt(DB_Dia, Enums.Default_StartDia);
        POTION = ObscuredPrefs.GetInt(DB_Potion, Enums.Default_Potion);
        NOADS = ObscuredPrefs.GetBool(DB_NoAds);
        // The field is empty until MixManager spawns the saved monsters.
        CurrentSupplyCount = 0;
        CurrentStage = ObscuredPrefs.GetInt(DB_CurrentStage, 1);
        MaxStageData = ObscuredPrefs.GetInt(DB_MaxStage, 1);
        SupplyArtiLevel = ObscuredPrefs.GetInt(DB_SupplyArti, 0);
        GoldArtiLevel = ObscuredPrefs.GetInt(DB_GoldArti, 0);
        DiaArtiLevel = ObscuredPrefs.GetInt(DB_DiaArti, 0);
        for (int i = 0; i < 6; i++)
        {
            RaceAtkArtiLevels[i] = ObscuredPrefs.GetInt(DB_RaceAtkArti + i, 0);
            RaceHpArtiLevels[i] = ObscuredPrefs.GetInt(DB_RaceHpArti + i, 0);
            RaceUpgradeLevels[i] = ObscuredPrefs.GetInt(DB_RaceUpgrade + i, 0);
        }
        // This loop follows the array's length, so the number of dungeon keys goes with the
        // array's size.
        for (int i = 0; i < DungeonLevels.Length; i++)
        {
            DungeonLevels[i] = ObscuredPrefs.GetInt(DB_Dungeon + i, 0);
        }
    }

    /// <summary>
    /// A false isAdd subtracts the amount. Callers check the balance first, as BuyUpgrade does, and
    /// UIManager.Instance must already exist.
    /// </summary>
    public static void SetCoin(bool isAdd, int count)
    {
        GOLD += isAdd ? count : -count;
        ObscuredPrefs.SetInt(DB_Gold, GOLD);
        UIManager.Instance.SetMoneyTexts();
    }

    public static void SetDia(bool isAdd, int count)
    {
        DIA += isAdd ? count : -count;
        ObscuredPrefs.SetInt(DB_Dia, DIA);
        UIManager.Instance.SetMoneyTexts();
    }

    public static void SetPotion(bool isAdd, int count)
    {
        POTION += isAdd ? count : -count;
        ObscuredPrefs.SetInt(DB_Potion, POTION);
        UIManager.Instance.SetMoneyTexts();
    }

    public static void SetStage(int stage)
    {
        CurrentStage = stage;
        // The maximum keeps the highest stage reached. With a maximum of 7, SetStage(3) sets the
        // current stage to 3 and leaves the maximum at 7.
        MaxStageData = Mathf.Max(MaxStageData, stage);
        Save();
    }

    /// <summary>
    /// Writes the stage numbers and every level table. Currencies are not written here; their
    /// setters store them.
    /// </summary>
    public static void Save()
    {
        ObscuredPrefs.SetInt(DB_CurrentStage, CurrentStage);
        ObscuredPrefs.SetInt(DB_MaxStage, MaxStageData);
        ObscuredPrefs.SetInt(DB_SupplyArti, SupplyArtiLevel);
        ObscuredPrefs.SetInt(DB_GoldArti, GoldArtiLevel);
        ObscuredPrefs.SetInt(DB_DiaArti, DiaArtiLevel);
        for (int i = 0; i < 6; i++)
        {
            ObscuredPrefs.SetInt(DB_RaceAtkArti + i, RaceAtkArtiLevels[i]);
            ObscuredPrefs.SetInt(DB_RaceHpArti + i, RaceHpArtiLevels[i]);
            ObscuredPrefs.SetInt(DB_RaceUpgrade + i, RaceUpgradeLevels[i]);
        }
        for (int i = 0; i < DungeonLevels.Length; i++)
        {
            ObscuredPrefs.SetInt(DB_Dungeon + i, DungeonLevels[i]);
        }
    }
}
