using Newtonsoft.Json;
using SyreRia;
using Xunit;

public class BlackJackResponseJsonTests
{
    // The server's JSON keys are the DTOs' camelCase field names; the fields are private, or protected in a base class.
    const string Json = @"{""clientAction"":{""type"":""HIT"",""seatIndex"":1,""handIndex"":0},
        ""game"":{""state"":""FINISHED"",
            ""dealerHand"":{""cards"":[""SK"",""H7""],""value"":17,""state"":""ACTIVE""},
            ""seats"":[{},{""hands"":[{""cards"":[""D9"",""C2"",""HK""],""value"":21,""state"":""TWENTY_ONE"",""bet"":2,
                ""splitCounter"":0,""maxSplitCount"":1,""doubledDown"":false,""overState"":""WIN"",""tokensWon"":40,""rewardPointsWon"":3}]}]}}";

    [Fact]
    public void ActionResultFillsPrivateAndInheritedFields()
    {
        JsonSerializerSettings settings = new JsonSerializerSettings();
        settings.ContractResolver = new IncludePrivateStateContractResolver();
        settings.NullValueHandling = NullValueHandling.Ignore;

        BJActionResult result = JsonConvert.DeserializeObject<BJActionResult>(Json, settings);

        Assert.Equal(BJClientActionType.HIT, result.ClientAction.Type);
        Assert.Equal(1, result.ClientAction.SeatIndex);
        Assert.Equal(BJGameState.FINISHED, result.Game.State);
        Assert.Equal(new[] { "SK", "H7" }, result.Game.DealerHand.Cards);
        BJUserHand hand = result.Game.Seats[1].Hands[0];
        Assert.Equal(BJHandState.TWENTY_ONE, hand.State);
        Assert.Equal(21, hand.Value);
        Assert.Equal(BJHandOverState.WIN, hand.OverState);
        Assert.Equal(2, hand.Bet);
        Assert.Equal(1, hand.MaxSplitCount);
        Assert.Equal(40, hand.TokensWon);
        Assert.Equal(3, hand.RewardPointsWon);
    }
}
