using System.Reflection;
using SyreRia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Player")]
public class JackpotTests
{
    JackpotGameController controller;
    JackpotPanel panel;

    // The game screen's jackpot as its prefab holds it: the panel and the controller pointing at each other.
    void Build()
    {
        Player.Build(() =>
        {
            panel = new GameObject("JackpotPanel").AddComponent<JackpotPanel>();
            panel.dimmer = new GameObject("dimmer").AddComponent<TransitionAlpha>();
            panel.dimmer.gameObject.AddComponent<Image>();
            panel.dimmer.transform.SetParent(panel.transform);
            controller = new GameObject("JackpotGameController").AddComponent<JackpotGameController>();
            panel.jackpotGameController = controller;
            typeof(JackpotGameController).GetField("jackpotPanel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(controller, panel);
        });
        var game = new Game { JackpotThreshold = 50 };
        var settings = new JackpotSettings { Wheel = new JackpotWheelItem[8] };
        controller.Initialize(game, settings, new UserGameInfo { JackpotProgress = 0 }, new JackpotInfo { CurrentTotal = 250000 });
    }

    [Fact]
    public void ProgressCountsTheGamesToASpinAndTheSpinWaitsForTheRoundToEnd()
    {
        Build();
        bool activated = false;
        controller.GameActivateEvent += () => activated = true;

        controller.SetProgress(20, 10);
        Assert.Equal("Play 3 More!", panel.progressText.text);

        controller.SetGamePlayable(false);
        controller.SetProgress(50, 10);
        Assert.Equal("Jackpot Spin Ready!", panel.progressText.text);
        Assert.False(activated);
        Assert.False(panel.jackpotStartButton.IsEnabled);

        controller.SetGamePlayable(true);
        Assert.True(activated);
        Assert.True(controller.IsGameActive);
        Assert.True(panel.jackpotStartButton.IsEnabled);
        Assert.Equal("Spin For Jackpot!", panel.progressText.text);
    }
}
