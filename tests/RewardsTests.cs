using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using StandIn;
using SyreRia;
using UnityEngine;
using Xunit;

/// <summary>The rewards center as the start builds it, the stand-in server in-process.</summary>
public class RewardsTests
{
    /// <summary>A guest at the table who holds <paramref name="points"/> reward points: the server's account is given
    /// them less a blackjack win's 2, and a won round (stacked) brings them to the client with its answer.</summary>
    static Client Guest(float points, Mode mode = Mode.Store, bool landscape = false)
    {
        var client = new Client(mode, landscape);
        client.WaitFor("WelcomePopup(Clone)");
        client.Do("toggle AgreeToggle on");
        client.Do("call WelcomePopup.OnPlayButtonClicked");
        client.WaitFor("UserBetView(Clone)");
        if (points > 0)
        {
            Account(client).RewardPoints = points - 2;
            Win(client);
        }
        return client;
    }

    /// <summary>Bets one unit on the first seat and deals a natural against the dealer's 16 and a bust: 2 points.</summary>
    static void Win(Client client)
    {
        client.Server.StackShoe("SA", "H10", "SK", "H6", "C10");
        client.Do("click upBetButton");
        client.Do("click dealButton");
        client.WaitFor("dealButton [button]");
    }

    static Account Account(Client client) { return client.Server.Accounts.Single(); }

    /// <summary>Opens the rewards center on a reward, as a notification or the rules' return does.</summary>
    static string Open(Client client, int reward, string popup)
    {
        client.Do("call GameController.ShowRewardsCenterDialog " + reward);
        return client.WaitFor(popup);
    }

    /// <summary>Fills the rewards center's create-account popup.</summary>
    static void SignUp(Client client, string email)
    {
        client.WaitFor("RCCreateAccountPopup(Clone)");
        client.Do("type emailInputField " + email);
        client.Do("type passwordInputField secret");
        client.Do("type passwordConfirmInputField secret");
        client.Do("click createAccountButton");
    }

    /// <summary>A guest claims <paramref name="reward"/>, signs up for it, and closes the rewards center once it is claimed.</summary>
    static void ClaimAsNewMember(Client client, int reward, string email)
    {
        Open(client, reward, "RCRewardClaimPopup(Clone)");
        client.Do("click claimButton");
        SignUp(client, email);
        client.WaitFor("RCClaimCompletePopup(Clone)");
        client.Do("click RCClaimCompletePopup(Clone)/continueButton");
        client.Do("click RewardCenterPopup(Clone)/closeButton");
    }

    [Fact]
    public void TheTopBarOpensAndClosesTheRewardsCenterAndARewardIdOpensItsClaimPopup()
    {
        using (var client = Guest(0))
        {
            client.Do("click getRewardsButton");
            string shown = client.WaitFor("nameText \"Weekend Getaway Drawing\"");
            Assert.Contains("RCCategoryItem(Clone)", shown);
            Assert.DoesNotContain("Food & Beverage", shown);
            client.Do("click getRewardsButton");
            client.WaitFor("getMoreButton");
            Player.RunFor(1f);
            Assert.DoesNotContain("RewardCenterPopup", client.Show());

            shown = Open(client, 104, "RCPrizeDrawingRewardClaimPopup(Clone)");
            Assert.Contains("priceType \"Reward Points Per Entry\"", shown);
        }
    }

    [Fact]
    public void ClosingTheRewardsCenterEndsItsFlowOnce()
    {
        using (var client = Guest(0))
        {
            int closed = 0;
            GALROREL.I.Flow.StartRewardCenterFlow(-1, false, () => closed++);
            client.WaitFor("RCCategoryItem(Clone)");
            client.Do("click RewardCenterPopup(Clone)/closeButton");
            Player.RunFor(1f);
            Assert.Equal(1, closed);
        }
    }

    [Fact]
    public void TheLandscapeMainPageHasTheFeaturedTabThenACategorysRewardsAndThePointsHeld()
    {
        using (var client = Guest(30, Mode.Store, true))
        {
            client.Do("click getRewardsButton");
            string shown = client.WaitFor("RCRewardItem(Clone)");
            Assert.Contains("currentRp \"30\"", shown);
            Assert.Contains("text \"Featured\"", shown);
            Assert.Contains("nameText \"Wireless Headphones\"", shown);

            client.Do("call UITabController.SelectTab 2");
            shown = client.WaitFor("4K Television");
            Assert.DoesNotContain("Coffee Gift Card", shown);
            Assert.True(shown.IndexOf("Wireless Headphones") < shown.IndexOf("4K Television"));
        }
    }

