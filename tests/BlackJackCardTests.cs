using Xunit;

public class BlackJackCardTests
{
    [Theory]
    [InlineData("H2", 2, "H", false)]
    [InlineData("DK", 10, "D", false)]
    [InlineData("CA", 11, "C", true)]
    public void CodeGivesSuitValueAndAce(string code, int value, string kind, bool ace)
    {
        var card = new BlackJackCard(code);
        Assert.Equal(value, card.Value);
        Assert.Equal(kind, card.Kind);
        Assert.Equal(ace, card.IsAce);
    }
}
