using SyreRia;
using Xunit;

public class EmailValidationTests
{
    [Theory]
    [InlineData("player@example.com", true)]
    [InlineData("player@example", false)]
    public void PopupsAcceptOnlyAddresses(string text, bool isEmail)
    {
        Assert.Equal(isEmail, ValidationHelper.IsEmail(text));
    }
}
