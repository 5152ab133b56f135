using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A blackjack round at the table of the start, dealt by the in-process server from a stacked
/// shoe (deal order: a card to each seat with a bet, the dealer's hole card, again each seat, the dealer's up card).</summary>
public class BlackjackRoundTests
{
    /// <summary>A guest at the table, the shoe stacked with <paramref name="shoe"/>.</summary>
    static Client Seated(Client client, params string[] shoe)
    {
        client.Server.StackShoe(shoe);
        client.WaitFor("WelcomePopup(Clone)");
        client.Do("toggle AgreeToggle on");
        client.Do("call WelcomePopup.OnPlayButtonClicked");
        client.WaitFor("UserBetView(Clone)");
        return client;
    }

    /// <summary>Runs the loop until the object <paramref name="name"/> shows <paramref name="text"/>; what it shows then.</summary>
    static string WaitFor(Client client, string name, string text)
    {
        for (int i = 0; i < 150 && !client.Show(name).Contains(text); i++) Player.RunFor(0.2f);
        return client.Show(name);
    }

    static int Lines(string shown, string text) { return shown.Split('\n').Count(l => l.Contains(text)); }

    [Fact]
    public void BetsGoUpAndDownTheLadderOnEachSeatAndTheBoundsDisableTheButtons()
    {
        using (Client client = Seated(new Client()))
        {
            foreach (string seat in new[] { "", "#2" })
            {
                foreach (string bet in new[] { "10", "20", "50", "100" }) client.Do("click upBetButton" + seat);
                string shown = client.Show("GuiTablesRoot");
                Assert.Contains("betAmountText \"100\"", shown);
                Assert.Contains("upBetButton [button disabled]", shown);
                Assert.Contains("tokenIcon [sprite bet-token-icon-4]", shown);
            }
            for (int i = 0; i < 4; i++) client.Do("click downBetButton");
            string after = client.Show("GuiTablesRoot");
            Assert.Equal(1, Lines(after, "betAmountText \"0\""));
            Assert.Equal(1, Lines(after, "downBetButton [button disabled]"));
        }
    }

    [Fact]
    public void DealTakesTheStakesAndShowsTheCardsTheValuesAndTheHoleCardFaceDown()
    {
        using (Client client = Seated(new Client(), "H5", "S9", "CK", "D6", "HQ", "S7"))
        {
            client.Do("click upBetButton");
            client.Do("click upBetButton#2");
            client.Do("click upBetButton#2");
            client.Do("click dealButton");
            string shown = client.WaitFor("hitButton [button]");
            Assert.Contains("tokensLabel \"970\"", shown);
            foreach (string card in new[] { "card-back", "S7", "H5", "D6", "S9", "HQ" }) Assert.Contains("[sprite " + card + "]", shown);
            foreach (string value in new[] { "11", "19", "7" }) Assert.Contains("valueText \"" + value + "\"", shown);
            Assert.Contains("splitButton [button disabled]", shown);
        }
    }

    [Fact]
    public void TheLandscapeTableDealsTheLandscapeCards()
    {
        using (Client client = Seated(new Client(Mode.Store, true), "H5", "CK", "D6", "S7"))
        {
            client.Do("click upBetButton");
            client.Do("click dealButton");
            Assert.Contains("CardLandscape(Clone)", client.WaitFor("hitButton [button]"));
        }
    }

    [Fact]
    public void ABetLargerThanTheBalanceShowsTheNotEnoughPopupAndStartsNoRound()
    {
        using (Client client = Seated(new Client()))
        {
            client.Server.Accounts.Single().Tokens = 5;
            client.Restart();
            client.WaitFor("upBetButton [button]");
            client.WaitFor("tokensLabel \"5\"");
            client.Do("click upBetButton");
            client.Do("click dealButton");
            Assert.Contains("NotEnoughPopup", client.WaitFor("NotEnoughPopup"));
            Assert.Null(client.Server.Accounts.Single().Round);
        }
    }

    [Fact]
    public void ADealTheServerRefusesGivesTheStakeBackAndTheDealButton()
    {
        using (Client client = Seated(new Client(), "H5", "CK", "D6", "S7"))
        {
            client.Server.FailOnce("/client/game/blackjack/start");
            client.Do("click upBetButton");
            client.Do("click dealButton");
            Assert.Contains("tokensLabel \"1,000\"", client.WaitFor("dealButton [button]"));
            client.Do("click dealButton");
            Assert.Contains("tokensLabel \"990\"", client.WaitFor("hitButton [button]"));
        }
    }

    [Fact]
    public void HitAddsACardAndLeavesDoubleAndSplitDisabled()
    {
        using (Client client = Seated(new Client(), "H5", "CK", "D6", "S7", "C2"))
        {
            client.Do("click upBetButton");
            client.Do("click dealButton");
            client.WaitFor("hitButton [button]");
            client.Do("click HandButtons1/hitButton");
            string shown = client.WaitFor("valueText \"13\"");
            Assert.Contains("[sprite C2]", shown);
            shown = client.WaitFor("hitButton [button]");
            Assert.Contains("doubleButton [button disabled]", shown);
            Assert.Contains("standButton [button]", shown);
        }
    }

