/*
 * Awake reads a comma-separated table and turns each row into an inactive Monster template stored
 * at its type index, and the pool clones these templates to put monsters on the field. Spawning
 * and removal rebuild the per-type and per-race counts from the field list; spawning also
 * refreshes the supply text and the grid boxes. On quit the field is saved as a list of type
 * indexes, and Start respawns it from that list, after every Awake has set the other managers'
 * Instance fields.
 */
using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using EZ_Pooling;
using UnityEngine;

/// <summary>
/// Owns the monster table and the monsters on the field: one inactive template per table row (what
/// ReturnCorrectMob returns and the pool clones), spawning, counting and saving the field.
/// </summary>
public class MixManager : MonoBehaviour
{
    public static MixManager Instance;

    public TextAsset MonsterTable;
    public Monster MonsterPrefab;
    public GetNewCharacterPanel getNewCharacterPanel;

    [HideInInspector]
    public List<Monster> CurrentSpawnedMonster = new List<Monster>();
    /// <summary>
    /// Indexed by type index, with the same 60 slots as MonsterTemplates; it is rebuilt from
    /// scratch by GetSetMonsterRaceCounts.
    /// </summary>
    [HideInInspector]
    public int[] MobCounts = new int[60];
    /// <summary>
    /// Indexed by race index, one slot per race.
    /// </summary>
    [HideInInspector]
    public int[] RaceCounts = new int[6];

    /// <summary>
    /// A type index with no table row stays null here, and SpawnMonster cannot clone it.
    /// </summary>
    private Monster[] MonsterTemplates = new Monster[60];

    /// <summary>
    /// The value lists type indexes joined by commas, so "0,0,5" means two monsters of type 0 and
    /// one of type 5.
    /// </summary>
    private string DB_SpawnedMonsters = "SpawnedMonsters";
    /// <summary>
    /// The type index is appended to this prefix; only whether the key exists is checked, never its
    /// value.
    /// </summary>
    private string DB_OwnedMonster = "OwnedMonster_";

    private void Awake()
    {
        Instance = this;
        // The table is loaded in Awake so the templates exist before Start respawns the saved
        // field.
        LoadTable();
    }

    private void Start()
    {
        // A missing key or an empty string leaves the field empty; splitting "" would yield one
        // empty entry, which int.Parse rejects.
        if (!ObscuredPrefs.HasKey(DB_SpawnedMonsters)) return;
        string saved = ObscuredPrefs.GetString(DB_SpawnedMonsters);
        if (saved.Length.Equals(0)) return;
        string[] types = saved.Split(',');
        for (int i = 0; i < types.Length; i++)
        {
            SpawnMonster(int.Parse(types[i]));
        }
    }

    private void OnApplicationQuit()
    {
        // The field is written only here, at quit.
        SaveAllMonstersToDB();
    }

    /// <summary>
    /// Columns: type,name,race,stars,attack,damage,health,attackSpeed,skill,skillCool,skillTime,
    /// passive,subPassive,resell.
    /// </summary>
    private void LoadTable()
    {
        string[] lines = MonsterTable.text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i].Trim();
            if (line.Length.Equals(0)) continue;
            string[] c = line.Split(',');

