using Newtonsoft.Json;
using SyreRia;
using Xunit;

public class BlackJackResponseJsonTests
{
    // The server's JSON keys are the camelCase field names; the BJ* fields are private, or protected in a base class.
    const string Json = @"{""resultId"":7,""client"":{""tokens"":990},""clientGame"":{""jackpotProgress"":12},
        ""result"":{""clientAction"":{""type"":""HIT"",""seatIndex"":1,""handIndex"":0},
        ""game"":{""state"":""FINISHED"",
            ""dealerHand"":{""cards"":[""SK"",""H7""],""value"":17,""state"":""ACTIVE""},
            ""seats"":[{},{""hands"":[{""cards"":[""D9"",""C2"",""HK""],""value"":21,""state"":""TWENTY_ONE"",""bet"":2,
                ""splitCounter"":0,""maxSplitCount"":1,""doubledDown"":false,""overState"":""WIN"",""tokensWon"":40,""rewardPointsWon"":3}]}]}}}";

    static JsonSerializerSettings settings()
    {
        JsonSerializerSettings settings = new JsonSerializerSettings();
        settings.ContractResolver = new IncludePrivateStateContractResolver();
        settings.NullValueHandling = NullValueHandling.Ignore;
        return settings;
    }

    [Fact]
    public void ActionResponseFillsPrivateAndInheritedFields()
    {
        BlackJackActionResponse response = JsonConvert.DeserializeObject<BlackJackActionResponse>(Json, settings());

        Assert.True(response.IsSuccess);
        Assert.Equal(7, response.ResultId);
        Assert.Equal(990, response.Client.Tokens);
        Assert.Equal(12, response.ClientGame.JackpotProgress);
        Assert.Equal(BJClientActionType.HIT, response.Result.ClientAction.Type);
        Assert.Equal(1, response.Result.ClientAction.SeatIndex);
        Assert.Equal(BJGameState.FINISHED, response.Result.Game.State);
        Assert.Equal(new[] { "SK", "H7" }, response.Result.Game.DealerHand.Cards);
        BJUserHand hand = response.Result.Game.Seats[1].Hands[0];
        Assert.Equal(BJHandState.TWENTY_ONE, hand.State);
        Assert.Equal(21, hand.Value);
        Assert.Equal(BJHandOverState.WIN, hand.OverState);
        Assert.Equal(2, hand.Bet);
        Assert.Equal(1, hand.MaxSplitCount);
        Assert.Equal(40, hand.TokensWon);
        Assert.Equal(3, hand.RewardPointsWon);
    }

    [Fact]
    public void ErrorMakesTheResponseFail()
    {
        BlackJackGameResponse response = JsonConvert.DeserializeObject<BlackJackGameResponse>(@"{""error"":{""message"":""Not enough tokens""}}", settings());

        Assert.False(response.IsSuccess);
        Assert.Equal("Not enough tokens", response.Error.Message);
    }
}
