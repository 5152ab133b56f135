using System.IO;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using StandIn;
using SyreRia;
using UnityEngine;
using Xunit;

[Collection("Player")]
public class PremiumTests
{
    // A premium guest at the table, the welcome leaderboard closed.
    static Client PremiumGuest()
    {
        var client = new Client(Mode.Premium);
        client.WaitFor("tokensLabel \"1,000\"");
        client.WaitFor("playButton [button]");
        client.Do("click playButton");
        return client;
    }

    // Another tablet's player: a guest who submits a score from its terminal and venue.
    static void OtherPlayer(Client client, string nickname, int score, string terminal, string venue)
    {
        using (var http = new HttpClient())
        {
            string token = (string)Post(http, client, "/client/auth/guest", "")["accessToken"];
            Post(http, client, "/client/games/premium/pass/score/submit", "code=blackjack-pp&emoticon=ScoreSubmitEmoticons_1&nickname=" + nickname
                + "&score=" + score + "&terminalName=" + terminal + "&venueName=" + venue + "&accessToken=" + token);
        }
    }

    static JObject Post(HttpClient http, Client client, string path, string query)
    {
        return JObject.Parse(http.PostAsync(client.Server.Url + path + "?" + query, null).Result.Content.ReadAsStringAsync().Result);
    }

    // What the typed command prints while the code runs.
    static string Printed(System.Action run)
    {
        TextWriter screen = Player.Out;
        var shown = new StringWriter();
        Player.Out = shown;
        run();
        Player.Out = screen;
        return shown.ToString();
    }

    [Fact]
    public void TheWelcomeRetriesAGuestSessionThatFailedOnceThenShowsTheTableTheTopBarAndTheLeaderboard()
    {
        using (var client = new Client(Mode.Premium))
        {
            client.Server.FailOnce("/client/auth/guest");
            string shown = client.WaitFor("locationText \"Global\"");
            Assert.Contains("tokensLabel \"1,000\"", shown);
            Assert.Contains("leaderboardButton [button]", shown);
            Assert.Contains("moreGamesButton [button]", shown);
            Assert.Contains("UserBetView(Clone)", shown);
            Assert.True(client.Server.Accounts.Single().Guest);
        }
    }

    [Fact]
    public void TheLeaderboardShowsTheGlobalTerminalAndVenueBoards()
    {
        using (var client = PremiumGuest())
        {
            FloInfo here = GALROREL.I.Flo.Info;
            OtherPlayer(client, "BOB", 900, "ELSEWHERE", "ELSEWHERE");
            OtherPlayer(client, "ANN", 500, here.TerminalName, "ELSEWHERE");
            OtherPlayer(client, "JOE", 700, here.TerminalName, here.VenueName);

            client.Do("click leaderboardButton");
            string shown = client.WaitFor("nameText \"BOB\"");
            Assert.Contains("locationText \"Global\"", shown);
            Assert.Matches("BOB(.|\\n)*900(.|\\n)*JOE(.|\\n)*700(.|\\n)*ANN(.|\\n)*500", shown);

            client.Do("call LeaderboardPanel.ScrollLeaderboardAreaView true");
            shown = client.Show("LeaderboardPanel");
            Assert.Contains("locationText \"This Airport\"", shown);
            Assert.Matches("JOE(.|\\n)*ANN", shown);
            Assert.DoesNotContain("BOB", shown);

            client.Do("call LeaderboardPanel.ScrollLeaderboardAreaView true");
            shown = client.Show("LeaderboardPanel");
            Assert.Contains("locationText \"This Venue\"", shown);
            Assert.Contains("JOE", shown);
            Assert.DoesNotContain("ANN", shown);

            client.Do("click playButton");
            Assert.DoesNotContain("locationText", client.Show("LeaderboardPanel"));
        }
    }

    // A round won at the first seat with a bet of five units (five points): 20 against the dealer's 17, or, doubled, 21
    // from a 12.
    static void WinARound(Client client, bool doubled = false)
    {
        if (doubled) client.Server.StackShoe("H5", "CK", "S7", "S7", "D9");
        else client.Server.StackShoe("SK", "H10", "DQ", "C7");
        for (int i = 0; i < 3; i++) client.Do("click upBetButton");
        client.Do("click dealButton");
        // A guest who has won is offered the registration at the next deal.
        if (client.Show("PopupsContainer").Contains("WonPrizesPopup")) client.Do("click closeButton");
        client.WaitFor("standButton [button]");
        client.Do(doubled ? "click HandButtons1/doubleButton" : "click HandButtons1/standButton");
    }

