/*
 * Checks the first launch, summoning, the tutorial, the dictionary info panel, selling and the tab
 * bar by tapping named controls and reading the text screen from Player.Look. Gacha and Toggles
 * search the scene each time they are read, so they always find the objects of the scene the
 * current test built. Money and monster counts are checked against the values left by TestGame's
 * three tutorial summons.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class StartTests
{
    static GachaManager Gacha => Object.FindObjectOfType<GachaManager>();
    static CharacterInformationPanel Info => CharacterSelectionManager.Instance.chrInfoPanel;

    [Fact]
    public void FirstLaunchStartsTheTutorialWithTimePausedAndTheHud()
    {
        // A fresh save folder, so these are the defaults for a first launch.
        TestGame.Start();
        Assert.False(TutorialManager.Instance.CompleteTutorial);
        Assert.Equal(TutorialSteps.STEP_1, TutorialManager.Instance.CurrentSteps);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Facebook.Unity.FB.IsInitialized);
        string screen = Player.Look();
        Assert.Contains("Tutohand_1_Text: TOUCH AND GET U-GA!", screen);
        Assert.Contains("GoldText: 10000", screen);
        Assert.Contains("DiaText: 50", screen);
        Assert.Contains("PotionText: 3", screen);
        Assert.Contains("SupplyText: 0/12", screen);
    }

    [Fact]
    public void SummonSpendsGoldAndTheCardLandsAMonsterOfTheDrawnRace()
    {
        TestGame.StartPastTutorial();
        // The tutorial's three summons leave 7000 of the starting 10000, so each summon costs
        // 1000, and this one leaves 6000.
        Assert.Equal(7000, DataManager.GOLD);
        Player.Tap("Gacha");
        Assert.Equal(6000, DataManager.GOLD);
        // Single requires exactly one card in flight; its monster appears only when the card
        // lands, after about a second.
        int race = Gacha.SpawnedCardRaces.Single();
        Assert.Equal(3, MixManager.Instance.CurrentSpawnedMonster.Count);
        Player.Wait(1);
        Assert.Empty(Gacha.SpawnedCardObj);
        Assert.Equal(4, MixManager.Instance.CurrentSpawnedMonster.Count);
        Assert.Equal(race, MixManager.Instance.CurrentSpawnedMonster.Last().GetMyRaceIndex());
        Assert.Contains("SupplyText: 4/12", Player.Look());

        // Spawning directly and closing the first new-character panel checks that the panel then
        // shows the second spawn's name within 0.3 s.
        MixManager.Instance.SpawnMonster(6);
        Player.Tap("NewCharacterClose");
        MixManager.Instance.SpawnMonster(7);
        Player.Wait(0.3f);
        Assert.Contains("NewCharacterPanel/NameText: " + MixManager.Instance.ReturnCorrectMob(7).myName, Player.Look());
    }

    [Fact]
    public void SummonIsRefusedForAFullSupplyCardsInFlightAndTooLittleGold()
    {
        TestGame.StartPastTutorial();
        var supply = DictionaryManager.Instance.SupplyText;
        DataManager.CurrentSupplyCount = DataManager.MaxSupplyCount;
        Player.Tap("Gacha");
        Player.Wait(0.1f);
        Assert.Equal(7000, DataManager.GOLD);
        // A full supply refuses the summon without charging, and the supply text flashes red: low
        // green, equal to blue.
        Assert.True(supply.color.g < 0.7f && Mathf.Approximately(supply.color.g, supply.color.b), "supply flashes red");

        Player.Wait(1);
        DataManager.CurrentSupplyCount = DataManager.MaxSupplyCount - 1;
        Player.Tap("Gacha");
        // With one slot left, the second tap is refused while the first card is still in flight,
        // so only 1000 is spent and the supply flashes yellow.
        Player.Tap("Gacha");
        Player.Wait(0.1f);
        Assert.Equal(6000, DataManager.GOLD);
        Assert.Single(Gacha.SpawnedCardObj);
        Assert.True(supply.color.g > 0.9f && supply.color.b < 0.7f, "supply flashes yellow");

        Player.Wait(1);
        // This leaves 999 gold, one short of the cost, so the summon is refused, no card spawns
        // and the gold text flashes red.
        DataManager.SetCoin(false, DataManager.GOLD - 999);
        Player.Tap("Gacha");
        Player.Wait(0.1f);
        Assert.Equal(999, DataManager.GOLD);
        Assert.Empty(Gacha.SpawnedCardObj);
        Assert.True(UIManager.Instance.GoldText.color.g < 0.7f, "gold flashes red");
    }

    [Fact]
    public void TutorialWalksItsStepsLocksTabsAndSellingAndIsSaved()
    {
        string save = TestGame.Start();
        var tutorial = TutorialManager.Instance;
        Player.Tap("Gacha");
        Assert.Contains("GOOD JOB!", tutorial.Tutohand_1_Text.text);
        Player.Tap("Gacha");
        Assert.Equal("GREAT! GET 1 MORE U-GA", tutorial.Tutohand_1_Text.text);
        // Time stays paused through the first two summons and starts only when the third moves the
        // tutorial to step 2.
        Assert.Equal(0f, Time.timeScale);
        Player.Tap("Gacha");
        Assert.Equal(TutorialSteps.STEP_2, tutorial.CurrentSteps);
        Assert.Equal(1f, Time.timeScale);
        Player.Wait(1);
        Assert.All(MixManager.Instance.CurrentSpawnedMonster, m => Assert.Equal(MobType.LEVEL_E_1, m.myType));
        Assert.Equal(3, MixManager.Instance.CurrentSpawnedMonster.Count);

        Player.Tap("Tab_2");
        // During the tutorial, tab 2 does not open, and selling leaves all three monsters in
        // place.
        Assert.False(Toggles.TogglePanels[2].gameObject.activeSelf);
        Player.Tap("Dict_LEVEL_E_1");
        Player.Tap("Sell");
        Assert.Equal(3, MixManager.Instance.CurrentSpawnedMonster.Count);

        Player.Tap("Tuto2Next");
        Assert.True(tutorial.Tutorial_3_Panel.gameObject.activeSelf);
        Player.Tap("Tuto3Next");
        Assert.Equal(TutorialSteps.STEP_4, tutorial.CurrentSteps);
        Player.Tap("Tuto4Next");
        Assert.True(tutorial.CompleteTutorial);
        Assert.False(tutorial.Tutorial_4_Panel.gameObject.activeSelf);
        EngineLoop.Quit();
        TestGame.Start(save);
        Assert.True(TutorialManager.Instance.CompleteTutorial);
        Assert.Equal(1f, Time.timeScale);
        // After a restart the tutorial stays complete, time runs and none of its hints are shown.
        Assert.DoesNotContain(TutorialManager.Instance.TutorialChilds, hint => hint.gameObject.activeInHierarchy);
    }

    [Fact]
    public void QuittingMidTutorialCompletesIt()
    {
        string save = TestGame.Start();
        Player.Tap("Gacha");
        EngineLoop.Quit();
        // Quitting after a single tutorial summon is enough to store the tutorial as complete.
        Assert.True(ObscuredPrefs.GetBool("CompleteTutorial"));
        TestGame.Start(save);
        Assert.True(TutorialManager.Instance.CompleteTutorial);
    }

    [Fact]
    public void DictionaryBoxOpensTheMonstersInfoPanelAndItCloses()
    {
        TestGame.StartPastTutorial();
        Player.Tap("Dict_LEVEL_E_1");
        Monster mob = MixManager.Instance.ReturnCorrectMob(0);
        string screen = Player.Look();
        Assert.Contains("NameText: " + mob.myName, screen);
        Assert.Contains("AtkText: " + mob.startDamage, screen);
        Assert.Contains("HPText: " + mob.startHealth, screen);
        Assert.Contains("SpdText: " + mob.AttackSpeed * 100 + "%", screen);
        // A basic monster has no skill, one star and an enabled sell button, and its background
        // colour is chosen by race index.
        Assert.Same(Info.DisableSprite, Info.Skill_1_Image.sprite);
        Assert.False(Info.Skill_1_InfoText.enabled);
        Assert.Equal(1, Info.myStarBox.Stars.Count(s => s.gameObject.activeSelf));
        Assert.Equal(Info.CBColors[mob.GetMyRaceIndex()], Info.CharacterBackGround.color);
        Assert.True(Info.sellTap.SellButton.interactable);

        Player.Tap("Dict_LEVEL_S_1");
        Monster king = MixManager.Instance.ReturnCorrectMob(Enums.S_1_Index);
        Assert.True(Info.Skill_1_InfoText.enabled);
        // Skill text is taken from Skill_Active_Info at mySkillType minus one, and the top monster
        // shows six stars and cannot be sold.
        Assert.Equal(Info.Skill_Active_Info[(int)king.mySkillType - 1], Info.Skill_1_InfoText.text);
        Assert.Equal(6, Info.myStarBox.Stars.Count(s => s.gameObject.activeSelf));
        Assert.False(Info.sellTap.SellButton.interactable);
        Assert.True(Info.ChracterList[Enums.S_1_Index].gameObject.activeSelf);

        Player.Tap("Dict_LEVEL_B_2");
        // Speed is shown as AttackSpeed times 100 with a percent sign, so 1.2 reads "120%".
        Assert.Contains("SpdText: 120%", Player.Look());

        Player.Tap("InfoClose");
        Assert.False(Info.myPanel.gameObject.activeSelf);
    }

    [Fact]
    public void SellingGoesOneMonsterAtATimeAndNeverTheLast()
    {
        TestGame.StartPastTutorial();
        int gold = DataManager.GOLD;
        Player.Tap("Dict_LEVEL_E_1");
        Player.Tap("Sell");
        Assert.Equal(2, MixManager.Instance.CurrentSpawnedMonster.Count);
        Assert.Equal(2, MixManager.Instance.MobCounts[0]);
        // One sale removes one monster (3 → 2), pays its ResellCost, closes the panel and frees
        // one supply slot.
        Assert.Equal(gold + MixManager.Instance.ReturnCorrectMob(0).ResellCost, DataManager.GOLD);
        Assert.False(Info.myPanel.gameObject.activeSelf);
        Assert.Contains("SupplyText: 2/12", Player.Look());

        Player.Tap("Dict_LEVEL_E_1");
        Player.Tap("Sell");
        Player.Tap("Dict_LEVEL_E_1");
        // The tapped Sell on the last remaining monster is refused, and calling SellCharacter
        // directly still leaves one.
        Assert.False(Player.Tap("Sell"));
        Info.SellCharacter();
        Assert.Single(MixManager.Instance.CurrentSpawnedMonster);
    }

    static Toggles Toggles => Object.FindObjectOfType<Toggles>();

    [Fact]
    public void EachTabOpensItsPanelAndClosesTheRest()
    {
        TestGame.StartPastTutorial();
        var panels = Toggles.TogglePanels;
        // Text expected on the screen for tabs 1 to 4; tab 4 has none to check.
        string[] shown = { "Dungeon_0/LevelText", "RebirthManager/CostText", "VideoTimerText", null };
        for (int i = 1; i < 5; i++)
        {
            Player.Tap("Tab_" + i);
            // Exactly one of the five panels is active after each tap, and it is the tapped one.
            Assert.Equal(new[] { i }, Enumerable.Range(0, 5).Where(p => panels[p].gameObject.activeSelf));
            if (shown[i - 1] != null) Assert.Contains(shown[i - 1], Player.Look());
        }
        Assert.True(SettingManager.Instance.BGMToggle.isOn);
        // Tapping the tab that is already open reports no action.
        Assert.False(Player.Tap("Tab_4"));
    }
}