    [Fact]
    public void StandGivesTheTurnToTheNextSeat()
    {
        using (Client client = Seated(new Client(), "H5", "S9", "CK", "D6", "HQ", "S7"))
        {
            client.Do("click upBetButton");
            client.Do("click upBetButton#2");
            client.Do("click dealButton");
            Assert.Contains("standButton [button]", WaitFor(client, "HandButtons1", "hitButton [button]"));
            Assert.DoesNotContain("hitButton", client.Show("HandButtons2"));
            client.Do("click HandButtons1/standButton");
            Assert.Contains("standButton [button]", WaitFor(client, "HandButtons2", "hitButton [button]"));
            Assert.DoesNotContain("hitButton", client.Show("HandButtons1"));
        }
    }

    [Fact]
    public void DoubleDownDoublesTheBetDrawsOneCardAndPaysTheDoubledBet()
    {
        using (Client client = Seated(new Client(), "H5", "CK", "D6", "S7", "D10"))
        {
            client.Do("click upBetButton");
            client.Do("click dealButton");
            client.WaitFor("doubleButton [button]");
            client.Do("click HandButtons1/doubleButton");
            Assert.Contains("betAmountText \"20\"", client.WaitFor("tokensLabel \"980\""));
            Assert.Contains("[sprite D10]", client.WaitFor("DOUBLE WON"));
            Assert.Contains("tokensLabel \"1,020\"", client.WaitFor("upBetButton"));
            Assert.Equal(1020, client.Server.Accounts.Single().Tokens);
        }
    }

    [Fact]
    public void DoubleDownIsOfferedOnlyWithinTheGamesDoubleStartValues()
    {
        var client = new Client();
        client.CopyData("games.json", games => games
            .Replace("\"doubleStartMin\": 2", "\"doubleStartMin\": 9").Replace("\"doubleStartMax\": 21", "\"doubleStartMax\": 11"));
        using (Seated(client, "H10", "CK", "D6", "S7"))
        {
            client.Do("click upBetButton");
            client.Do("click dealButton");
            Assert.Contains("doubleButton [button disabled]", client.WaitFor("hitButton [button]"));
        }
    }

    [Fact]
    public void SplitMakesTwoHandsOnTheSeatWithABetEach()
    {
        using (Client client = Seated(new Client(), "H8", "CK", "D8", "S7", "C3", "D2"))
        {
            client.Do("click upBetButton");
            client.Do("click dealButton");
            client.WaitFor("splitButton [button]");
            client.Do("click HandButtons1/splitButton");
            string shown = client.WaitFor("valueText \"10\"");
            Assert.Contains("valueText \"11\"", shown);
            Assert.Contains("tokensLabel \"980\"", shown);
            Assert.Equal(2, Lines(client.Show("GuiTablesRoot"), "betAmountText \"10\""));
            Assert.Contains("splitButton [button disabled]", client.WaitFor("hitButton [button]"));
        }
    }

    [Fact]
    public void RoundEndTurnsTheHoleCardDrawsForTheDealerPaysAndGoesBackToTheBets()
    {
        // seat 1 a natural, seat 2 19; the dealer 6 + 10 draws a 2: 18
        using (Client client = Seated(new Client(), "HA", "S10", "C6", "HK", "D9", "S10", "D2"))
        {
            client.Do("click upBetButton");
            client.Do("click upBetButton#2");
            client.Do("click dealButton");
            WaitFor(client, "HandButtons2", "standButton [button]");
            client.Do("click HandButtons2/standButton");
            string shown = client.WaitFor("[sprite WON]");
            Assert.Contains("[sprite C6]", shown);
            Assert.Contains("[sprite D2]", shown);
            Assert.DoesNotContain("card-back", shown);
            shown = client.WaitFor("upBetButton");
            Assert.Contains("tokensLabel \"1,025\"", shown);
            Assert.Contains("rewardPointsLabel \"3\"", shown);
            Assert.Equal(1025, client.Server.Accounts.Single().Tokens);
        }
    }

    [Fact]
    public void TheTableRulesPopupOpensAndCloses()
    {
        using (Client client = Seated(new Client()))
        {
            client.Do("click rulesButton");
            string shown = client.Show("BlackJackGameView");
            Assert.Contains("rulesText \"Blackjack pays 3 to 2.", shown);
            Assert.DoesNotContain("rulesButton", shown);
            client.Do("click closeButton");
            shown = client.WaitFor("rulesButton [button]");
            Assert.DoesNotContain("TableRulesPopup", shown);
        }
    }

    [Fact]
    public void SoundOffStaysOffAfterARestart()
    {
        using (Client client = Seated(new Client()))
        {
            client.Do("click soundButton");
            Assert.Contains("soundButton [button] [sprite sound_off]", client.Show("BlackJackGameView"));
            client.Restart();
            client.WaitFor("UserBetView(Clone)");
            Assert.Contains("soundButton [button] [sprite sound_off]", client.Show("BlackJackGameView"));
            Assert.Equal(0f, AudioListener.volume);
            client.Do("click soundButton");
            Assert.Contains("soundButton [button] [sprite sound_on]", client.Show("BlackJackGameView"));
            Assert.Equal(1f, AudioListener.volume);
        }
    }
}
