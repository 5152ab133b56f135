using System.Linq;
using StandIn;
using SyreRia;
using UnityEngine;
using Xunit;

[Collection("Player")]
public class JackpotWheelTests
{
    // An airport guest at the table.
    static Client airport()
    {
        var client = new Client(Mode.Airport);
        client.WaitFor("WelcomePopup(Clone)");
        client.Do("toggle AgreeToggle on");
        client.Do("call WelcomePopup.OnPlayButtonClicked");
        client.WaitFor("Play 50 More Games To Spin!");
        return client;
    }

    static JackpotSpinResponse spin()
    {
        JackpotSpinResponse answer = null;
        new JackpotService().Spin(GALROREL.I.Games.CurrentGame, r => answer = r);
        Player.RunUntil(() => answer != null);
        return answer;
    }

    [Fact]
    public void ASpinIsRefusedBeforeTheThresholdThenCreditsTheWheelsSliceAndSetsTheProgressBack()
    {
        using (var client = airport())
        {
            Account account = client.Server.Accounts.Single();
            account.Progress(1).JackpotProgress = 49;
            Assert.False(spin().IsSuccess);
            Assert.Equal(1000, account.Tokens);

            account.Progress(1).JackpotProgress = 50;
            JackpotSpinResponse won = spin();
            Assert.True(won.IsSuccess, won.Error?.Message);
            Assert.Equal(GALROREL.I.Settings.Settings.Jackpot.Wheel[won.Index].Amount, won.WinAmount);
            Assert.Equal(1000 + won.WinAmount, account.Tokens);
            Assert.Equal(1000 + won.WinAmount, GALROREL.I.Session.ConnectedAccount.Tokens);
            Assert.Equal(0, won.ClientGame.JackpotProgress);
            Assert.False(spin().IsSuccess);
        }
    }
}
