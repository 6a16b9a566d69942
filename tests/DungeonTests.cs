/*
 * Drives the game end to end through TestGame, Player taps and waits, and reads the result from
 * DataManager, the managers and the screen text Player.Look returns. The dungeon tests open a
 * dungeon, then win or lose it, and check its level, its pet, its boss and the return to the
 * normal fight. The artifact tests buy totems with gems and upgrades with gold, and check the
 * costs, the race bonuses, the supply cap and the gem income. The rebirth tests trade the stage
 * for potions, and check the rebirth is refused below stage 10. StartWith seeds saved values
 * before a restart, so the game loads them at startup.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class DungeonTests
{
    // Past the tutorial, with saved values set as hours of play would leave them, started again.
    static void StartWith(params (string key, int value)[] saved)
    {
        // The save is taken first, the values are written to the obscured prefs, and only then is
        // the game quit and started from that save, so the new values are read on load.
        string save = TestGame.StartPastTutorial();
        foreach (var (key, value) in saved) ObscuredPrefs.SetInt(key, value);
        EngineLoop.Quit();
        TestGame.Start(save);
    }

    /// <summary>
    /// Used as "is this panel or object on screen": a name that Find does not locate counts as
    /// hidden.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    [Fact]
    public void UnlockedDungeonWonRaisesItsLevelShowsThePetAndGoesHome()
    {
        // MAX_STAGE 99 is one below dungeon 0's target of 100, which unlocks it, but leaves
        // dungeon 2 (target 300) locked.
        StartWith(("MAX_STAGE", 99));
        Player.Tap("Tab_1");
        string screen = Player.Look();
        // "LV.-" is the label of a dungeon never cleared; its damage reads 25% here and 30% once
        // it reaches level 1.
        Assert.Contains("Dungeon_0/LevelText: LV.-  SLIME CAVE", screen);
        Assert.Contains("Dungeon_0/FightOrText: LV.1 | TAMING", screen);
        Assert.Contains("Dungeon_0/DamageText: DMG 25%", screen);
        Assert.Contains("Dungeon_2/FightOrText: AFTER | 300 STAGE", screen);
        // A dungeon's pet stays hidden until that dungeon has been cleared once.
        Assert.False(DungeonManager.Instance.PetArray[0].gameObject.activeSelf);

        Assert.True(Player.Tap("DungeonFight_0"));
        var fight = FightManager.Instance;
        var background = DungeonManager.Instance.dungeonBackGround;
        Assert.Equal(CurrentFightMode.DUNGEON, fight.currentFightMode);
        Assert.True(background.gameObject.activeSelf);
        Assert.Equal(background.colors[0], background.BG_First[0].color);
        Assert.True(Shown("DungeonPanel"));
        // Starting the dungeon closes the dungeon list, and the home tab then stays closed while
        // the dungeon runs.
        Assert.False(Shown("Panel_1"));
        Player.Tap("Tab_0");
        Assert.False(Shown("Panel_0"));
        var boss = Assert.Single(fight.bossMobList);
        // Dungeon 0's boss uses the stage-130 health and dungeon 2's the stage-330 health, both 30
        // stages past the dungeon's unlock target, times that dungeon's boss multiplier.
        Assert.Equal(Enums.returnNormalMobHp(130) * Enums.DungeonNormalBossPow, boss.MaxHealth);
        Assert.Equal(BossSkillType.DUNGEON_ATKALL, boss.myBossSkillType);

        boss.TakeDamage(null, boss.MaxHealth);
        // The win is not handled in the same frame; two seconds are enough for it to run.
        Player.Wait(2);
        Assert.Equal(1, DataManager.DungeonLevels[0]);
        Assert.Equal(CurrentFightMode.NORMAL, fight.currentFightMode);
        Assert.True(DungeonManager.Instance.PetArray[0].gameObject.activeSelf);
        Assert.False(background.gameObject.activeSelf);
        Assert.False(Shown("DungeonPanel"));
        screen = Player.Look();
        Assert.Contains("Dungeon_0/LevelText: LV.1  SLIME CAVE", screen);
        // After one clear, the next level asks for stage 200, above MAX_STAGE 99, so the dungeon
        // is locked again.
        Assert.Contains("Dungeon_0/FightOrText: AFTER | 200 STAGE", screen);
        Assert.Contains("Dungeon_0/DamageText: DMG 30%", screen);
        Assert.True(fight.StartFight);
        // Back in the normal fight, the boss has stage 1 health, since CURRENT_STAGE was never
        // seeded.
        Assert.Equal(Enums.returnNormalMobHp(1), Assert.Single(fight.bossMobList).MaxHealth);
    }

    [Fact]
    public void LostDungeonLeavesTheLevelAndGoesHome()
    {
        // 299 is one below dungeon 2's target of 300, which unlocks it.
        StartWith(("MAX_STAGE", 299));
        Player.Tap("Tab_1");
        Assert.True(Player.Tap("DungeonFight_2"));
        var boss = FightManager.Instance.bossMobList[0];
        Assert.Equal(Enums.returnNormalMobHp(330) * Enums.DungeonStunBossPow, boss.MaxHealth);
        // Nothing hits the boss, so twenty seconds of waiting end the dungeon as a loss, and the
        // level stays 0.
        Player.Wait(20);
        Assert.Equal(0, DataManager.DungeonLevels[2]);
        Assert.Equal(CurrentFightMode.NORMAL, FightManager.Instance.currentFightMode);
        Assert.False(DungeonManager.Instance.PetArray[2].gameObject.activeSelf);
        // After a loss the dungeon list is shown again.
        Assert.True(Shown("Panel_1"));
        Assert.Contains("Dungeon_2/LevelText: LV.-  STONE HALL", Player.Look());
    }

    [Fact]
    public void DungeonUnlocksOneStageBeforeItsTarget()
    {
        TestGame.StartPastTutorial();
        Player.Tap("Tab_1");
        // Rows 0 and 1 stand for the targets 100 and 300. At target - 2 the row is locked, and at
        // target - 1 it opens.
        foreach (var (row, target) in new[] { (0, 100), (2, 300) })
        {
            DataManager.MaxStageData = target - 2;
            // Columns are rebuilt by hand after MaxStageData changes, so the new lock state is
            // shown on screen.
            DungeonManager.Instance.InitColumns(false);
            Assert.False(Player.Tap("DungeonFight_" + row));
            Assert.Contains($"Dungeon_{row}/FightOrText: AFTER | {target} STAGE", Player.Look());
            DataManager.MaxStageData = target - 1;
            DungeonManager.Instance.InitColumns(false);
            Assert.Contains($"Dungeon_{row}/FightOrText: LV.1 | TAMING", Player.Look());
            Assert.True(Player.Tap("DungeonFight_" + row));
            // The dungeon is cleared each round so the next row starts from the normal fight.
            FightManager.Instance.bossMobList[0].TakeDamage(null, 1e9f);
            Player.Wait(2);
        }
    }

    [Fact]
    public void ArtifactsRaiseSupplyRaceBonusesAndGemIncome()
    {
        TestGame.StartPastTutorial();
        // Passing true adds gems. The 50-gem supply totem then leaves 450, so the game held 500
        // before the purchase.
        DataManager.SetDia(true, 450);
        Player.Tap("Tab_2");
        string screen = Player.Look();
        Assert.Contains("Totem_SUPPLY/Level Text: LV.0", screen);
        Assert.Contains("Totem_SUPPLY/Cost Text: 50", screen);
        Assert.Contains("Upgrade_RED/CostText: 1000", screen);
        var humans = MixManager.Instance.CurrentSpawnedMonster.Where(m => m.myRace == MonsterRace.HUMAN).ToList();
        Assert.NotEmpty(humans);

        Player.Tap("BuyTotem_SUPPLY");
        Assert.Equal(450, DataManager.DIA);
        Assert.Equal(Enums.DefaultSupplyCount + 1, DataManager.MaxSupplyCount);
        // Three monsters against a cap of 13 means the default supply count is 12.
        Assert.Contains("SupplyText: 3/13", Player.Look());

        Player.Tap("BuyTotem_RED_ATTACK");
        Player.Tap("BuyTotem_RED_HP");
        // Both race totems cost 50 at level 0, so 450 - 100 = 350.
        Assert.Equal(350, DataManager.DIA);
        // Human base stats of 5 damage and 50 health, times 1.2, give 6 and 60.
        Assert.All(humans, m => Assert.Equal((6f, 60f), (m.CurrentDamage, m.MaxHealth)));
        screen = Player.Look();
        Assert.Contains("Totem_RED_ATTACK/Level Text: LV.1", screen);
        Assert.Contains("Totem_RED_ATTACK/Ability Text: +20%", screen);
        Assert.Contains("Totem_RED_ATTACK/Cost Text: 100", screen);

        Player.Tap("BuyUpgrade_RED");
        Assert.Equal(6000, DataManager.GOLD);
        // The gold upgrade's +10% adds to the totem's +20%: 5 × 1.3 = 6.5 and 50 × 1.3 = 65.
        Assert.All(humans, m => Assert.Equal((6.5f, 65f), (m.CurrentDamage, m.MaxHealth)));
        var upgrade = ArtifactManager.Instance.UpgradeColumns[0];
        // The level text is still scaled up from the purchase animation.
        Assert.True(upgrade.LevelText.transform.localScale.x > 1f);
        screen = Player.Look();
        Assert.Contains("Upgrade_RED/LevelText: LV.1", screen);
        Assert.Contains("Upgrade_RED/DamageText: +10%", screen);
        Assert.Contains("Upgrade_RED/CostText: 2000", screen);

        Player.Tap("BuyTotem_DIA");
        Player.Tap("BuyTotem_DIA");
        // The DIA totem costs 50 and then 100, so 350 - 150 = 200.
        Assert.Equal(200, DataManager.DIA);
        Assert.Contains("Totem_DIA/Ability Text: 170.0s\t\t2 DIAMOND", Player.Look());
        Player.Tap("Tab_0");
        // At level 2 the totem pays 2 gems every 170 s, so 171 s of waiting gives 202.
        Player.Wait(171);
        Assert.Equal(202, DataManager.DIA);
        DataManager.SetDia(true, 48);
        Player.Tap("Tab_2");
        Player.Tap("BuyTotem_RED_ATTACK");
        // 200 + 48 = 248 gems. Two buys at 100 and then 150 would need 250, so this leaves
        // RED_ATTACK at level 2 or 3, and the shown +60% is 3 × 20%.
        Player.Tap("BuyTotem_RED_ATTACK");
        Assert.Contains("Totem_RED_ATTACK/Ability Text: +60%", Player.Look());
    }

    [Fact]
    public void ArtifactsAreRefusedWithoutTheMoney()
    {
        TestGame.StartPastTutorial();
        Player.Tap("Tab_2");
        // Passing false subtracts, which leaves exactly 49 gems, one short of the 50-gem totem.
        DataManager.SetDia(false, DataManager.DIA - 49);
        Player.Tap("BuyTotem_RED_ATTACK");
        Assert.Equal((49, 0), (DataManager.DIA, DataManager.RaceAtkArtiLevels[0]));
        // The refusal tints the gem counter red, lowering its green channel.
        Assert.True(UIManager.Instance.DiaText.color.g < 1f, "gems flash red");
        DataManager.SetDia(true, 1);
        Player.Tap("BuyTotem_RED_ATTACK");
        Assert.Equal((0, 1), (DataManager.DIA, DataManager.RaceAtkArtiLevels[0]));

        // This leaves 999 gold against the 1000-gold upgrade cost.
        DataManager.SetCoin(false, DataManager.GOLD - 999);
        Player.Tap("BuyUpgrade_BLUE");
        Assert.Equal((999, 0), (DataManager.GOLD, DataManager.RaceUpgradeLevels[5]));
        Assert.Contains("Upgrade_BLUE/LevelText: LV.0", Player.Look());
    }

    [Fact]
    public void RebirthGivesPotionsAndClearsTheStage()
    {
        StartWith(("CURRENT_STAGE", 10), ("MAX_STAGE", 10));
        Player.Tap("Tab_2");
        Assert.Contains("RebirthManager/CostText: +5 POTION", Player.Look());
        var fight = FightManager.Instance;
        // The test waits up to 300 frames until a missile exists, so the rebirth's clearing of
        // missiles and damage texts can actually be seen.
        for (int i = 0; i < 300 && MissileManager.Instance.currentSpwanedMissile.Count == 0; i++) Player.Wait(EngineLoop.FrameTime);
        Assert.NotEmpty(MissileManager.Instance.currentSpwanedMissile);
        Assert.NotEmpty(DamageTextManager.Instance.currentSpawnedDamageText);

        Assert.True(Player.Tap("Rebirth"));
        Assert.Equal(Enums.Default_Potion + Enums.Rebirth_PotionCount, DataManager.POTION);
        Assert.Equal(1, DataManager.CurrentStage);
        Assert.Empty(MissileManager.Instance.currentSpwanedMissile);
        Assert.Empty(DamageTextManager.Instance.currentSpawnedDamageText);
        string screen = Player.Look();
        Assert.Contains("StageText: STAGE 1", screen);
        // The 8 on screen equals Default_Potion plus Rebirth_PotionCount.
        Assert.Contains("PotionText: 8", screen);
        // Stage 1 is now below the minimum of 10, so the button shows the requirement again.
        Assert.Contains("RebirthManager/CostText: STAGE 10 NEEDED", screen);
        Assert.Equal(Enums.returnNormalMobHp(1), Assert.Single(fight.bossMobList).MaxHealth);
    }

    [Fact]
    public void RebirthIsRefusedBelowTheMinimumStage()
    {
        StartWith(("CURRENT_STAGE", 9));
        Player.Tap("Tab_2");
        Assert.Contains("RebirthManager/CostText: STAGE 10 NEEDED", Player.Look());
        Player.Tap("Rebirth");
        // At stage 9 the tap changes nothing: the potions stay at the default and the stage stays
        // 9.
        Assert.Equal((Enums.Default_Potion, 9), (DataManager.POTION, DataManager.CurrentStage));
    }
}
