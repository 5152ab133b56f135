using System.Linq;
using SyreRia;
using UnityEngine;
using Xunit;

[Collection("Player")]
public class JackpotWheelTests
{
    // An airport guest at the table.
    static Client AirportGuest()
    {
        var client = new Client(Mode.Airport);
        client.WaitFor("WelcomePopup(Clone)");
        client.Do("toggle AgreeToggle on");
        client.Do("call WelcomePopup.OnPlayButtonClicked");
        client.WaitFor("Play 50 More Games To Spin!");
        return client;
    }

    // A round lost on both seats at ten units each (twenty games to the jackpot): 12 and 12 against the dealer's 20.
    static void LoseARound(Client client)
    {
        client.Server.StackShoe("H10", "S10", "D10", "H2", "S2", "DQ");
        for (int i = 0; i < 4; i++)
        {
            client.Do("click upBetButton");
            client.Do("click upBetButton#2");
        }
        client.Do("click dealButton");
        client.WaitFor("standButton [button]");
        client.Do("click HandButtons1/standButton");
        client.WaitFor("HandButtons2/standButton [button]");
        client.Do("click HandButtons2/standButton");
        client.WaitFor("upBetButton [button]");
    }

    [Fact]
    public void TheJackpotCountsTheGamesLeftOffersTheSpinAtTheThresholdCreditsThePrizeAndStartsAgain()
    {
        using (var client = AirportGuest())
        {
            LoseARound(client);
            Assert.Contains("progressText \"Play 30 More!\"", client.Show("JackpotPanel"));
            LoseARound(client);
            Assert.Contains("progressText \"Play 10 More!\"", client.Show("JackpotPanel"));
            LoseARound(client);
            string shown = client.Show();
            Assert.Contains("progressText \"Jackpot Spin Ready!\"", shown);
            Assert.Contains("jackpotStartButton [button]", shown);
            Assert.Contains("messageBubble", shown);
            Assert.DoesNotContain("dealButton", shown);
            Assert.Contains("tokensLabel \"400\"", shown);

            client.Do("call JackpotPanel.OnGameStartButtonClicked");
            client.Do("click spinButton/button");
            Player.RunFor(6f);
            int won = client.Server.Accounts.Single().Tokens - 400;
            Assert.Contains(GALROREL.I.Settings.Settings.Jackpot.Wheel.Select(w => (int)w.Amount), a => a == won);
            shown = client.Show("GameCanvas");
            Assert.Contains(string.Format("winText \"{0:n0}\"", won), shown);
            Assert.Contains(string.Format("tokensLabel \"{0:n0}\"", 400 + won), shown);

            shown = client.WaitFor("Play 50 More Games To Spin!");
            Assert.DoesNotContain("wheelView", shown);
            Assert.Contains("jackpotStartButton [button disabled]", shown);
        }
    }
}
