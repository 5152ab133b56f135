using System.Linq;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheProgressThenTheWelcomePopupWithTheInitialTokens()
    {
        using (var client = new Client())
        {
            Assert.Contains("progressBar", client.Show("Canvas"));
            string shown = client.WaitFor("WelcomePopup(Clone)");
            Assert.Contains("FreeTokensText \"1,000\"", shown);
            Assert.DoesNotContain("progressBar", shown);
        }
    }

    [Fact]
    public void PlayAsGuestNeedsTheTermsThenOpensAGuestSession()
    {
        using (var client = new Client())
        {
            client.WaitFor("WelcomePopup(Clone)");
            client.Do("call WelcomePopup.OnPlayButtonClicked");
            Assert.Contains("Please agree to the Terms", client.Show("WelcomePopup(Clone)"));
            Assert.Empty(client.Server.Accounts);

            client.Do("toggle AgreeToggle on");
            client.Do("call WelcomePopup.OnPlayButtonClicked");
            string shown = client.WaitFor("tokensLabel \"1,000\"");
            Assert.DoesNotContain("WelcomePopup", shown);
            Assert.True(client.Server.Accounts.Single().Guest);
        }
    }

    [Fact]
    public void TheTableHasTheDealerTwoSeatsWithBetChoosersAndADealButton()
    {
        using (var client = new Client())
        {
            client.WaitFor("WelcomePopup(Clone)");
            client.Do("toggle AgreeToggle on");
            client.Do("call WelcomePopup.OnPlayButtonClicked");
            string shown = client.WaitFor("UserBetView(Clone)");
            Assert.Contains("minimumBetText \"10\"", shown);
            Assert.Equal(2, shown.Split('\n').Count(l => l.Contains("upBetButton [button]")));
            Assert.DoesNotContain("dealButton", shown);

            client.Do("click UserBetView(Clone)/upBetButton");
            shown = client.Show("GuiTablesRoot");
            Assert.Contains("betAmountText \"10\"", shown);
            Assert.Contains("dealButton [button]", client.Show("GameControlPanel"));
        }
    }
}