            // The template is deactivated at once, so it never runs Update or fights; only pooled
            // clones do.
            Monster mob = Instantiate(MonsterPrefab.gameObject, transform).GetComponent<Monster>();
            mob.gameObject.SetActive(false);
            // Enum.Parse throws on a name the enum lacks, which stops the whole load.
            mob.myType = System.Enum.Parse<MobType>(c[0]);
            mob.gameObject.name = c[0];
            mob.myName = c[1];
            mob.myRace = System.Enum.Parse<MonsterRace>(c[2]);
            mob.myStarLevel = int.Parse(c[3]);
            mob.myAttackType = System.Enum.Parse<AttackType>(c[4]);
            // InvariantCulture makes "1.5" parse the same way under any device locale.
            mob.startDamage = float.Parse(c[5], CultureInfo.InvariantCulture);
            mob.startHealth = float.Parse(c[6], CultureInfo.InvariantCulture);
            mob.AttackSpeed = float.Parse(c[7], CultureInfo.InvariantCulture);
            mob.mySkillType = System.Enum.Parse<MobSkillType>(c[8]);
            mob.SkillCoolTime = float.Parse(c[9], CultureInfo.InvariantCulture);
            mob.SkillContinuesTime = float.Parse(c[10], CultureInfo.InvariantCulture);
            mob.myPassiveType = System.Enum.Parse<PassiveType>(c[11]);
            mob.mySubPassiveType = System.Enum.Parse<SubPassiveType>(c[12]);
            mob.ResellCost = int.Parse(c[13]);
            // The slot comes from the parsed type, not from the row order.
            MonsterTemplates[mob.GetMyTypeIndex()] = mob;
        }
    }

    public Monster ReturnCorrectMob(int typeIndex)
    {
        return MonsterTemplates[typeIndex];
    }

    /// <summary>
    /// The E grade rows E_1..E_6 are the races in MonsterRace order, so a race's first-grade
    /// monster is type index race.
    /// </summary>
    public void SpawnByRandomGacha(int race)
    {
        SpawnMonster(race);
    }

    /// <summary>
    /// Places a monster of the type on the field around the player head; the first of a type ever
    /// owned shows the new-character panel.
    /// </summary>
    public void SpawnMonster(int typeIndex)
    {
        Vector3 head = FightManager.Instance.playerHeadObj.myTransform.position;
        Vector3 pos = new Vector3(head.x + Random.Range(Enums.MOB_SPAWN_X_MIN, Enums.MOB_SPAWN_X_MAX),
            head.y + Random.Range(-Enums.MobsOffset_To_Head_Y, Enums.MobsOffset_To_Head_Y), 0);
        // The pool clones the inactive template, and Init(false) then sets the clone's stats and
        // full health.
        Monster mob = EZ_PoolManager.Spawn(MonsterTemplates[typeIndex].transform, pos, Quaternion.identity).GetComponent<Monster>();
        CurrentSpawnedMonster.Add(mob);
        mob.Init(false);
        // Counts come before the supply text, because this call sets
        // DataManager.CurrentSupplyCount, which SetSupplyText reads.
        GetSetMonsterRaceCounts();
        DictionaryManager.Instance.SetSupplyText();
        MixDragHandler.Instance.SpawnGridBoxes();

        string ownedKey = DB_OwnedMonster + typeIndex;
        if (!ObscuredPrefs.HasKey(ownedKey))
        {
            // The key is set before the panel shows, so this type never triggers the panel again.
            ObscuredPrefs.SetBool(ownedKey, true);
            getNewCharacterPanel.SetEnable(typeIndex);
        }
    }

    public void GetSetMonsterRaceCounts()
    {
        // The counts are cleared and recounted, so a field of types 0, 0 and 5 gives MobCounts[0]
        // = 2 and MobCounts[5] = 1.
        System.Array.Clear(MobCounts, 0, MobCounts.Length);
        System.Array.Clear(RaceCounts, 0, RaceCounts.Length);
        for (int i = 0; i < CurrentSpawnedMonster.Count; i++)
        {
            MobCounts[CurrentSpawnedMonster[i].GetMyTypeIndex()]++;
            RaceCounts[CurrentSpawnedMonster[i].GetMyRaceIndex()]++;
        }
        DataManager.CurrentSupplyCount = CurrentSpawnedMonster.Count;
    }

    public void RemoveMonster(Monster mob)
    {
        // This removes only the first matching reference and updates the counts; it neither
        // despawns the monster nor touches the supply text or the grid.
        CurrentSpawnedMonster.Remove(mob);
        GetSetMonsterRaceCounts();
    }

    public void SaveAllMonstersToDB()
    {
        List<string> types = new List<string>();
        for (int i = 0; i < CurrentSpawnedMonster.Count; i++)
        {
            types.Add(CurrentSpawnedMonster[i].GetMyTypeIndex().ToString());
        }
        // An empty field saves "", which Start treats as nothing to respawn.
        ObscuredPrefs.SetString(DB_SpawnedMonsters, string.Join(",", types));
    }
}
