using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLaunchStartsTheTutorialWithTimePausedAndTheHud()
    {
        TestGame.Start();
        Assert.False(TutorialManager.Instance.CompleteTutorial);
        Assert.Equal(TutorialSteps.STEP_1, TutorialManager.Instance.CurrentSteps);
        Assert.Equal(0f, Time.timeScale);
        string screen = Player.Look();
        Assert.Contains("Tutohand_1_Text: TOUCH AND GET U-GA!", screen);
        Assert.Contains("GoldText: 10000", screen);
        Assert.Contains("DiaText: 50", screen);
        Assert.Contains("PotionText: 3", screen);
        Assert.Contains("SupplyText: 0/12", screen);
    }
}