    [Fact]
    public void AfterARoundTheInitialsAreTypedAndTheScoreSubmittedThenABetterScoreGoesOnTheLeaderboard()
    {
        using (var client = PremiumGuest())
        {
            WinARound(client);
            string shown = client.WaitFor("You reached #1 on the");
            Assert.Contains("venueName \"Global leaderboard!\"", shown);
            Assert.Contains("scoreText \"5\"", shown);
            client.Do("type nameInputField kkk");
            client.Do("click submitButton");
            Player.RunFor(1f);
            Assert.Contains("nameInputField [input \"KKK\"]", client.Show());
            client.Do("type nameInputField abc");
            client.Do("click submitButton");
            shown = client.WaitFor("nameText \"ABC\"");
            Assert.Contains("scoreText \"5\"", shown);
            Assert.Contains("playButton [button]", shown);
            client.Do("click playButton");

            WinARound(client, true);
            shown = client.WaitFor("scoreText \"15\"");
            Assert.Contains("nameText \"ABC\"", shown);
            Assert.DoesNotContain("You reached", shown);
            Assert.Contains("tokensLabel \"1,150\"", shown);
            Account account = client.Server.Accounts.Single();
            Assert.Equal("ABC", account.PremiumNickname);
            Assert.Equal(15, account.PremiumPoints);
        }
    }

    [Fact]
    public void AScoreSubmittedFromTheLeaderboardEndsTheFlowOnceAfterTheSubmit()
    {
        using (var client = PremiumGuest())
        {
            var results = new System.Collections.Generic.List<ScoreSubmitFlow.Result>();
            GALROREL.I.Flow.StartScoreSubmitFlow(5, r => results.Add(r));
            client.WaitFor("You reached #1 on the");
            Assert.Empty(results);
            client.Do("type nameInputField abc");
            client.Do("click submitButton");
            client.WaitFor("nameText \"ABC\"");
            Assert.Equal(new[] { ScoreSubmitFlow.Result.Success }, results);
        }
    }

    [Fact]
    public void StartOverCancelledLeavesAllAsItWasAResetGivesTheInitialTokensAndClearsTheGame()
    {
        using (var client = PremiumGuest())
        {
            client.Server.Accounts.Single().PremiumTokens = 250;
            client.Do("click UserBetView(Clone)/upBetButton");
            client.Do("click startOverButton");
            Assert.Contains("Would you like to reset your session and get 1,000 Tokens?", client.WaitFor("ConfirmPopup(Clone)"));

            client.Do("call ConfirmPopup.OnCancelButtonClicked");
            Player.RunFor(1f);
            string shown = client.Show();
            Assert.DoesNotContain("ConfirmPopup", shown);
            Assert.Contains("betAmountText \"10\"", shown);
            Assert.Equal(250, client.Server.Accounts.Single().PremiumTokens);

            client.Do("click startOverButton");
            client.WaitFor("ConfirmPopup(Clone)");
            client.Do("call ConfirmPopup.OnOkButtonClicked");
            Assert.True(Player.RunUntil(() => client.Server.Accounts.Single().PremiumTokens == 1000, 10f));
            Player.RunFor(1f);
            shown = client.Show();
            Assert.DoesNotContain("betAmountText \"10\"", shown);
            Assert.Contains("tokensLabel \"1,000\"", shown);
        }
    }

    [Fact]
    public void SwitchGameListsTheVenuesGamesAndOpensTheChosenOne()
    {
        using (var client = PremiumGuest())
        {
            client.Do("click moreGamesButton");
            string shown = client.WaitFor("GameSwitchItem(Clone)");
            Assert.Equal(3, shown.Split('\n').Count(l => l.Contains("GameSwitchItem(Clone)")));

            client.Do("click GameSwitchItem(Clone)/button");
            string opened = Printed(() =>
            {
                client.Do("call PlatformService.HandleGuidedModeExit {\"result\":\"Success\"}");
                Player.RunFor(1f);
            });
            Assert.Contains("OpenURL slots://classic?accessToken=", opened);
        }
    }

    [Fact]
    public void LeavingThePremiumGameAsksFirstThenOpensTheMainMenu()
    {
        using (var client = PremiumGuest())
        {
            client.Do("click homeButton");
            Assert.Contains("PremiumGameLeaveConfirmPopup(Clone)", client.WaitFor("PremiumGameLeaveConfirmPopup(Clone)"));
            client.Do("call PremiumGameLeaveConfirmPopup.OnCloseButtonClicked");
            Player.RunFor(1f);
            Assert.DoesNotContain("PremiumGameLeaveConfirmPopup", client.Show());

            client.Do("click homeButton");
            client.WaitFor("PremiumGameLeaveConfirmPopup(Clone)");
            client.Do("call PremiumGameLeaveConfirmPopup.OnMainMenuButtonClicked");
            string opened = Printed(() =>
            {
                client.Do("call PlatformService.HandleGuidedModeExit {\"result\":\"Success\"}");
                Player.RunFor(1f);
            });
            Assert.Contains("OpenURL galrorel://app/", opened);
        }
    }
}
