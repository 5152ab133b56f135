using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using StandIn;
using SyreRia;
using UnityEngine;
using Xunit;

public class AccountTests
{
    const long Day = 24L * 60 * 60 * 1000;

    static void PlayAsGuest(Client client)
    {
        client.WaitFor("WelcomePopup(Clone)");
        client.Do("toggle AgreeToggle on");
        client.Do("call WelcomePopup.OnPlayButtonClicked");
        client.WaitFor("tokensLabel \"1,000\"");
    }

    /// <summary>A call to the server as another device would make it.</summary>
    static JObject Post(Client client, string path, string query)
    {
        using (var http = new HttpClient())
            return JObject.Parse(http.PostAsync(client.Server.Url + path + "?" + query, null).Result.Content.ReadAsStringAsync().Result);
    }

    /// <summary>A member registered elsewhere: its access token.</summary>
    static string SignUp(Client client, string email, string password)
    {
        return (string)Post(client, "/client/auth/register", "email=" + email + "&password=" + MD5.Hash(password))["accessToken"];
    }

    static Account Member(Client client, string email) { return client.Server.Accounts.Single(a => a.Email == email); }

    /// <summary>Logs in from the welcome popup; a member whose daily bonus is not due gets the claimed popup.</summary>
    static void LogIn(Client client, string email, string password)
    {
        client.WaitFor("WelcomePopup(Clone)");
        client.Do("call WelcomePopup.OnLoginButtonClicked");
        client.WaitFor("LoginPopup(Clone)");
        client.Do("type EmailInput " + email);
        client.Do("type PasswordInput " + password);
        client.Do("call LogInPopup.OnLogInButtonClicked");
    }

    static void OpenProfile(Client client)
    {
        client.Do("click profileButton");
        client.WaitFor("AccountPopup(Clone)");
    }

    [Fact]
    public void ARestartFindsTheCachedGuestSessionAndItsBalance()
    {
        using (var client = new Client())
        {
            client.Server.StackShoe("H5", "CK", "D6", "S7");
            PlayAsGuest(client);
            client.WaitFor("UserBetView(Clone)");
            client.Do("click upBetButton");
            client.Do("click dealButton");
            client.WaitFor("tokensLabel \"990\"");
            long id = client.Server.Accounts.Single().Id;

            client.Restart();
            string shown = client.WaitFor("UserBetView(Clone)");
            Assert.Contains("tokensLabel \"990\"", shown);
            Assert.DoesNotContain("WelcomePopup", shown);
            Assert.Equal(id, client.Server.Accounts.Single().Id);
        }
    }

    [Fact]
    public void SessionRestore_TheHostAppsTokenOpensItsMembersSessionAndAnUnknownTokenEndsAtTheWelcomePopup()
    {
        using (var client = new Client())
        {
            string token = SignUp(client, "host@example.com", "secret");
            client.WaitFor("WelcomePopup(Clone)");
            client.Do("call PlatformService.HandlePlatformOpenUrl {\"accessToken\":\"" + token + "\"}");
            Assert.Contains("tokensLabel \"1,500\"", client.WaitFor("tokensLabel \"1,500\""));
            OpenProfile(client);
            Assert.Contains("Logged in as: host@example.com", client.Show());

            client.Do("call AccountPopup.OnLogOutButtonClick");
            client.WaitFor("WelcomePopup(Clone)");
            client.Do("call PlatformService.HandlePlatformOpenUrl {\"accessToken\":\"unknown\"}");
            Assert.Contains("ErrorText \"Not authorized\"", client.WaitFor("ErrorPopup(Clone)"));
            client.Do("call ErrorPopup.OnOKButtonClicked");
            Assert.Contains("WelcomePopup(Clone)", client.WaitFor("WelcomePopup(Clone)"));
        }
    }

    [Fact]
    public void LogInChecksTheFieldsShowsTheServersErrorThenTheDailyBonus()
    {
        using (var client = new Client())
        {
            SignUp(client, "ann@example.com", "secret");
            Member(client, "ann@example.com").DailyBonusAwardedAt -= Day;
            LogIn(client, "ann@example", "secret");
            Assert.Contains("EmailError \"Please enter a valid email address.\"", client.Show());
            LogIn(client, "ann@example.com", "se");
            Assert.Contains("PasswordError \"The password must be at least 3 characters long.\"", client.Show());

            LogIn(client, "ann@example.com", "wrong");
            Assert.Contains("ErrorText \"Wrong email or password.\"", client.WaitFor("ErrorPopup(Clone)"));
            client.Do("call ErrorPopup.OnOKButtonClicked");
            Assert.Contains("EmailInput [input \"ann@example.com\"]", client.WaitFor("LoginPopup(Clone)"));

            client.Do("type PasswordInput secret");
            client.Do("call LogInPopup.OnLogInButtonClicked");
            Assert.Contains("DailyBonusText \"250 Daily Bonus\"", client.WaitFor("DailyBonusPopup(Clone)"));
        }
    }

