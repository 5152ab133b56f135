using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The game screen's chrome: terms page, in-game notifications, leaving, top bar, local notifications.</summary>
public class GameChromeTests
{
    static void PlayAsGuest(Client client)
    {
        client.WaitFor("WelcomePopup(Clone)");
        client.Do("toggle AgreeToggle on");
        client.Do("call WelcomePopup.OnPlayButtonClicked");
        client.WaitFor("tokensLabel \"1,000\"");
    }

    /// <summary>What the player prints (the OpenURL of the host switching apps) while the commands run.</summary>
    static string Printed(Action run)
    {
        TextWriter screen = Player.Out;
        var printed = new StringWriter();
        Player.Out = printed;
        try { run(); }
        finally { Player.Out = screen; }
        return printed.ToString();
    }

    [Fact]
    public void TheTermsPopupLoadsTheRulesPageAndItsCloseMessageGoesBackToTheWelcomePopup()
    {
        using (var client = new Client())
        {
            client.WaitFor("WelcomePopup(Clone)");
            client.Do("call WelcomePopup.OnTermsButtonClicked");
            string shown = client.WaitFor("/legal/official-rules shown]");
            Assert.Contains("TermsConditionsPopup(Clone) [web " + client.Server.Url + "/legal/official-rules shown]", shown);
            Assert.DoesNotContain("WelcomePopup", shown);

            client.Do("web uniwebview://close");
            shown = client.WaitFor("WelcomePopup(Clone)");
            Assert.DoesNotContain("TermsConditionsPopup", shown);
        }
    }

    [Fact]
    public void TheRulesPageMessages_PingKeepsTheSession_AnalyticsIsTracked_AmoeReplacesOnlyTheOwnAccount_OthersAreLeft()
    {
        using (var client = new Client())
        {
            PlayAsGuest(client);
            client.Do("click getMoreButton");
            client.WaitFor("EarnTokensPopup(Clone)");
            client.Do("call EarnTokensPopup.OnTermsButtonClicked");
            client.WaitFor("/legal/official-rules shown]");
            long id = client.Server.Accounts.Single().Id;

            client.Do("web uniwebview://analytics?data=" + Uri.EscapeDataString("{\"eventName\":\"Rules Read\",\"data\":\"page\",\"value\":1,\"data2\":\"section\",\"value2\":2}"));
            Assert.Equal("Rules Read", Mixpanel.Sent.Last().Key);
            Assert.Equal(1, Mixpanel.Sent.Last().Value["page"]);

            client.Do("web uniwebview://amoe?data=" + Uri.EscapeDataString("{\"client\":{\"id\":" + (id + 1) + ",\"tokens\":9000}}"));
            client.Do("web uniwebview://amoe?data=" + Uri.EscapeDataString("{\"client\":{\"id\":" + id + ",\"authorizationStatus\":\"GUEST\",\"tokens\":1500,\"rewardPoints\":20}}"));
            client.Do("web uniwebview://unknown");
            Player.RunFor(1f);
            string shown = client.Show();
            Assert.Contains("tokensLabel \"1,500\"", shown);
            Assert.Contains("rewardPointsLabel \"20\"", shown);
            Assert.Contains("TermsConditionsPopup(Clone)", shown);

            // A ping restarts the idle time (the warning comes 120 s after the last sign of life).
            Player.RunFor(60f);
            client.Do("web uniwebview://ping");
            Player.RunFor(80f);
            Assert.DoesNotContain("haven't been active", client.Show());
            Player.RunFor(45f);
            Assert.Contains("haven't been active", client.Show());
        }
    }

    /// <summary>Bets on the first seat and deals a natural against the dealer's 16: a blackjack win (25 tokens and 2
    /// reward points on a bet of 10).</summary>
    static void Win(Client client)
    {
        client.Server.StackShoe("SA", "H10", "SK", "H6", "C10");
        client.WaitFor("upBetButton [button]");
        client.Do("click UserBetView(Clone)/upBetButton");
        client.Do("click dealButton");
        client.WaitFor("dealButton [button]");
    }

