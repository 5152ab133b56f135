using System.Linq;
using Newtonsoft.Json;
using SyreRia;
using Xunit;

// The steps the table plays are made from the server's whole game state and the action it answers.
public class BJActionBuilderTests
{
    static readonly GameConfig Config = new GameConfig { BaseBet = 10, BetAmounts = new[] { 0, 1, 2, 5 }, DoubleAfterSplit = true };

    static T Parse<T>(string json)
    {
        JsonSerializerSettings settings = new JsonSerializerSettings();
        settings.ContractResolver = new IncludePrivateStateContractResolver();
        settings.NullValueHandling = NullValueHandling.Ignore;
        return JsonConvert.DeserializeObject<T>(json.Replace('\'', '"'), settings);
    }

    static string Hand(string cards, string state = "ACTIVE", int bet = 1, int split = 0, string over = null, int tokens = 0)
    {
        return "{'cards':[" + string.Join(",", cards.Split(' ').Select(c => "'" + c + "'")) + "],'state':'" + state + "','bet':" + bet
            + ",'splitCounter':" + split + ",'maxSplitCount':1" + (over != null ? ",'overState':'" + over + "','tokensWon':" + tokens : "") + "}";
    }

    static string Game(string state, string dealer, params string[] seats)
    {
        return "{'state':'" + state + "','dealerHand':{'cards':[" + string.Join(",", dealer.Split(' ').Select(c => "'" + c + "'"))
            + "]},'seats':[" + string.Join(",", seats.Select(s => "{'hands':[" + s + "]}")) + "]}";
    }

    static GameResult Start(string game)
    {
        return BJActionBuilder.ParseGameStartResponse(Parse<BlackJackGameResponse>("{'result':{'game':" + game + "}}"), Config);
    }

    static GameResult Act(string type, int seat, int hand, string game, GameConfig config = null)
    {
        string json = "{'result':{'clientAction':{'type':'" + type + "','seatIndex':" + seat + ",'handIndex':" + hand + "},'game':" + game + "}}";
        return BJActionBuilder.ParseGameActionResponse(Parse<BlackJackActionResponse>(json), config ?? Config);
    }

    static string Steps(GameResult result)
    {
        return string.Join(" ", result.HandActions.Select(a => a.Action + ":" + a.SeatIndex + "/" + a.HandIndex + "=" + string.Join(",", a.Cards.Select(c => c.Code))));
    }

    [Fact]
    public void StartDealsCardByCardAndGivesTheTurnToTheFirstHandStillInPlay()
    {
        GameResult result = Start(Game("PLAYER_TURN", "SK H7", Hand("HA SK", "BLACKJACK"), Hand("D9 C5")));

        Assert.Equal("DEAL:0/0=HA DEAL:1/0=D9 DEALER_DEAL:-1/0=SK DEAL:0/0=SK DEAL:1/0=C5 DEALER_DEAL:-1/0=H7", Steps(result));
        Assert.Equal(ResultAction.NEXT_HAND, result.ResultAction);
        Assert.Equal(1, result.SeatIndex);
        Assert.Equal(0, result.HandIndex);
        Assert.Null(result.ClientAction);
    }

    [Fact]
    public void DoubleDownTakesOneCardAndEndsTheHand()
    {
        GameResult result = Act("DOUBLE_DOWN", 0, 0, Game("PLAYER_TURN", "SK H7", Hand("D5 C4 S3", bet: 2), Hand("H10 D8")));

        Assert.Equal("DOUBLE_DOWN:0/0=S3", Steps(result));
        Assert.Equal(2, result.HandActions[0].Hands[0].Bet);
        Assert.Equal(1, result.SeatIndex);
        Assert.Equal(0, result.HandIndex);
    }

    [Fact]
    public void HitThatStaysInPlayKeepsTheTurn()
    {
        GameResult result = Act("HIT", 1, 0, Game("PLAYER_TURN", "SK H7", Hand("D9 C5 SQ", "BUST"), Hand("H2 D3 C4")));

        Assert.Equal("HIT:1/0=C4", Steps(result));
        Assert.Equal(1, result.SeatIndex);
        Assert.Equal(0, result.HandIndex);
    }

    [Fact]
    public void SplitDealsToBothHandsAndPlaysTheFirstOne()
    {
        GameResult result = Act("SPLIT", 0, 0, Game("PLAYER_TURN", "SK H7", Hand("D8 C3", split: 1) + "," + Hand("H8 SJ", split: 1)));

        Assert.Equal("SPLIT:0/0=C3,SJ", Steps(result));
        Assert.Equal(new[] { 1, 1 }, result.HandActions[0].Hands.Select(h => h.Bet));
        Assert.Equal(0, result.SeatIndex);
        Assert.Equal(0, result.HandIndex);
    }

    [Fact]
    public void SplitAcesThatMayNotBeHitLeaveBothHands()
    {
        GameConfig config = new GameConfig { HitSplitAces = false };
        GameResult result = Act("SPLIT", 0, 0, Game("PLAYER_TURN", "SK H7", Hand("DA C3", split: 1) + "," + Hand("HA S5", split: 1), Hand("C9 C8")), config);

        Assert.Equal(1, result.SeatIndex);
        Assert.Equal(0, result.HandIndex);
    }

    [Fact]
    public void FinishedRoundTurnsTheHoleCardDrawsAndSettlesEveryHand()
    {
        GameResult result = Act("STAND", 1, 0, Game("FINISHED", "SK H4 C3 D2",
            Hand("D9 C5 SQ", "BUST", over: "LOSE"), Hand("H10 D8", bet: 2, over: "WIN", tokens: 4) + "," + Hand("C10 S9", over: "PUSH", tokens: 1)));

        Assert.Equal("STAND:1/0= HOLE_CARD:-1/0=SK DEALER_HIT:-1/0=C3,D2 LOSE:0/0= WIN:1/0= PUSH:1/1=", Steps(result));
        Assert.Equal(4, result.HandActions[4].Hands[0].TokensWon);
        Assert.Equal(ResultAction.END_GAME, result.ResultAction);
        Assert.Equal(BJClientActionType.STAND, result.ClientAction);
    }

    [Fact]
    public void TwoCardsOfOneValueOfferSplitAndDouble()
    {
        BlackJackHand hand = Start(Game("PLAYER_TURN", "SK H7", Hand("DK CQ"))).HandActions[0].Hands[0];

        Assert.True(hand.AllowSplit);
        Assert.True(hand.AllowDoubleDown);
    }

    [Fact]
    public void ThirdCardTakesDoubleAndSplitAway()
    {
        BlackJackHand hand = Act("HIT", 0, 0, Game("PLAYER_TURN", "SK H7", Hand("D2 C2 H3"))).HandActions[0].Hands[0];

        Assert.False(hand.AllowSplit);
        Assert.False(hand.AllowDoubleDown);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SplitHandsOfferDoubleOnlyWhenTheRulesAllowDoubleAfterSplit(bool doubleAfterSplit)
    {
        GameConfig config = new GameConfig { DoubleAfterSplit = doubleAfterSplit };
        GameResult result = Act("SPLIT", 0, 0, Game("PLAYER_TURN", "SK H7", Hand("D8 C8", split: 1) + "," + Hand("H8 S2", split: 1)), config);

        Assert.All(result.HandActions[0].Hands, h => Assert.Equal(doubleAfterSplit, h.AllowDoubleDown));
        Assert.False(result.HandActions[0].Hands[0].AllowSplit);
    }
}