    [Fact]
    public void CreatingAnAccountChecksThePopupAndKeepsTheGuestsBalance()
    {
        using (var client = new Client())
        {
            PlayAsGuest(client);
            client.Do("click profileButton");
            client.WaitFor("LoginPopup(Clone)");
            client.Do("call LogInPopup.OnCreateAccountButtonClicked");
            client.WaitFor("CreateAccountPopup(Clone)");
            client.Do("type EmailInput bob@example.com");
            client.Do("type PasswordInput secret");
            client.Do("type ConfirmPasswordInput secrte");
            client.Do("call CreateAccountStorePopup.OnCreateAccountButtonClicked");
            Assert.Contains("PasswordMatchError \"The passwords do not match.\"", client.Show());
            client.Do("type ConfirmPasswordInput secret");
            client.Do("call CreateAccountStorePopup.OnCreateAccountButtonClicked");
            Assert.Contains("ToggleError \"Please agree to the Terms & Conditions.\"", client.Show());

            client.Do("toggle TermsAgreeToggle on");
            client.Do("call CreateAccountStorePopup.OnCreateAccountButtonClicked");
            client.WaitFor("CreateAccountCompletePopup(Clone)");
            client.Do("call CreateAccountCompleteStorePopup.OnPlayButtonClicked");
            Assert.Contains("tokensLabel \"1,500\"", client.WaitFor("tokensLabel \"1,500\""));
            Account account = client.Server.Accounts.Single();
            Assert.False(account.Guest);
            Assert.Equal("bob@example.com", account.Email);
        }
    }

    [Fact]
    public void TheAirportCompletePopupOffersTheAppStorePanel()
    {
        using (var client = new Client(Mode.Airport))
        {
            PlayAsGuest(client);
            client.Do("click profileButton");
            client.WaitFor("LoginPopup(Clone)");
            client.Do("call LogInPopup.OnCreateAccountButtonClicked");
            client.WaitFor("CreateAccountPopup(Clone)");
            client.Do("type EmailInput cy@example.com");
            client.Do("type PasswordInput secret");
            client.Do("type ConfirmPasswordInput secret");
            client.Do("call CreateAccountAirportPopup.OnCreateAccountButtonClicked");
            string shown = client.WaitFor("CreateAccountCompletePopup(Clone)");
            Assert.Contains("AppStorePanel(Clone)", shown);
            Assert.Contains("tokensText \"500\"", shown);
        }
    }

    [Fact]
    public void ForgotPasswordRefusesAnUnknownEmailThenSendsTheMailAndReturnsToTheWelcomePopup()
    {
        using (var client = new Client())
        {
            SignUp(client, "dee@example.com", "secret");
            LogIn(client, "", "");
            client.Do("call LogInPopup.OnForgotPasswordButtonClicked");
            client.WaitFor("ForgotPasswordPopup(Clone)");
            client.Do("type EmailInput nobody@example.com");
            client.Do("call ForgotPasswordPopup.OnUpdateButtonClicked");
            Assert.Contains("There is no account with this email.", client.WaitFor("ErrorPopup(Clone)"));
            client.Do("call ErrorPopup.OnOKButtonClicked");

            client.WaitFor("ForgotPasswordPopup(Clone)");
            client.Do("type EmailInput dee@example.com");
            client.Do("call ForgotPasswordPopup.OnUpdateButtonClicked");
            Assert.Contains("Please check your email", client.WaitFor("AlertPopup(Clone)"));
            client.Do("call AlertPopup.OnOKButtonClicked");
            Assert.Contains("WelcomePopup(Clone)", client.WaitFor("WelcomePopup(Clone)"));
        }
    }