    [Fact]
    public void AGuestsClaimAsksToSignUpThenForTheNameThenCompletesWithTheClaimCode()
    {
        using (var client = Guest(500))
        {
            string shown = Open(client, 101, "RCRewardClaimPopup(Clone)");
            Assert.Contains("retailText \"Approximate Retail Value: $10.00\"", shown);
            client.Do("click claimButton");
            SignUp(client, "ann@example.com");

            client.WaitFor("nameContainer");
            client.Do("click RCMemberInfoPopup(Clone)/claimButton");
            Assert.Contains("errorMessage", client.Show("RCMemberInfoPopup(Clone)"));
            Assert.Empty(Account(client).Claims);

            client.Do("type nameField Ann Lee");
            client.Do("click RCMemberInfoPopup(Clone)/claimButton");
            shown = client.WaitFor("RCClaimCompletePopup(Clone)");
            Account account = Account(client);
            Assert.False(account.Guest);
            Assert.Equal("Ann Lee", account.FullName);
            Assert.Equal(450, account.RewardPoints);
            Assert.Contains("claimCodeText \"" + account.Claims.Single().Code + "\"", shown);
            Assert.Contains("title \"Your inbox just got a little bit happier.\"", shown);
            Assert.Contains("rewardPointsLabel \"450\"", client.WaitFor("rewardPointsLabel \"450\""));
        }
    }

    [Fact]
    public void DrawingEntriesStayFrom1To100AndCostEntriesTimesThePrice()
    {
        using (var client = Guest(600, Mode.Store, true))
        {
            Open(client, 104, "RCPrizeDrawingRewardClaimPopup(Clone)");
            client.Do("click entryDownButton");
            Assert.Contains("entryCountText \"1\"", client.Show("popupsRoot"));
            for (int i = 0; i < 105; i++) client.Do("click entryUpButton");
            string shown = client.Show("popupsRoot");
            Assert.Contains("entryCountText \"100\"", shown);
            Assert.Contains("entryPriseText \"500\"", shown);

            client.Do("click enterButton");
            SignUp(client, "dee@example.com");
            shown = client.WaitFor("RCClaimCompletePopup(Clone)");
            RewardClaimRecord claim = Account(client).Claims.Single();
            Assert.Equal(100, claim.Entries);
            Assert.Equal(100, Account(client).RewardPoints);
            Assert.Contains("titleText \"You will receive an email notification if you’re the lucky winner!\"", shown);
            Assert.Contains("claimCodeText \"" + claim.Code + "\"", shown);

            client.Do("click RCClaimCompletePopup(Clone)/continueButton");
            client.Do("call UITabController.SelectTab 3");
            Assert.Contains("entriesCount \"100\"", client.WaitFor("entriesCount \"100\""));
        }
    }

    [Fact]
    public void ADearerRewardShowsThePointsMissingAndGoesBackToTheReward()
    {
        using (var client = Guest(30))
        {
            Open(client, 103, "RCRewardClaimPopup(Clone)");
            client.Do("click claimButton");
            string shown = client.WaitFor("RCNeedMoreTokensPopup(Clone)");
            Assert.Contains("needTokensText \"99,970\"", shown);
            client.Do("click RCNeedMoreTokensPopup(Clone)/okButton");
            Assert.Contains("RCRewardClaimPopup(Clone)", client.WaitFor("RCRewardClaimPopup(Clone)"));
            Assert.Empty(Account(client).Claims);
        }
    }

    [Fact]
    public void InsideTheRewardsCenterAWrongPasswordIsRefusedAResetIsSentAndALogInClaims()
    {
        using (var client = Guest(60))
        {
            new HttpClient().PostAsync(client.Server.Url + "/client/auth/register?email=bo@example.com&password=" + MD5.Hash("secret"), null).Wait();
            Open(client, 106, "RCRewardClaimPopup(Clone)");
            client.Do("click claimButton");
            client.WaitFor("RCCreateAccountPopup(Clone)");
            client.Do("click RCCreateAccountPopup(Clone)/loginButton");
            client.WaitFor("RCLoginPopup(Clone)");
            client.Do("type emailInputField bo@example.com");
            client.Do("type passwordInputField wrong");
            client.Do("click RCLoginPopup(Clone)/loginButton");
            Assert.Contains("Wrong email or password.", client.WaitFor("Wrong email or password."));
            client.Do("click RCAlertPopup(Clone)/okayButton");

            client.Do("click RCLoginPopup(Clone)/forgotButton");
            client.WaitFor("RCForgotPasswordPopup(Clone)");
            client.Do("type RCForgotPasswordPopup(Clone)/emailInput bo@example.com");
            client.Do("click RCForgotPasswordPopup(Clone)/submitButton");
            Assert.Contains("Please check your email", client.WaitFor("Please check your email"));
            client.Do("click RCAlertPopup(Clone)/okayButton");

            client.WaitFor("RCLoginPopup(Clone)");
            client.Do("type emailInputField bo@example.com");
            client.Do("type passwordInputField secret");
            client.Do("click RCLoginPopup(Clone)/loginButton");
            Assert.Contains("RCNeedMoreTokensPopup(Clone)", client.WaitFor("RCNeedMoreTokensPopup(Clone)"));
            Assert.Equal("bo@example.com", GALROREL.I.Session.ConnectedAccount.Email);
        }
    }

