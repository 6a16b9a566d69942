/*
 * Fight tests use Field to build a saved field of chosen monster types, with set race health
 * totems and dungeon levels, then restart it at a chosen stage with a fixed random seed. Until
 * advances the game frame by frame until a condition holds, Texts counts floating damage numbers,
 * and Stun freezes the field so that only the test changes the enemy's health. The cases cover
 * stage progress and rewards, death and reset delays, stun, poison and heal, the damage and cool
 * time of each monster skill, the stage and dungeon boss skills, and the pets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class FightTests
{
    static FightManager F => FightManager.Instance;
    static List<Monster> Mobs => MixManager.Instance.CurrentSpawnedMonster;
    /// <summary>
    /// The first boss in the list, treated as the current enemy.
    /// </summary>
    static LivingEntity Enemy => F.bossMobList[0];
    static IEnumerable<string> Skills => SkillManager.Instance.currentSkills.Select(s => s.name);

    // A saved field of the given types (and race health totems, dungeon levels) at a stage, restarted.
    static string Field(int stage, int hpTotem, int dungeon, params int[] types)
    {
        string save = TestGame.StartPastTutorial();
        // The starting monsters are despawned first, so the field holds only the requested types.
        foreach (var m in Mobs.ToArray()) GameManager.SetDespawn(m.transform);
        foreach (int t in types) MixManager.Instance.SpawnMonster(t);
        // The monsters are saved before the restart. The totem and dungeon levels set after this
        // are persisted by Restart through PlayerPrefs.Save.
        MixManager.Instance.SaveAllMonstersToDB();
        for (int i = 0; i < 6; i++) DataManager.RaceHpArtiLevels[i] = hpTotem;
        for (int i = 0; i < 3; i++) DataManager.DungeonLevels[i] = dungeon;
        return Restart(save, stage);
    }

    static string Restart(string save, int stage)
    {
        // The stage is set and saved before TestGame.Start, so the new game loads it.
        DataManager.SetStage(stage);
        PlayerPrefs.Save();
        TestGame.Start(save);
        // The seed is set after the start so that the random rolls from here on are the same on
        // every run.
        UnityEngine.Random.InitState(7);
        Player.Wait(0.1f);
        return save;
    }

    static bool Until(Func<bool> done, float seconds, Action each = null)
    {
        // Runs about seconds / FrameTime frames, checking before each frame and calling each after
        // it, then checks once more. With done always false, it is a plain wait that calls each on
        // every frame.
        for (int i = 0; i < seconds / EngineLoop.FrameTime; i++) { if (done()) return true; Player.Wait(EngineLoop.FrameTime); each?.Invoke(); }
        return done();
    }

    /// <summary>
    /// Matches both the name prefix and the exact body text: for dmg 5 the body must read "-5", so
    /// the float's default formatting must match the game's text.
    /// </summary>
    static int Texts(string kind, float dmg) => DamageTextManager.Instance.currentSpawnedDamageText.Count(t =>
        t.name.StartsWith("DamageText_" + kind) && t.transform.Find("Body").GetComponent<TextMeshPro>().text == "-" + dmg);

    /// <summary>
    /// Stuns every field monster for t seconds, which stops their attacks on the enemy.
    /// </summary>
    static void Stun(float t) { foreach (var m in Mobs) m.GetSturn(t); }

    [Fact]
    public void StageFightRunsUntilTheEnemyDiesThenTheNextStagePays()
    {
        Field(1, 0, 0, 0, 2);
        int gold = DataManager.GOLD;
        Assert.True(F.StartFight);
        Assert.Equal(Enums.returnNormalMobHp(1), Enemy.MaxHealth);
        Assert.Equal(Enums.returnNormalMobDamage(1), Enemy.CurrentDamage);
        Assert.Contains("StageText: STAGE 1", Player.Look());
        Assert.True(Until(() => MissileManager.Instance.currentSpwanedMissile.Any(m => m.name == "Missle_3(Clone)"), 2));
        Assert.True(Until(() => Texts("Enemy", 5) > 0, 2));
        Assert.True(Until(() => Texts("Player", Enums.returnNormalMobDamage(1)) > 0, 2));
        Assert.True(Until(() => DataManager.CurrentStage == 2 && F.StartFight, 6));
        Assert.Equal(2, DataManager.MaxStageData);
        // The first clear pays Boss_RewardGold for each of Boss_DefaultCoinCount coins.
        Assert.Equal(gold + Enums.Boss_RewardGold * Enums.Boss_DefaultCoinCount, DataManager.GOLD);
        Assert.Equal(Enums.returnNormalMobHp(2), Enemy.MaxHealth);
        Assert.Contains("StageText: STAGE 2", Player.Look());
        Assert.True(Until(() => Texts("Enemy", 5) > 0, 2));
        // With both sides stunned, no new damage text spawns, so the last text can be followed: it
        // rises, then is hidden within about 1.1 s.
        Stun(5);
        Enemy.GetSturn(5);
        var text = DamageTextManager.Instance.currentSpawnedDamageText.Last().transform;
        float y = text.position.y;
        Player.Wait(0.5f);
        Assert.True(text.position.y > y);
        Player.Wait(0.6f);
        Assert.False(text.gameObject.activeSelf);
    }

    [Fact]
    public void DeadEnemyStaysOnTheListForItsDelayAndTakesNothingMore()
    {
        Field(3, 0, 0, 0);
        Stun(10);
        var e = Enemy;
        // This leaves the enemy 0.1 health, so the next hit is the killing one.
        e.TakeDamage(null, e.CurrentHealth - 0.1f);
        Assert.True(e.isAlive && F.StartFight);
        e.TakeDamage(null, 0.1f);
        Assert.False(e.isAlive || F.StartFight);
        // The health stops at 0 rather than going negative.
        Assert.Equal(0, e.CurrentHealth);
        int texts = DamageTextManager.Instance.currentSpawnedDamageText.Count;
        e.TakeDamage(null, 5);
        // A hit on the dead enemy spawns no damage text.
        Assert.Equal(texts, DamageTextManager.Instance.currentSpawnedDamageText.Count);
        Player.Wait(0.9f);
        // The dead boss is still listed at 0.9 s, and by 1.1 s the next stage has begun with a
        // living boss.
        Assert.Same(e, F.GetRandomBoss());
        Assert.Equal(3, DataManager.CurrentStage);
        Player.Wait(0.2f);
        Assert.Equal(4, DataManager.CurrentStage);
        Assert.True(F.bossMobList.All(b => b.isAlive));
    }

    [Fact]
    public void WhenEveryMonsterDiesTheFightResetsAndTheFieldRevives()
    {
        Field(7, 0, 0, 2, 2);
        int resets = 0;
        GameManager.OnResetFight += () => resets++;
        Enemy.HitStandard.position += Vector3.right * 30;
        Assert.True(Until(() => MissileManager.Instance.currentSpwanedMissile.Count > 0, 2));
        // A skill and missiles are made to exist before the field dies, so the reset's clearing of
        // both can be checked.
        SkillManager.Instance.DoMobSkill(Mobs[0], MobSkillType.G);
        Mobs[0].TakeDamage(null, 1000);
        Assert.True(F.StartFight);
        Mobs[1].TakeDamage(null, 1000);
        // The fight stops only once both monsters are dead.
        Assert.False(F.StartFight);
        Player.Wait(0.9f);
        Assert.NotEmpty(Skills);
        Assert.NotEmpty(MissileManager.Instance.currentSpwanedMissile);
        // The reset lands between 0.9 s and 1.1 s after the last death, fires once, and keeps
        // stage 7.
        Player.Wait(0.2f);
        Assert.Equal(1, resets);
        Assert.Empty(MissileManager.Instance.currentSpwanedMissile);
        Assert.Empty(Skills);
        Assert.True(Mobs.All(m => m.isAlive && m.CurrentHealth == m.MaxHealth));
        Assert.Equal(7, DataManager.CurrentStage);
        Assert.True(F.StartFight);
        Assert.Equal(Enums.returnNormalMobHp(7), Enemy.CurrentHealth);
    }

    [Fact]
    public void StunStopsAttacksPoisonTicksAndHealStopsAtMax()
    {
        Field(1, 0, 0, 0, 0);
        Stun(2);
        var e = Enemy;
        float hp = e.CurrentHealth, field = Mobs.Sum(m => m.CurrentHealth);
        // Only the field is stunned here, so the enemy's attacks lower the field's health while
        // its own health holds.
        Player.Wait(1.9f);
        Assert.Equal(hp, e.CurrentHealth);
        Assert.True(Mobs.Sum(m => m.CurrentHealth) < field);
        e.GetSturn(10);
        Stun(10);
        // Poison deals 3 per tick. Nothing lands at 0.9 s, the first tick is in by 1.1 s, and the
        // total is 6 at 3.1 s, so only two ticks land in that time.
        e.GetPoison(2, 3);
        Player.Wait(0.9f);
        Assert.Equal(hp, e.CurrentHealth);
        Player.Wait(0.2f);
        Assert.Equal(hp - 3, e.CurrentHealth);
        Player.Wait(2);
        Assert.Equal(hp - 6, e.CurrentHealth);
        var m0 = Mobs[0];
        m0.TakeDamage(null, m0.CurrentHealth - 10);
        m0.GetHeal(15);
        // The heal of 15 on 10 health gives 25, and healing by MaxHealth stops at the maximum.
        Assert.Equal(25, m0.CurrentHealth);
        m0.GetHeal(m0.MaxHealth);
        Assert.Equal(m0.MaxHealth, m0.CurrentHealth);
    }

    [Fact]
    public void EachMonsterSkillIsCastOnItsCoolTimeAndDoesItsDamage()
    {
        // Eleven caster types, one for each skill type from A to K.
        int[] casters = { 30, 42, 31, 49, 32, 38, 56, 33, 34, 35, 53 };
        string save = Field(41, 0, 0, casters);
        var cast = new HashSet<string>();
        Action see = () => cast.UnionWith(Skills);
        // No skill appears in the first 7.5 s, and by 37.5 s each skill prefab has appeared at
        // least once.
        Until(() => false, 7.5f, see);
        Assert.DoesNotContain(cast, s => s.StartsWith("Skill_"));
        Until(() => false, 30, see);
        foreach (var p in SkillManager.Instance.MobSkillPrefabs) Assert.Contains(p.name + "(Clone)", cast);

        Restart(save, 120);
        var e = Enemy;
        e.GetSturn(1000);
        Stun(1000);
        var pow = new Dictionary<MobSkillType, float> { [MobSkillType.A] = 1.2f, [MobSkillType.B] = 2.3f, [MobSkillType.C] = 1.2f,
            [MobSkillType.D] = 2, [MobSkillType.E] = 4.5f, [MobSkillType.F] = 1.5f, [MobSkillType.G] = 5.5f, [MobSkillType.H] = 2.75f,
            [MobSkillType.I] = 5, [MobSkillType.J] = 1.2f, [MobSkillType.K] = 2 };
        foreach (var m in Mobs)
        {
            // The caster's health is set to 10 so that a heal on it can be seen.
            m.CurrentHealth = 10;
            float hp = e.CurrentHealth;
            bool flash = false;
            SkillManager.Instance.DoMobSkill(m, m.mySkillType);
            Until(() => false, 6, () => flash |= SkillManager.Instance.FlashImage.gameObject.activeSelf);
            // For example, skill E from a caster with 10 damage must take 45 ± 0.1 from the enemy.
            Assert.Equal(pow[m.mySkillType] * m.CurrentDamage, hp - e.CurrentHealth, 0.1);
            // Only skill H heals its caster, by half the damage dealt, rounded.
            Assert.Equal(m.mySkillType == MobSkillType.H ? 10 + Mathf.Round((hp - e.CurrentHealth) / 2) : 10, m.CurrentHealth);
            // Only skill D turns on the flash image.
            Assert.Equal(m.mySkillType == MobSkillType.D, flash);
        }
    }

    [Fact]
    public void StageAndDungeonBossesCastTheirSkills()
    {
        // A health totem of 5000 keeps the field alive through the boss skills.
        string save = Field(10, 5000, 0, 6, 6, 33);
        Stun(100);
        float hit = GameManager.ReturnSkillDamage(Enemy.CurrentDamage, 1.2f);
        Assert.True(Until(() => Texts("Skill", hit) > 0, 8));
        Assert.Contains("Boss_Skill_Atkall(Clone)", Skills);
        // The all-target boss skill hits each living monster once, at 1.2 × the boss damage.
        Assert.Equal(Mobs.Count(m => m.isAlive), Texts("Skill", hit));

        Restart(save, 15);
        Stun(100);
        Assert.True(Until(() => MissileManager.Instance.currentSpwanedMissile.Any(m => m.name == "BossMissile_Type5(Clone)"), 2));
        hit = GameManager.ReturnSkillDamage(Enemy.CurrentDamage, 2);
        Assert.True(Until(() => Skills.Contains("Boss_Skill_AttackOne(Clone)"), 7));
        Assert.True(Until(() => Texts("Skill", hit) > 0, 2));
        // The single-target boss skill at stage 15 hits exactly one monster, at 2 × the boss
        // damage.
        Assert.Equal(1, Texts("Skill", hit));

        // The last living monster sold: the boss skill cast at 5 s finds no target and goes at once.
        foreach (var (stage, skill) in new[] { (10, "Boss_Skill_Atkall(Clone)"), (15, "Boss_Skill_AttackOne(Clone)") })
        {
            Restart(save, stage);
            Stun(100);
            foreach (var m in new[] { Mobs[0], Mobs[2] }) m.TakeDamage(null, m.CurrentHealth);
            Player.Tap("Dict_LEVEL_D_1");
            Assert.True(Player.Tap("Sell"));
            Player.Wait(7.5f);
            Assert.DoesNotContain(skill, Skills);
        }

        // Stage 299 unlocks dungeon 0. Its boss's all-target skill hits all three monsters at 0.3
        // × the boss damage.
        Restart(save, 299);
        Player.Tap("Tab_1");
        Assert.True(Player.Tap("DungeonFight_0"));
        hit = GameManager.ReturnSkillDamage(Enemy.CurrentDamage, 0.3f);
        Assert.True(Until(() => Skills.Contains("Boss_Dungeon_Atkall(Clone)"), 7));
        Assert.True(Until(() => Texts("Skill", hit) > 0, 2));
        Assert.Equal(3, Texts("Skill", hit));

        Restart(save, 299);
        Player.Tap("Tab_1");
        Assert.True(Player.Tap("DungeonFight_2"));
        Assert.True(Until(() => Skills.Contains("Boss_Dungeon_StunAll(Clone)"), 8));
        Player.Wait(1.3f);
        // Targets are cleared during dungeon 2's stun. Later, only PassiveType.A monsters have
        // picked a target again, and the rest are still held by the stun.
        foreach (var m in Mobs) m.targetMob = null;
        Player.Wait(1.2f);
        Assert.All(Mobs, m => Assert.Equal(m.myPassiveType == PassiveType.A, m.targetMob != null));
    }

    [Fact]
    public void UnlockedPetsFireOnTheirCoolTime()
    {
        // Dungeon level 1 for all three dungeons unlocks every pet.
        Field(1, 0, 1, 0, 0, 0);
        Assert.All(DungeonManager.Instance.PetArray, p => Assert.True(p.gameObject.activeSelf));
        var cast = new HashSet<string>();
        // The count starts at 0.1 for the wait inside Restart, and count adds one frame for each
        // frame the fight is running.
        float fought = 0.1f;
        Action count = () => { cast.UnionWith(Skills); if (F.StartFight) fought += EngineLoop.FrameTime; };
        Assert.True(Until(() => DataManager.CurrentStage == 2 && F.StartFight, 5, count));
        Stun(100);
        Assert.True(Until(() => DungeonManager.Instance.PetArray[0].currentCoolTime < 0.3f, 10, count));
        // No pet skill fires before pet 0's cool time is nearly spent, by which point the fight
        // has run more than 9.5 s.
        Assert.DoesNotContain(cast, s => s.StartsWith("Pet_"));
        Assert.True(fought > 9.5f);
        var e = Enemy;
        e.GetSturn(0.6f);
        float[] hp = Mobs.Select(m => m.CurrentHealth).ToArray();
        Assert.True(Until(() => Skills.Contains("Pet_Atkall(Clone)"), 1));
        // After the pet skills, each monster has gained 15 health, capped at its maximum.
        for (int i = 0; i < Mobs.Count; i++) Assert.Equal(Mathf.Min(hp[i] + 15, Mobs[i].MaxHealth), Mobs[i].CurrentHealth);
        Assert.Contains("Pet_StunAll(Clone)", Skills);
        float eh = e.CurrentHealth;
        Player.Wait(1.5f);
        // Over 1.5 s the enemy loses 0.3 × the stage-2 health each second, within 0.1.
        Assert.Equal(eh - 1.5f * 0.3f * Enums.returnNormalMobHp(2), e.CurrentHealth, 0.1);
        hp = Mobs.Select(m => m.CurrentHealth).ToArray();
        Player.Wait(2.2f);
        // The field's health does not change for 2.2 s, so the enemy deals no damage in that span.
        Assert.Equal(hp, Mobs.Select(m => m.CurrentHealth).ToArray());

        var pet = DungeonManager.Instance.PetArray[0].transform;
        // Rebuilding the dungeon columns twenty times each way must not leave pet 0 above local y
        // 6.05 during the next 2 s.
        for (int i = 0; i < 20; i++) { DungeonManager.Instance.InitColumns(true); DungeonManager.Instance.InitColumns(false); }
        Assert.False(Until(() => pet.localPosition.y > 6.05f, 2));
    }
}