    [Fact]
    public void TheProfileShowsTheMemberAndLogOutReturnsToTheWelcomePopupAfterARestartToo()
    {
        using (var client = new Client())
        {
            SignUp(client, "eve.long.address@example.com", "secret");
            LogIn(client, "eve.long.address@example.com", "secret");
            client.WaitFor("DailyBonusClaimedPopup(Clone)");
            client.Do("call DailyBonusClaimedStorePopup.OnPlayButtonClicked");
            client.WaitFor("tokensLabel \"1,500\"");
            OpenProfile(client);
            Assert.Contains("LoggedInAsText \"Logged in as: eve.long.ad...@example.com\"", client.Show());

            client.Do("call AccountPopup.OnLogOutButtonClick");
            client.WaitFor("WelcomePopup(Clone)");
            client.Restart();
            Assert.Contains("WelcomePopup(Clone)", client.WaitFor("WelcomePopup(Clone)"));
        }
    }

    [Fact]
    public void ChangeEmailWantsThePasswordAndAFreeEmail()
    {
        using (var client = new Client())
        {
            SignUp(client, "taken@example.com", "secret");
            client.WaitFor("WelcomePopup(Clone)");
            client.Do("call PlatformService.HandlePlatformOpenUrl {\"accessToken\":\"" + SignUp(client, "fay@example.com", "secret") + "\"}");
            client.WaitFor("tokensLabel \"1,500\"");
            foreach (string[] change in new[] { new[] { "fay2@example.com", "wrong", "Wrong password." }, new[] { "taken@example.com", "secret", "An account with this email already exists." } })
            {
                OpenProfile(client);
                client.Do("call AccountPopup.OnChangeEmailButtonClick");
                client.WaitFor("ChangeEmailPopup(Clone)");
                client.Do("type EmailInput " + change[0]);
                client.Do("type PasswordInput " + change[1]);
                client.Do("call ChangeEmailPopup.OnUpdateButtonClicked");
                Assert.Contains("ErrorText \"" + change[2] + "\"", client.WaitFor("ErrorPopup(Clone)"));
                client.Do("call ErrorPopup.OnOKButtonClicked");
                client.WaitFor("ChangeEmailPopup(Clone)");
                client.Do("call ChangeEmailPopup.OnCloseButtonClicked");
                client.WaitFor("AccountPopup(Clone)");
                client.Do("call AccountPopup.OnCloseButtonClick");
                Player.RunFor(1f);
            }

            OpenProfile(client);
            client.Do("call AccountPopup.OnChangeEmailButtonClick");
            client.WaitFor("ChangeEmailPopup(Clone)");
            client.Do("type EmailInput fay2@example.com");
            client.Do("type PasswordInput secret");
            client.Do("call ChangeEmailPopup.OnUpdateButtonClicked");
            Assert.Contains("Okay! Your email has been changed.", client.WaitFor("AlertPopup(Clone)"));
            Assert.NotNull(Member(client, "fay2@example.com"));
        }
    }

    [Fact]
    public void ChangePasswordWantsTheOldOneThenTheNewOneLogsIn()
    {
        using (var client = new Client())
        {
            client.WaitFor("WelcomePopup(Clone)");
            client.Do("call PlatformService.HandlePlatformOpenUrl {\"accessToken\":\"" + SignUp(client, "gus@example.com", "secret") + "\"}");
            client.WaitFor("tokensLabel \"1,500\"");
            foreach (string old in new[] { "wrong", "secret" })
            {
                OpenProfile(client);
                client.Do("call AccountPopup.OnChangePasswordButtonClick");
                client.WaitFor("ChangePasswordPopup(Clone)");
                client.Do("type CurrentPasswordInput " + old);
                client.Do("type NewPasswordInput newpass");
                client.Do("type ConfirmNewPasswordInput newpass");
                client.Do("call ChangePasswordPopup.OnUpdateButtonClicked");
                if (old == "secret") break;
                Assert.Contains("ErrorText \"Wrong password.\"", client.WaitFor("ErrorPopup(Clone)"));
                client.Do("call ErrorPopup.OnOKButtonClicked");
                client.WaitFor("ChangePasswordPopup(Clone)");
                client.Do("call ChangePasswordPopup.OnCloseButtonClicked");
                client.WaitFor("AccountPopup(Clone)");
                client.Do("call AccountPopup.OnCloseButtonClick");
                Player.RunFor(1f);
            }
            Assert.Contains("Okay! Your password has been changed.", client.WaitFor("AlertPopup(Clone)"));
            client.Do("call AlertPopup.OnOKButtonClicked");
            OpenProfile(client);
            client.Do("call AccountPopup.OnLogOutButtonClick");

            LogIn(client, "gus@example.com", "newpass");
            Assert.Contains("DailyBonusClaimedPopup(Clone)", client.WaitFor("DailyBonusClaimedPopup(Clone)"));
        }
    }

