using SyreRia;
using Xunit;

public class EmailValidationTests
{
    [Theory]
    [InlineData("player@example.com", true)]
    [InlineData("first.last+games@mail.example.co.uk", true)]
    [InlineData("", false)]
    [InlineData("player", false)]
    [InlineData("player@", false)]
    [InlineData("@example.com", false)]
    [InlineData("player@example", false)]
    [InlineData("pla yer@example.com", false)]
    [InlineData("player@@example.com", false)]
    public void PopupsAcceptOnlyAddresses(string text, bool isEmail)
    {
        Assert.Equal(isEmail, ValidationHelper.IsEmail(text));
    }
}
