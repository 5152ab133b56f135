using System;
using Xunit;

public class BlackJackHandValueTests
{
    // CardHand shows the high value while it is 21 or less, else the low one.
    [Theory]
    [InlineData(new[] { "SA", "H6" }, 7, 17)]
    [InlineData(new[] { "SA", "DA", "C9" }, 11, 21)]
    [InlineData(new[] { "HA", "SK", "D5" }, 16, 26)]
    [InlineData(new[] { "H10", "SQ" }, 20, 20)]
    public void AcesCountOneOrOneOfThemEleven(string[] codes, int low, int high)
    {
        BlackJackHand hand = new BlackJackHand();
        hand.Cards = Array.ConvertAll(codes, code => new BlackJackCard(code));

        Assert.Equal(low, hand.LowValue);
        Assert.Equal(high, hand.HighValue);
    }
}