    [Fact]
    public void TheDailyBonusIsClaimedByClaimAndOnAnotherDayByClose()
    {
        using (var client = new Client())
        {
            string token = SignUp(client, "hal@example.com", "secret");
            Account account = Member(client, "hal@example.com");
            client.WaitFor("WelcomePopup(Clone)");
            foreach (string button in new[] { "Claim", "Close" })
            {
                account.DailyBonusAwardedAt -= Day;
                client.Do("call PlatformService.HandlePlatformOpenUrl {\"accessToken\":\"" + token + "\"}");
                client.WaitFor("DailyBonusPopup(Clone)");
                client.Do("call DailyBonusPopup.On" + button + "ButtonClicked");
                Player.RunFor(3f);
            }
            string shown = client.Show("TopToolBar");
            Assert.Contains("tokensLabel \"2,000\"", shown);
            Assert.Contains("rewardPointsLabel \"10\"", shown);
        }
    }

    [Fact]
    public void ContactUsOffersFiveSubjectsChecksTheFieldsAndTheServerKeepsTheMessage()
    {
        using (var client = new Client(Mode.Airport))
        {
            PlayAsGuest(client);
            string[] subjects = { "General Questions or Comments", "Lost Tokens or Reward Points", "Prize Not Delivered", "Game Crash or Error", "Other" };
            string[] buttons = { "generalButton", "lostButton", "prizeNotDeliveredButton", "gameCrashButton", "otherButton" };
            client.Do("call BottomMenu.onGiveFeedbackButtonClicked");
            for (int i = 0; i < 5; i++)
            {
                client.WaitFor("ContactUsPopup(Clone)");
                client.Do("click " + buttons[i]);
                string shown = client.WaitFor("ContactUsSendPopup(Clone)");
                Assert.Contains("subjectText \"" + subjects[i] + "\"", shown);
                Assert.Equal(i == 2, shown.Contains("prizeDeliveryInfoText"));
                if (i < 4) client.Do("click ContactUsSendPopup(Clone)/closeButton");
            }

            client.Do("click sendButton");
            Assert.Contains("emailError", client.Show("ContactUsSendPopup(Clone)"));
            client.Do("type emailInputField jo@example.com");
            client.Do("type detailInputField short");
            client.Do("click sendButton");
            Assert.Contains("detailError", client.Show("ContactUsSendPopup(Clone)"));
            client.Do("type detailInputField The game froze after a deal.");
            client.Do("click sendButton");
            Player.RunFor(2f);
            SupportMessage message = client.Server.Messages.Single();
            Assert.Equal("OTHER", message.Subject);
            Assert.Equal("jo@example.com", message.Email);
            Assert.Equal(client.Server.Accounts.Single().Id, message.Account);
        }
    }

    [Fact]
    public void TheMaintenanceScreenWaitsForTheServerThenTheGameComesBack()
    {
        using (var client = new Client())
        {
            client.WaitFor("WelcomePopup(Clone)");
            string url = client.Server.Url;
            client.Server.Dispose();
            client.Do("toggle AgreeToggle on");
            client.Do("call WelcomePopup.OnPlayButtonClicked");
            Assert.Contains("The game is down for maintenance.", client.WaitFor("messageText"));

            Player.RunFor(2f);
            client.Server = StandInServer.Start(url, client.Data);
            Assert.Contains("WelcomePopup(Clone)", client.WaitFor("WelcomePopup(Clone)"));
        }
    }

    [Fact]
    public void TenTapsAndThePasswordChangeTheTerminalAndTheGameReloads()
    {
        using (var client = new Client())
        {
            PlayAsGuest(client);
            for (int i = 0; i < 10; i++)
            {
                client.Do("click profileButton");
                Player.RunFor(0.2f);
            }
            client.WaitFor("ConfigChangePopup(Clone)");
            client.Do("select configDropDown 3");
            client.Do("select terminalDropDown " + (FloService.Terminals.Count - 1));
            client.Do("type passwordInputField galrorl");
            client.Do("click submitButton");
            Player.RunFor(1f);
            Assert.Contains("ConfigChangePopup(Clone)", client.Show());

            client.Do("type passwordInputField galrorel");
            client.Do("click submitButton");
            PlayAsGuest(client);
            string shown = client.WaitFor("UserBetView(Clone)");
            Assert.Contains("upBetButton [button]", shown);
            Assert.Contains("environmentText \"Env: Local, Terminal: StandIn B\"", shown);
        }
    }
}