    [Fact]
    public void TheAddressFormTakesAnyZipThenAWrongOrLateSkillAnswerForfeitsAndARightOneClaims()
    {
        using (var client = Guest(700))
        {
            GALROREL.I.Settings.Settings.CanadianLawApplicable = true;
            Open(client, 102, "RCRewardClaimPopup(Clone)");
            client.Do("click claimButton");
            SignUp(client, "cy@example.com");
            client.WaitFor("addressContainer");
            foreach (string field in new[] { "nameField Cy Park", "address1Field 1 Main St", "stateField nv", "zipCodeField abc", "phoneField call me" })
                client.Do("type " + field);
            client.Do("click RCMemberInfoPopup(Clone)/claimButton");
            Assert.Contains("errorMessage", client.Show("RCMemberInfoPopup(Clone)"));
            Assert.Empty(Account(client).Claims);

            client.Do("type cityField Reno");
            client.Do("click RCMemberInfoPopup(Clone)/claimButton");
            client.WaitFor("RCSkillQuestionAcceptPopup(Clone)");
            client.Do("click continueButton");
            string shown = client.WaitFor("questionTextField");
            client.Do("type answerInputField 99999");
            client.Do("click submitButton");
            Assert.Contains("We are sorry, 99999 is incorrect.", client.WaitFor("Incorrect Answer"));
            Assert.True(Player.RunUntil(() => Account(client).RewardPoints == 500, 30f));
            client.Do("click RCAlertPopup(Clone)/okayButton");

            client.WaitFor("RCRewardClaimPopup(Clone)");
            client.Do("click claimButton");
            client.WaitFor("RCSkillQuestionAcceptPopup(Clone)");
            client.Do("click continueButton");
            client.WaitFor("questionTextField");
            Player.RunFor(301f);
            Assert.Contains("We are sorry, 0 is incorrect.", client.WaitFor("Incorrect Answer"));
            Assert.True(Player.RunUntil(() => Account(client).RewardPoints == 300, 30f));
            client.Do("click RCAlertPopup(Clone)/okayButton");

            client.WaitFor("RCRewardClaimPopup(Clone)");
            client.Do("click claimButton");
            client.WaitFor("RCSkillQuestionAcceptPopup(Clone)");
            client.Do("click continueButton");
            shown = client.WaitFor("questionTextField");
            Match question = Regex.Match(shown, @"Multiply (\d+) and (\d+)\s+Divide by (\d+)\s+Add (\d+)\s+Subtract (\d+)");
            int[] numbers = Enumerable.Range(1, 5).Select(i => int.Parse(question.Groups[i].Value)).ToArray();
            client.Do("type answerInputField " + (numbers[0] * numbers[1] / numbers[2] + numbers[3] - numbers[4]));
            client.Do("click submitButton");
            client.WaitFor("RCClaimCompletePopup(Clone)");
            Account account = Account(client);
            Assert.Equal(100, account.RewardPoints);
            Assert.Equal(new[] { "Reno", "NV", "abc", "call me" }, new[] { account.City, account.State, account.PostalCode, account.PhoneNumber });
        }
    }

