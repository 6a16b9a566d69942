/*
 * Tests the reward creature and the shop video through the running scene: taps and waits go
 * through the test player, and results are read back from the game's singletons. The helpers read
 * the three currencies, count the active loot pieces under each drop head, wait for the creature,
 * and capture console output around an action. Tests that need a quiet field start through Idle,
 * so only the reward paths move money. The no-ads flag and the ad event handlers are set directly
 * on shared static state, so each test relies on running alone.
 */
using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class RewardTests
{
    static RewardActionManager R => RewardActionManager.Instance;
    /// <summary>
    /// The order gold, gem, potion is indexed by the integer value of RewardType throughout these
    /// tests, so it must stay in step with that enum.
    /// </summary>
    static int[] Money() => new[] { DataManager.GOLD, DataManager.DIA, DataManager.POTION };
    /// <summary>
    /// Sorting makes the text independent of spawn order, so two fields compare equal when they
    /// hold the same types: types 3, 0, 3 give "0,3,3".
    /// </summary>
    static string Field() => string.Join(",", MixManager.Instance.CurrentSpawnedMonster.Select(m => m.GetMyTypeIndex()).OrderBy(i => i));
    static int Dropped(int kind)
    {
        // Kind uses the same 0, 1, 2 order as Money, so Dropped(kind) and Money()[kind] refer to
        // the same reward.
        var head = new[] { R.RewardGoldHead, R.RewardDiaHead, R.RewardPotionHead }[kind];
        return Enumerable.Range(0, head.childCount).Count(i => head.GetChild(i).gameObject.activeSelf);
    }
    static void AwaitCreature()
    {
        // Polls for at most 4000 steps of 0.1 s, which is 400 s of game time, and stops as soon as
        // the creature shows; the assert then makes a timeout fail here rather than later.
        for (int i = 0; i < 4000 && !R.MobObjisShowing; i++) Player.Wait(0.1f);
        Assert.True(R.MobObject.gameObject.activeSelf);
    }
    static string Out(Action a)
    {
        var o = Console.Out; var w = new StringWriter(); Console.SetOut(w);
        // The finally restores the real writer even if the action throws, so later output is not
        // swallowed by this writer.
        try { a(); } finally { Console.SetOut(o); }
        return w.ToString();
    }
    // Quit at the tutorial's first step and start again: tutorial done, no monsters, so no fight moves the money.
    static string Idle() { string s = TestGame.Start(); EngineLoop.Quit(); return TestGame.Start(s); }

    [Fact]
    public void CreatureVideoPaysItsRollAndRestoresTimeAndMusic()
    {
        TestGame.StartPastTutorial();
        AwaitCreature();
        Assert.False(LoadingPanel.Instance.Panel.activeSelf);
        // Clearing the saved monster list means the comparison below passes only if the reward
        // path writes the field again.
        ObscuredPrefs.SetString("SpawnedMonsters", "");
        int[] before = Money(), after = null; bool[] during = null;
        // Records, at the moment the reward is granted, whether the loading panel is up, time is
        // stopped and the music is muted.
        IronSourceEvents.onRewardedVideoAdRewardedEvent += p => during = new[] { LoadingPanel.Instance.Panel.activeSelf, Time.timeScale == 0, SoundManager.Instacne.BGMSource.mute };
        IronSourceEvents.onRewardedVideoAdClosedEvent += () => after = Money();
        string log = Out(() => Player.Tap("RewardCreature"));
        Assert.Equal(new[] { true, true, true }, during);
        int kind = (int)R.currentRewardType;
        // Only the rolled currency moves, by exactly RewardCount: with kind 1 and a count of 250,
        // the gold and potion deltas are 0 and the gem delta is 250.
        for (int i = 0; i < 3; i++) Assert.Equal(i == kind ? R.RewardCount : 0, after[i] - before[i]);
        Assert.Contains("Tracker: SEE_ADS_REWARD", log);
        Assert.Equal(Field(), string.Join(",", ObscuredPrefs.GetString("SpawnedMonsters").Split(',').Select(int.Parse).OrderBy(i => i)));
        Assert.False(R.MobObject.gameObject.activeSelf);
        Assert.False(LoadingPanel.Instance.Panel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(SoundManager.Instacne.BGMSource.mute);
        Player.Wait(1);
        // One second after payment, ten loot pieces of the rolled kind are active under its drop
        // head.
        Assert.Equal(10, Dropped(kind));
    }

    [Fact]
    public void CreatureWaitsThreeToFiveMinutesOfUnpausedTimeAndCrossesInTwelveSeconds()
    {
        TestGame.Start();
        // The first start sits at the tutorial with time scale 0, and 400 s there bring no
        // creature, so the countdown uses only unpaused time.
        Player.Wait(400);
        Assert.False(R.MobObjisShowing);
        Idle();
        var money = Money();
        // 179 s is just under the three-minute lower bound, and AwaitCreature's 400 s limit covers
        // the upper one.
        Player.Wait(179);
        Assert.False(R.MobObjisShowing);
        AwaitCreature();
        // The creature enters near x = -690, is near the centre about 6 s later, and has gone by
        // 12.5 s, so a late tap pays nothing.
        Assert.InRange(R.MobObject.anchoredPosition.x, -700f, -680f);
        Player.Wait(6);
        Assert.InRange(R.MobObject.anchoredPosition.x, -30f, 30f);
        Assert.InRange(R.MobObject.anchoredPosition.y, -201f, -99f);
        Player.Wait(6.5f);
        Assert.False(R.MobObject.gameObject.activeSelf);
        Assert.False(Player.Tap("RewardCreature"));
        // A missed creature does not shorten the next wait, and the money is unchanged because
        // nothing was tapped.
        Player.Wait(179);
        Assert.False(R.MobObjisShowing);
        Assert.Equal(money, Money());
    }

    [Fact]
    public void CreatureRollsGoldGemsOrPotionsAndDropsThatLoot()
    {
        Idle();
        // A fixed seed makes the 300 rolls repeatable; each kind must appear more than 50 times,
        // with gold counts 5000–7499, gems 200–299 and potions 2–3.
        UnityEngine.Random.InitState(5);
        var seen = new int[3];
        for (int i = 0; i < 300; i++)
        {
            R.DoShowRewardMob();
            int kind = (int)R.currentRewardType;
            seen[kind]++;
            Assert.InRange(R.RewardCount, new[] { 5000, 200, 2 }[kind], new[] { 7499, 299, 3 }[kind]);
        }
        Assert.All(seen, n => Assert.True(n > 50));
        for (int kind = 0; kind < 3; kind++)
        {
            R.DoShowRewardMob();
            // The roll is overridden after showing, so the tap must pay the forced kind and count
            // of 7 and drop loot only under that kind's head.
            R.currentRewardType = (RewardType)kind;
            R.RewardCount = 7;
            var before = Money();
            Assert.True(Player.Tap("RewardCreature"));
            Player.Wait(1);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(before[i] + (i == kind ? 7 : 0), Money()[i]);
                Assert.Equal(i == kind ? 10 : 0, Dropped(i));
            }
        }
    }

    [Fact]
    public void NoAdsPaysWithoutAVideo()
    {
        Idle();
        DataManager.NOADS = true;
        int videos = 0;
        IronSourceEvents.onRewardedVideoAdOpenedEvent += () => videos++;
        R.DoShowRewardMob();
        R.currentRewardType = RewardType.DIA;
        R.RewardCount = 250;
        Player.Tap("RewardCreature");
        // Idle starts from 10000 gold, 50 gems and 3 potions, so the forced 250 gems give 300 with
        // no video opened.
        Assert.Equal(new[] { 10000, 300, 3 }, Money());
        Assert.False(R.MobObject.gameObject.activeSelf);
        Player.Tap("Tab_3");
        Player.Tap("ShopVideo");
        // The shop video also pays directly under no-ads, giving 3 → 4 potions, and disables its
        // button while the counter of opened videos stays 0.
        Assert.Equal(4, DataManager.POTION);
        Assert.False(InappManager.Instance.VideoButton.interactable);
        Assert.Equal(0, videos);
        Assert.False(LoadingPanel.Instance.Panel.activeSelf);
    }

    [Fact]
    public void ShopVideoGivesAPotionAndRestartsTheCountdown()
    {
        TestGame.StartPastTutorial();
        Player.Tap("Tab_3");
        Assert.Equal("FREE", InappManager.Instance.VideoTimerText.text);
        Player.Tap("ShopVideo");
        Assert.Equal(4, DataManager.POTION);
        Player.Wait(1);
        Assert.Equal(10, Dropped(2));
        // One second into a five-minute countdown the timer reads 04:59, and the button refuses
        // taps until it reaches zero.
        Assert.Equal("04:59", InappManager.Instance.VideoTimerText.text);
        Assert.False(Player.Tap("ShopVideo"));
    }

    [Fact]
    public void ShopCountdownRunsWithTheShopClosedAndFreesTheButtonAfterFiveMinutes()
    {
        Idle();
        Player.Tap("Tab_3");
        Player.Tap("ShopVideo");
        Player.Tap("Tab_0");
        // The countdown keeps running while the shop panel is closed: 290 s leave 00:10, and 10.5
        // s more free the button for a second potion (4 → 5).
        Player.Wait(290);
        Player.Tap("Tab_3");
        Assert.Equal("00:10", InappManager.Instance.VideoTimerText.text);
        Assert.False(Player.Tap("ShopVideo"));
        Assert.Equal(4, DataManager.POTION);
        Player.Wait(10.5f);
        Assert.Equal("FREE", InappManager.Instance.VideoTimerText.text);
        Assert.True(Player.Tap("ShopVideo"));
        Assert.Equal(5, DataManager.POTION);
    }

    [Fact]
    public void BgmToggleMutesAndAVideoKeepsIt()
    {
        TestGame.StartPastTutorial();
        Player.Tap("Tab_4");
        var toggle = SettingManager.Instance.BGMToggle;
        Assert.True(toggle.isOn);
        Player.Tap("BGMToggle");
        Assert.True(SoundManager.Instacne.BGMmuted);
        Assert.True(SoundManager.Instacne.BGMSource.mute);
        R.DoShowRewardMob();
        Player.Tap("RewardCreature");
        // A muted choice survives the video, which would otherwise restore the music on close, and
        // reopening the tab shows the toggle off.
        Assert.True(SoundManager.Instacne.BGMSource.mute);
        Player.Tap("Tab_0");
        Player.Tap("Tab_4");
        Assert.Contains("BGMToggle: off", Player.Look());
        Player.Tap("BGMToggle");
        Assert.False(SoundManager.Instacne.BGMmuted || SoundManager.Instacne.BGMSource.mute);
    }

    [Fact]
    public void QuitAndStartAgainContinues()
    {
        string save = TestGame.StartPastTutorial();
        // Seed 1 and 20 s of play get the stage past 1 before the purchases and the forced dungeon
        // level are saved.
        UnityEngine.Random.InitState(1);
        Player.Wait(20);
        Player.Tap("Tab_2");
        Assert.True(Player.Tap("BuyTotem_SUPPLY"));
        Assert.True(Player.Tap("BuyUpgrade_RED"));
        Player.Tap("Tab_3");
        Player.Tap("ShopVideo");
        DataManager.DungeonLevels[2] = 4;
        DataManager.Save();
        var money = Money();
        int stage = DataManager.CurrentStage, max = DataManager.MaxStageData;
        string field = Field();
        Assert.True(stage > 1);
        EngineLoop.Quit();
        // Clearing the static race bonus arrays means any bonuses seen after the restart must come
        // from what the new start loads from the save.
        foreach (var bonus in new[] { Enums.RACE_HPBONUS, Enums.RACE_DAMAGEBONUS, Enums.RACE_UPGRADE_HPBONUS, Enums.RACE_UPGRADE_DAMAGEBONUS }) System.Array.Clear(bonus);
        TestGame.Start(save);
        Assert.Equal(money, Money());
        Assert.Equal(new[] { stage, max, 1, 1, 4 }, new[] { DataManager.CurrentStage, DataManager.MaxStageData,
            DataManager.SupplyArtiLevel, DataManager.RaceUpgradeLevels[0], DataManager.DungeonLevels[2] });
        Assert.Equal(field, Field());
        // Every restored monster must come back with both maximum and current health at 1.1 times
        // its start health.
        Assert.All(MixManager.Instance.CurrentSpawnedMonster, m => Assert.Equal((m.startHealth * 1.1f, m.startHealth * 1.1f), (m.MaxHealth, m.CurrentHealth)));
        Assert.True(TutorialManager.Instance.CompleteTutorial);
        Assert.Contains("GoldText: " + money[0], Player.Look());
    }
}
