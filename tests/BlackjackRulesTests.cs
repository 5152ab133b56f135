using System;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using StandIn;
using Xunit;

/// <summary>The blackjack rules of the stand-in server that the round's jobs rest on, asked as GameService asks.</summary>
public class BlackjackRulesTests
{
    /// <summary>A guest's table on a server of its own.</summary>
    sealed class Table : IDisposable
    {
        public readonly StandInServer Server = StandInServer.Start();
        readonly HttpClient http = new HttpClient();
        readonly string token;

        public Table()
        {
            token = (string)Post("/client/auth/guest", "")["accessToken"];
        }

        public Account Account { get { return Server.Accounts.Single(); } }

        JObject Post(string path, string query)
        {
            string url = Server.Url + path + "?code=blackjack&accessToken=" + token + "&" + query;
            return JObject.Parse(http.PostAsync(url, null).Result.Content.ReadAsStringAsync().Result);
        }

        /// <summary>Starts a round, the shoe stacked in deal order.</summary>
        public JObject Start(string bets, params string[] shoe)
        {
            Server.StackShoe(shoe);
            return Post("/client/game/blackjack/start", "bets=" + bets);
        }

        public JObject Act(string type, int seat = 0, int hand = 0, params string[] shoe)
        {
            Server.StackShoe(shoe);
            return Post("/client/game/blackjack/action", "type=" + type + "&seatIndex=" + seat + "&handIndex=" + hand);
        }

        public void Dispose()
        {
            Server.Dispose();
            http.Dispose();
        }
    }

    static JToken Hand(JObject answer, int seat = 0, int hand = 0) { return answer["result"]["game"]["seats"][seat]["hands"][hand]; }

    static JArray DealerCards(JObject answer) { return (JArray)answer["result"]["game"]["dealerHand"]["cards"]; }

    [Theory]
    [InlineData("S6", 2, "WIN")]
    [InlineData("S5", 3, "LOSE")]
    public void TheDealerStandsOnSoft17AndDrawsBelow(string upCard, int dealerCards, string result)
    {
        using (var table = new Table())
        {
            table.Start("1,0", "H10", "SA", "H8", upCard, "D3");
            JObject answer = table.Act("STAND");
            Assert.Equal(dealerCards, DealerCards(answer).Count);
            Assert.Equal(result, (string)Hand(answer)["overState"]);
        }
    }

    [Fact]
    public void NaturalsSettleAtTheDealAndTheRoundsCountForTheJackpotAndTheInterstitial()
    {
        using (var table = new Table())
        {
            JObject both = table.Start("1,0", "HA", "SA", "HK", "SQ");
            Assert.Equal("FINISHED", (string)both["result"]["game"]["state"]);
            Assert.Equal("PUSH", (string)Hand(both)["overState"]);
            Assert.Equal(10, (int)Hand(both)["tokensWon"]);
            Assert.Equal(1000, table.Account.Tokens);

            JObject player = table.Start("2,0", "HA", "S10", "HK", "SQ");
            Assert.Equal("BLACKJACK", (string)Hand(player)["state"]);
            Assert.Equal("WIN", (string)Hand(player)["overState"]);
            Assert.Equal(50, (int)Hand(player)["tokensWon"]);
            Assert.Equal(4, (int)Hand(player)["rewardPointsWon"]);
            Assert.Equal(1030, table.Account.Tokens);

            JObject dealer = table.Start("0,1", "H10", "SA", "HK", "SQ");
            Assert.Equal("LOSE", (string)Hand(dealer)["overState"]);
            Assert.Equal(1020, (int)dealer["client"]["tokens"]);
            Assert.Equal(4, (int)dealer["clientGame"]["jackpotProgress"]);
            Assert.Equal(3, (int)dealer["clientGame"]["interstitialsProgress"]);
        }
    }

    [Fact]
    public void ABustLosesAndTheDealerDrawsNoCardForBustHandsOnly()
    {
        using (var table = new Table())
        {
            table.Start("1,0", "H10", "S10", "H6", "S5");
            JObject answer = table.Act("HIT", 0, 0, "DK");
            Assert.Equal("BUST", (string)Hand(answer)["state"]);
            Assert.Equal("LOSE", (string)Hand(answer)["overState"]);
            Assert.Equal(2, DealerCards(answer).Count);
            Assert.Equal(990, table.Account.Tokens);
        }
    }

    [Fact]
    public void DoubleAndSplitTakeTheirStakeAndEachHandIsPaidOnItsBet()
    {
        using (var table = new Table())
        {
            table.Start("1,0", "H5", "S10", "H6", "S7");
            JToken doubled = Hand(table.Act("DOUBLE_DOWN", 0, 0, "D10"));
            Assert.Equal(2, (int)doubled["bet"]);
            Assert.Equal(3, ((JArray)doubled["cards"]).Count);
            Assert.Equal(40, (int)doubled["tokensWon"]);
            Assert.Equal(1020, table.Account.Tokens);

            table.Start("1,0", "H10", "S10", "H2", "S7");
            table.Act("HIT", 0, 0, "C2");
            Assert.Equal("This hand can't be doubled.", (string)table.Act("DOUBLE_DOWN")["error"]["message"]);
            table.Act("STAND");
            Assert.Equal(1010, table.Account.Tokens);

            table.Start("1,0", "H8", "S10", "D8", "S7");
            JObject split = table.Act("SPLIT", 0, 0, "C8", "DK");
            Assert.Equal(990, (int)split["client"]["tokens"]);
            Assert.Equal(new[] { 1, 1 }, new[] { (int)Hand(split, 0, 0)["bet"], (int)Hand(split, 0, 1)["bet"] });
            Assert.Equal("This hand can't be split.", (string)table.Act("SPLIT")["error"]["message"]);
            table.Act("STAND");
            JObject end = table.Act("STAND", 0, 1);
            Assert.Equal("LOSE", (string)Hand(end, 0, 0)["overState"]);
            Assert.Equal("WIN", (string)Hand(end, 0, 1)["overState"]);
            Assert.Equal(1010, table.Account.Tokens);

            table.Start("1,0", "HA", "S10", "DA", "S7");
            JObject aces = table.Act("SPLIT", 0, 0, "CK", "D5");
            Assert.Equal("FINISHED", (string)aces["result"]["game"]["state"]);
            Assert.Equal("TWENTY_ONE", (string)Hand(aces, 0, 0)["state"]);
            Assert.Equal(20, (int)Hand(aces, 0, 0)["tokensWon"]);
            Assert.Equal("LOSE", (string)Hand(aces, 0, 1)["overState"]);
            Assert.Equal(1010, table.Account.Tokens);
        }
    }

    [Fact]
    public void BetsTheAccountCantCoverAndActionsOutOfTurnAreRefused()
    {
        using (var table = new Table())
        {
            table.Account.Tokens = 150;
            Assert.Equal("Not enough tokens.", (string)table.Start("10,10")["error"]["message"]);
            Assert.Equal("Invalid bets.", (string)table.Start("3,0")["error"]["message"]);
            Assert.Null(table.Account.Round);
            Assert.Equal(150, table.Account.Tokens);

            table.Start("1,1", "H10", "C10", "S10", "H8", "C8", "S7");
            Assert.Equal("It is not this hand's turn.", (string)table.Act("STAND", 1)["error"]["message"]);
            table.Act("STAND");
            table.Act("STAND", 1);
            Assert.Equal("This round is over.", (string)table.Act("HIT", 1)["error"]["message"]);
        }
    }
}
