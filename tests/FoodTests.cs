using System.Linq;
using StandIn;
using Xunit;

[Collection("Player")]
public class FoodTests
{
    /// <summary>The airport program with the host's open URL for a tablet of the venue, a guest session and the promo strip.</summary>
    static Client Start(string device = "TAB-01")
    {
        var client = new Client(Mode.Airport);
        client.WaitFor("WelcomePopup(Clone)");
        client.Do("call PlatformService.HandlePlatformOpenUrl {\"deviceSerial\":\"" + device + "\"}");
        client.Do("toggle AgreeToggle on");
        client.Do("call WelcomePopup.OnPlayButtonClicked");
        return client;
    }

    /// <summary>A classic burger (its default option) from the carousel, then the check page with the server's totals.</summary>
    static string ToCheck(Client client)
    {
        client.WaitFor("FOPromoPage(Clone)");
        client.Do("click expandButton");
        client.WaitFor("slider");
        client.Do("click slider/addButton");
        client.WaitFor("FOFoodItemRadioOptions(Clone)");
        client.Do("click addToCheckButton");
        client.WaitFor("FOSuggestionsPage(Clone)");
        client.Do("click checkButton");
        return client.WaitFor("subtotalText \"$12.50\"");
    }

    [Fact]
    public void F11_F17_AnApprovedCardCompletesTheOrderAwardsTheTokensAndSendsTheReceipt()
    {
        using (Client client = Start())
        {
            ToCheck(client);
            client.Server.ApproveCards(false);
            client.Do("click placeOrderButton");
            string shown = client.WaitFor("FOOrderCompletePage(Clone)", 120f);
            Assert.Contains("Enter your e-mail address to receive your receipt.", shown);
            client.Do("type emailInputField guest@example.com");
            client.Do("click sendButton");
            shown = client.WaitFor("tokensLabel \"1,500\"");
            Assert.Contains("FOPromoPage(Clone)", shown);
            Assert.Equal(1500, client.Server.Accounts.Single().Tokens);
            Check check = client.Server.Checks.Single(c => c.Paid);
            Assert.False(check.Tab);
            Assert.Contains(new System.Collections.Generic.KeyValuePair<string, string>("guest@example.com", check.Number.ToString()), client.Server.Receipts);
        }
    }
}