    [Fact]
    public void NotificationsRotateOnTheGameScreenAndEachOpensItsTarget()
    {
        using (var client = new Client())
        {
            PlayAsGuest(client);
            client.Server.Accounts.Single().Claims.Add(new RewardClaimRecord { Id = 1, Reward = 101, VenueId = "0", Terminal = "Gate 12" });
            Assert.Contains("infoText \"Create an account to keep your winnings\"", client.WaitFor("Create an account to keep", 12f));
            client.Do("click blueTooltip/viewButton");
            client.WaitFor("CreateAccountPopup(Clone)");
            client.Do("call CreateAccountStorePopup.OnCloseButtonClicked");

            Assert.Contains("infoText \"Earn more tokens\"", client.WaitFor("Earn more tokens", 12f));
            client.Do("click blueTooltip/viewButton");
            client.WaitFor("EarnTokensPopup(Clone)");
            client.Do("call EarnTokensPopup.OnCloseButtonClicked");

            // The slot after the static ones: a prize claimed at the venue, leading to the rewards center.
            Player.RunFor(25f);
            Assert.Contains("infoText \"A guest at Gate 12 claimed a $10 Coffee Gift Card\"", client.WaitFor("A guest at Gate 12", 10f));
            client.Do("click greenTooltip/viewButton");
            client.WaitFor("RewardCenterPopup(Clone)");
            client.Do("click RewardCenterPopup(Clone)/closeButton");

            // Reward points crossing a threshold, as a won round's animation adds them.
            Player.RunFor(1f);
            client.Do("call GameController.AddRewardPoints 5");
            Assert.Contains("infoText \"You have 5 reward points: claim a reward!\"", client.Show("Notifications(Clone)"));
            client.Do("click greenTooltip/viewButton");
            Assert.Contains("RewardCenterPopup(Clone)", client.WaitFor("RewardCenterPopup(Clone)"));
        }
    }

    [Fact]
    public void Thresholds_OnlyThoseCrossedSinceTheSessionStartShow_TheHighestOfAJumpOnce_NotWhileAPopupIsUp()
    {
        using (var client = new Client())
        {
            PlayAsGuest(client);
            client.Do("call GameController.AddRewardPoints 150");
            string shown = client.Show("Notifications(Clone)");
            Assert.Contains("You have 100 reward points", shown);
            Assert.DoesNotContain("You have 5 reward points", shown);

            Player.RunFor(6f);
            client.Do("call GameController.AddRewardPoints 150");
            Assert.DoesNotContain("greenTooltip", client.Show("Notifications(Clone)"));

            // A popup hides the notice and holds the rotation until it closes.
            client.Do("click getMoreButton");
            client.WaitFor("EarnTokensPopup(Clone)");
            Player.RunFor(30f);
            Assert.DoesNotContain("blueTooltip", client.Show("Notifications(Clone)"));
            client.Do("call EarnTokensPopup.OnCloseButtonClicked");
            Player.RunFor(5f);
            Assert.Contains("Create an account", client.Show("Notifications(Clone)"));
        }
    }

    [Fact]
    public void LeavingAsAGuestAsksFirst_ThenTheHostAppIsOpenedWithTheSession()
    {
        using (var client = new Client())
        {
            PlayAsGuest(client);
            client.Do("click homeButton");
            Assert.Contains("You are not currently logged in", client.WaitFor("ConfirmPopup(Clone)"));
            client.Do("call ConfirmPopup.OnCloseButtonClicked");
            Player.RunFor(2f);
            Assert.DoesNotContain("ConfirmPopup", client.Show());

            client.Do("click homeButton");
            client.WaitFor("ConfirmPopup(Clone)");
            // "Main Menu": the label OkText, the answer Cancel.
            client.Do("call ConfirmPopup.OnCancelButtonClicked");
            string printed = Printed(() =>
            {
                client.Do("call PlatformService.HandleGuidedModeExit {\"result\":\"Success\"}");
                Player.RunFor(1f);
            });
            Assert.Matches(@"OpenURL galrorel://app/0\?gameCode=blackjack&gameSubCode=classic&accessToken=\w+&clientId=1", printed);
            Assert.Contains("WelcomePopup(Clone)", client.WaitFor("WelcomePopup(Clone)"));
        }
    }