    [Fact]
    public void TheProfileOpensTheClaimsListWhoseContactUsChecksTheDetailsThenSends()
    {
        using (var client = Guest(30))
        {
            ClaimAsNewMember(client, 106, "di@example.com");
            client.Do("click profileButton");
            client.WaitFor("AccountPopup");
            client.Do("call AccountPopup.OnPrizeClaimStatusButtonClick");
            client.WaitFor("RewardCenterPopup(Clone)");
            client.Do("click claimStatusButton");
            string shown = client.WaitFor("RCRewardStatusItem(Clone)");
            Assert.Contains("claimIdText \"" + Account(client).Claims.Single().Code + "\"", shown);
            Assert.Contains("statusText \"Pending Verification\"", shown);

            client.Do("click RCPrizeClaimStatusPopup(Clone)/contactUsButton");
            client.WaitFor("RCContactUsPopup(Clone)");
            client.Do("click prizeNotDeliveredButton");
            Assert.Contains("emailInputField [input \"di@example.com\"]", client.WaitFor("RCContactUsSendPopup(Clone)"));
            client.Do("type detailInputField short");
            client.Do("click sendButton");
            Assert.Contains("detailError", client.Show("RCContactUsSendPopup(Clone)"));
            client.Do("type detailInputField My discount code never came.");
            client.Do("click sendButton");
            Player.RunFor(2f);
            Assert.DoesNotContain("RCContactUsSendPopup", client.Show());
        }
    }

    [Fact]
    public void TheOfficialRulesPageTakesAFreePointsMessageAndClosingReopensTheDrawing()
    {
        using (var client = Guest(0))
        {
            Open(client, 104, "RCPrizeDrawingRewardClaimPopup(Clone)");
            client.Do("click officialRulesButton");
            Assert.Contains("TermsConditionsPopup(Clone) [web ", client.WaitFor("/legal/official-rules shown"));
            client.Do("web uniwebview://amoe?data={\"client\":{\"id\":1,\"authorizationStatus\":\"GUEST\",\"tokens\":1000,\"rewardPoints\":25}}");
            client.WaitFor("rewardPointsLabel \"25\"");
            client.Do("web uniwebview://close");
            string shown = client.WaitFor("RCPrizeDrawingRewardClaimPopup(Clone)");
            Assert.DoesNotContain("TermsConditionsPopup", shown);
            Assert.Equal(25, GALROREL.I.Account.CurrentRewardPoints);
        }
    }

    [Fact]
    public void AfterTheFirstWinWithPointsTheNextDealShowsTheWonPrizesPopupWhichOpensTheRewardsCenter()
    {
        using (var client = Guest(2))
        {
            client.Do("click upBetButton");
            client.Do("click dealButton");
            client.WaitFor("WonPrizesPopup(Clone)");
            client.Do("click visitRewardsCenterButton");
            Assert.Contains("RCCategoryItem(Clone)", client.WaitFor("RCCategoryItem(Clone)"));
        }
    }

    [Fact]
    public void AnAirportGuestsFirstWinLeadsToRegisteringWithThePointsKeptThenClaimingWithoutSigningIn()
    {
        using (var client = Guest(12, Mode.Airport))
        {
            client.Do("click upBetButton");
            client.Do("click dealButton");
            client.WaitFor("WonPrizesPopup(Clone)");
            client.Do("click createAccountButton");
            string registration = client.WaitFor("WinRegistrationPopup(Clone)");
            Assert.Contains("RPText \"12\"", registration);
            Assert.DoesNotContain("Error", registration);
            client.Do("type EmailInput ed@example.com");
            client.Do("type PasswordInput secret");
            client.Do("type ConfirmPasswordInput secret");
            client.Do("call WinRegisterPopup.OnCreateAccountButtonClicked");
            client.WaitFor("CreateAccountCompletePopup(Clone)");
            Assert.False(Account(client).Guest);

            Open(client, 106, "RCRewardClaimPopup(Clone)");
            client.Do("click claimButton");
            client.WaitFor("RCClaimCompletePopup(Clone)");
            Assert.Equal(2, Account(client).RewardPoints);
        }
    }

    [Fact]
    public void TheRecentPrizesWonListTheClaimsAndThePrizesPopupOpensTheRewardsCenter()
    {
        using (var client = Guest(30))
        {
            ClaimAsNewMember(client, 105, "flo@example.com");
            Player.RunFor(1f);

            client.Do("call FlowService.StartRecentPrizesWonFlow");
            Assert.Contains("nameText \"$5 Donation to Feeding America\"", client.WaitFor("RecentPrizesWonItem(Clone)"));
            client.Do("click startWinningButton");
            Player.RunFor(1f);
            client.Do("call FlowService.StartWinPrizesFlow");
            client.WaitFor("PrizesPopup(Clone)");
            client.Do("click rewardsButton");
            Assert.Contains("RCCategoryItem(Clone)", client.WaitFor("RCCategoryItem(Clone)"));
        }
    }
}
