using System.Linq;
using StandIn;
using SyreRia;
using Xunit;

/// <summary>The rewards center (issue 15) as the start builds it, the stand-in server in-process.</summary>
public class RewardsTests
{
    /// <summary>A guest at the table who holds <paramref name="points"/> reward points: the server's account is given
    /// them, and a round (a natural, stacked) brings them to the client with its answer.</summary>
    static Client Guest(float points, Mode mode = Mode.Store, bool landscape = false)
    {
        var client = new Client(mode, landscape);
        client.WaitFor("WelcomePopup(Clone)");
        client.Do("toggle AgreeToggle on");
        client.Do("call WelcomePopup.OnPlayButtonClicked");
        client.WaitFor("UserBetView(Clone)");
        client.Server.Accounts.Single().RewardPoints = points - 2;
        Win(client);
        return client;
    }

    /// <summary>Bets on the first seat and deals a natural against the dealer's 16: a blackjack win of 2 points.</summary>
    static void Win(Client client)
    {
        client.Server.StackShoe("SA", "H10", "SK", "H6", "C10");
        client.Do("click UserBetView(Clone)/upBetButton");
        client.Do("click dealButton");
        client.WaitFor("dealButton [button]");
    }

    static Account Member(Client client) { return client.Server.Accounts.Single(); }

    [Fact]
    public void Probe()
    {
        using (var client = Guest(500))
        {
            System.Console.WriteLine(client.Show("TopToolBar"));
        }
    }
}
