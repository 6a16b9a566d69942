/*
 * Monster skills pick a prefab by enum value and boss skills by a switch. Both spawn it at the
 * caster and send it DoAnimation with the caster. Pet skills spawn at the prefab's own position
 * with a damage or stun value, or heal living monsters directly. Spawned skills are expected to
 * register through AddOnList and RemoveOnList so that the fight-reset and rebirth events can
 * despawn them. The skill bar hides during the tutorial, and a white flash image fades out on
 * request.
 */
using System.Collections.Generic;
using DG.Tweening;
using EZ_Pooling;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Casts the monsters', bosses' and pets' skills from their pooled prefabs and keeps the live skill
/// objects, which a fight reset or a rebirth despawns.
/// </summary>
public class SkillManager : MonoBehaviour
{
    public static SkillManager Instance;

    public RectTransform SkillBar;
    public Image FlashImage;

    // Index (int)MobSkillType - 1: A..K = R_6, R_8, Y_7, Y_10, G_6, G_7, G_10, BROWN_10, P_10, B_6, B_10.
    public Transform[] MobSkillPrefabs;
    public Transform BossSkillAtkall, BossSkillAttackOne, BossDungeonAtkall, BossDungeonStunAll, PetAtkall, PetStunAll;

    [HideInInspector]
    public List<Transform> currentSkills = new List<Transform>();

    private float FlashTime = 0.2f;

    private void Awake()
    {
        Instance = this;
        GameManager.OnResetFight += DespawnAllSkills;
        GameManager.OnRebirth += DespawnAllSkills;
    }

    private void DespawnAllSkills()
    {
        // Backwards: each despawn calls RemoveOnList.
        for (int i = currentSkills.Count - 1; i >= 0; i--)
        {
            GameManager.SetDespawn(currentSkills[i]);
        }
        // Clearing after the loop leaves the list empty even for entries whose despawn did not
        // remove them.
        currentSkills.Clear();
    }

    public void AddOnList(Transform skill)
    {
        // The check keeps each skill listed once, so a pooled instance that registers again on
        // reuse is not duplicated.
        if (!currentSkills.Contains(skill))
        {
            currentSkills.Add(skill);
        }
    }

    public void RemoveOnList(Transform skill)
    {
        if (currentSkills.Contains(skill))
        {
            currentSkills.Remove(skill);
        }
    }

    public void OnStartTutorial()
    {
        SkillBar.gameObject.SetActive(false);
    }

    public void OnCompleteTutorial()
    {
        SkillBar.gameObject.SetActive(true);
    }

    public void SetSkillFlash(bool isOn)
    {
        // Killing without completing skips the running fade's OnComplete, so an earlier fade
        // cannot hide an image that has just been shown. Each call restarts from opaque white and
        // fades to transparent over FlashTime (0.2 s) before hiding.
        FlashImage.DOKill(false);
        FlashImage.gameObject.SetActive(isOn);
        if (!isOn) return;
        FlashImage.color = Color.white;
        FlashImage.DOFade(0f, FlashTime).OnComplete(() =>
        {
            FlashImage.gameObject.SetActive(false);
        });
    }

    // dmg is a share of the current stage enemy's health (the pet keeps it from its last init).
    public void PetSkill_1(float dmg)
    {
        // For example, with dmg 0.5 and a stage health of 1000, the attack carries 500 before
        // GetFormatedFloat.
        dmg = GameManager.GetFormatedFloat(dmg * Enums.returnNormalMobHp(DataManager.CurrentStage));
        // This spawns at the prefab's own position, unlike monster and boss skills, which appear
        // at the caster.
        EZ_PoolManager.Spawn(PetAtkall, PetAtkall.position, Quaternion.identity).GetComponent<Pet_Atkall>().DoAnimation(dmg);
    }

    // heal is a share of each monster's max health.
    public void PetSkill_2(float heal)
    {
        for (int i = 0; i < MixManager.Instance.CurrentSpawnedMonster.Count; i++)
        {
            Monster mob = MixManager.Instance.CurrentSpawnedMonster[i];
            // Dead monsters get no heal.
            if (!mob.isAlive) continue;
            // For example, with heal 0.1 and a MaxHealth of 250, the monster gets 25.
            mob.GetHeal(GameManager.GetFormatedFloat(mob.MaxHealth * heal));
        }
    }

    public void PetSkill_3(float t)
    {
        EZ_PoolManager.Spawn(PetStunAll, PetStunAll.position, Quaternion.identity).GetComponent<Pet_StunAll>().DoAnimation(t);
    }

    public void DoMobSkill(LivingEntity caster, MobSkillType type)
    {
        if (type.Equals(MobSkillType.NONE)) return;
        // The index is the enum value minus one, so a type with value 3 uses element 2; the array
        // must follow the enum's order.
        SpawnSkill(MobSkillPrefabs[(int)type - 1], caster);
    }

    public void DoBossSkill(LivingEntity caster, BossSkillType type)
    {
        // Any other boss skill type spawns nothing.
        switch (type)
        {
            case BossSkillType.ATTACKALL:
                SpawnSkill(BossSkillAtkall, caster);
                break;
            case BossSkillType.AGGRO:
                SpawnSkill(BossSkillAttackOne, caster);
                break;
            case BossSkillType.DUNGEON_ATKALL:
                SpawnSkill(BossDungeonAtkall, caster);
                break;
            case BossSkillType.DUNGEON_STURN:
                SpawnSkill(BossDungeonStunAll, caster);
                break;
        }
    }

    private void SpawnSkill(Transform prefab, LivingEntity caster)
    {
        // SendMessage calls DoAnimation on every component of the spawned object that has it. By
        // default Unity logs an error if none does.
        EZ_PoolManager.Spawn(prefab, caster.myTransform.position, Quaternion.identity).SendMessage("DoAnimation", caster);
    }
}