    [Fact]
    public void Leaving_AMemberIsAskedToo_AGuestMayCreateAnAccountInstead_NothingToLoseLeavesAtOnce()
    {
        using (var client = new Client())
        {
            PlayAsGuest(client);
            client.Do("click homeButton");
            client.WaitFor("ConfirmPopup(Clone)");
            client.Do("call ConfirmPopup.OnOkButtonClicked");
            client.WaitFor("CreateAccountPopup(Clone)");
            client.Do("type EmailInput ann@example.com");
            client.Do("type PasswordInput secret1");
            client.Do("type ConfirmPasswordInput secret1");
            client.Do("toggle TermsAgreeToggle on");
            client.Do("call CreateAccountStorePopup.OnCreateAccountButtonClicked");
            client.WaitFor("CreateAccountCompletePopup(Clone)");
            client.Do("call CreateAccountCompletePopup.OnPlayButtonClicked");

            client.Do("click homeButton");
            string shown = client.WaitFor("ConfirmPopup(Clone)");
            Assert.Contains("MessageText \"Are you sure you want to leave the game?\"", shown);
            Assert.Contains("CancelText \"Cancel\"", shown);
            client.Do("call ConfirmPopup.OnOkButtonClicked");
            Player.RunFor(2f);
            Assert.DoesNotContain("ConfirmPopup", client.Show());
        }
    }

    [Fact]
    public void TheTopBarFollowsTheServersBalancesAndItsButtonsOpenEarningAndTheRewardsCenter()
    {
        using (var client = new Client())
        {
            PlayAsGuest(client);
            Win(client);
            Assert.Contains("tokensLabel \"1,015\"", client.WaitFor("tokensLabel \"1,015\""));
            Assert.Equal(1015, client.Server.Accounts.Single().Tokens);

            client.Do("click getMoreButton");
            Assert.Contains("EarnTokensPopup(Clone)", client.WaitFor("EarnTokensPopup(Clone)"));
            client.Do("call EarnTokensPopup.OnCloseButtonClicked");
            Player.RunFor(1f);
            client.Do("click getRewardsButton");
            Assert.Contains("RewardCenterPopup(Clone)", client.WaitFor("RewardCenterPopup(Clone)"));
        }
    }

    [Fact]
    public void LocalNotificationsAreScheduledAndCancelledAndTheShownOnesClearedAtTheNextStart()
    {
        TextWriter log = Console.Error;
        var printed = new StringWriter();
        Console.SetError(printed);
        try
        {
            using (var client = new Client())
            {
                client.WaitFor("WelcomePopup(Clone)");
                string now = DateTime.Now.ToString("s"), later = DateTime.Now.AddHours(1).ToString("s");
                client.Do("call NotificationService.Notify 1 Bonus Your_daily_bonus " + now);
                client.Do("call NotificationService.Notify 2 Tokens Come_back " + later);
                client.Do("call NotificationService.Notify 3 Rewards Claim_a_prize " + later);
                client.Do("call NotificationService.CancelNotification 2");
                Assert.Contains("Notification 2 scheduled at", printed.ToString());
                Assert.Contains("Notification 2 cancelled", printed.ToString());

                Player.Reset();
                Scenes.Load();
                Player.Frame();
                Assert.Contains("Notification 1 cleared", printed.ToString());
                Assert.DoesNotContain("Notification 3 cleared", printed.ToString());
            }
        }
        finally
        {
            Console.SetError(log);
        }
    }
}
