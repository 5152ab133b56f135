using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using StandIn;
using SyreRia;
using UnityEngine;
using Xunit;

/// <summary>Earning, the interstitial and the not-enough popup through the start, against the in-process server.</summary>
public class EarnTests
{
    /// <summary>A guest at the table of the mode; the games served in credits by a games.json copy in the data folder.</summary>
    static Client Guest(Mode mode = Mode.Store, bool credits = false)
    {
        var client = new Client(mode);
        if (credits) client.CopyData("games.json", games => games.Replace("\"TOKENS\"", "\"CREDITS\""));
        client.WaitFor("WelcomePopup(Clone)");
        client.Do("toggle AgreeToggle on");
        client.Do("call WelcomePopup.OnPlayButtonClicked");
        client.WaitFor("getMoreButton [button]");
        client.WaitFor("upBetButton [button]");
        return client;
    }

    /// <summary>What the screen shows, one line: each object after its parent, a | between them.</summary>
    static string Flat(string shown) { return Regex.Replace(shown, @"\n\s*", "|"); }

    static Account Holder(Client client) { return client.Server.Accounts.Single(); }

    /// <summary>Opens the earn menu and the watch-and-earn ad from it.</summary>
    static string WatchAd(Client client)
    {
        client.Do("click getMoreButton");
        client.WaitFor("watchButton");
        client.Do("call EarnTokensStorePopup.OnWatchVideoButtonClicked");
        return client.WaitFor("WatchEarnAdPopup(Clone)");
    }

    /// <summary>Opens the earn menu and the survey it offers.</summary>
    static void Survey(Client client)
    {
        client.Do("click getMoreButton");
        client.WaitFor("surveyItem");
        client.Do("call EarnTokensStorePopup.OnSurveyButtonClicked");
    }

    [Fact]
    public void TheGetMoreButtonOpensTheEarnMenuOfTheModeOrInCreditsTheCreditsPopup()
    {
        using (Client client = Guest())
        {
            client.Do("click getMoreButton");
            string shown = client.WaitFor("EarnTokensPopup(Clone)");
            Assert.Contains("viewOfferEarnItem|tokensPanel|tokensText \"200\"", Flat(shown));
            Assert.Contains("surveyItem|tokensPanel|tokensText \"250\"", Flat(shown));
        }
        using (Client client = Guest(Mode.Airport))
        {
            client.Do("click getMoreButton");
            string shown = client.WaitFor("appStoreItem");
            Assert.Contains("surveyObject|surveyItem", Flat(shown));
            Assert.DoesNotContain("foodOrderItem", shown);
        }
        using (Client client = Guest(Mode.Store, true))
        {
            client.Do("click getMoreButton");
            string shown = client.WaitFor("EarnCreditsPopup(Clone)");
            Assert.Contains("creditAmountText \"250 Credits\"|priceText \"$10.00\"", Flat(shown));
        }
    }

    [Fact]
    public void TheVastAdCountsDownToItsClaimWhichCreditsTheViewAndClosingAwardsNothing()
    {
        using (Client client = Guest())
        {
            string shown = WatchAd(client);
            Assert.Contains("durationText \"0:10\"", shown);
            Assert.DoesNotContain("claimButton", shown);
            client.WaitFor("claimButton [button]");
            client.Do("click claimButton");
            client.WaitFor("tokensLabel \"1,200\"");
            Assert.Equal(2, Holder(client).RewardPoints);

            WatchAd(client);
            client.Do("click closeButton");
            Player.RunFor(1f);
            Assert.DoesNotContain("WatchEarnAdPopup", client.Show());
            Assert.Equal(1200, Holder(client).Tokens);
        }
    }

    [Fact]
    public void ThreeOffersThenTheWatchButtonWaitsForTheCooldown()
    {
        using (Client client = Guest())
        {
            for (int i = 0; i < 3; i++)
            {
                WatchAd(client);
                client.WaitFor("claimButton [button]");
                client.Do("click claimButton");
                client.WaitFor("tokensLabel \"" + (1000 + 200 * (i + 1)).ToString("n0") + "\"");
            }
            client.Do("click getMoreButton");
            string shown = client.WaitFor("watchButton [button disabled]");
            Assert.Contains("coolDownText \"0:", shown);
            client.Do("call EarnTokensStorePopup.OnCloseButtonClicked");
            Player.RunFor(61f);
            client.Do("click getMoreButton");
            Assert.Contains("watchButton [button]", client.WaitFor("watchButton [button]"));
        }
    }

    [Fact]
    public void TheClickThroughOpensTheAdvertisersPageAndCreditsItsBonusOnce()
    {
        using (Client client = Guest())
        {
            WatchAd(client);
            client.Do("click videoButton");
            string shown = client.WaitFor("tokensLabel \"1,050\"");
            Assert.Contains("/vast/click?ad=1 shown]", shown);
            Assert.Contains("/vast/track/click?ad=1", client.Server.Tracked);
            client.Do("click webCloseButton");
            client.Do("click videoButton");
            Player.RunFor(2f);
            Assert.Equal(1050, Holder(client).Tokens);
            Assert.Contains("WatchEarnAdPopup(Clone)", client.Show());
        }
    }

    [Fact]
    public void PastTheThresholdTheDealShowsTheInterstitialWhoseSkipResetsTheProgressAndDeals()
    {
        using (Client client = Guest())
        {
            Holder(client).Progress(1).InterstitialsProgress = 3;
            foreach (string up in new[] { "DK", "DJ" })
            {
                client.Server.StackShoe("SA", "HA", "SK", up);
                client.Do("click UserBetView(Clone)/upBetButton");
                client.Do("click dealButton");
                client.WaitFor("[sprite " + up + "]");
                client.WaitFor("dealButton [button]");
                Assert.DoesNotContain("InterstitialAdPopup", client.Show());
            }
            client.Do("click UserBetView(Clone)/upBetButton");
            client.Do("click dealButton");
            string shown = client.WaitFor("InterstitialAdPopup(Clone)");
            client.Server.StackShoe("SA", "HA", "SK", "DQ");
            Assert.DoesNotContain("skipButton", shown);
            client.WaitFor("skipButton [button]");
            client.Do("click skipButton");
            client.WaitFor("[sprite DQ]");
            Assert.Equal(1, Holder(client).Progress(1).InterstitialsProgress);
        }
    }

    [Fact]
    public void ADealTheBalanceCannotCoverOpensNotEnoughWhoseButtonShowsTheQuickAd()
    {
        using (Client client = Guest())
        {
            Holder(client).Tokens = 15;
            client.Server.StackShoe("SA", "HA", "SK", "DK");
            client.Do("click UserBetView(Clone)/upBetButton");
            client.Do("click dealButton");
            client.WaitFor("tokensLabel \"15\"");
            client.WaitFor("dealButton [button]");
            client.Do("click UserBetView(Clone)/upBetButton");
            client.Do("click UserBetView(Clone)/upBetButton");
            client.Do("click dealButton");
            Assert.Contains("AmountText \"5\"", client.WaitFor("NotEnoughPopup(Clone)"));
            client.Do("call NotEnoughPopup.OnOKButtonClicked");
            client.WaitFor("WatchEarnAdPopup(Clone)");
        }
    }

    [Fact]
    public void SurvataAsksThePostalCodeDisqualifiesTooSoonAndCreditsACompleteSurvey()
    {
        using (Client client = Guest())
        {
            GALROREL.I.Flow.StartSurveyFlow(SurveyFlow.SurveyType.Survata, null);
            client.WaitFor("PostalCodeInputPopup(Clone)");
            client.Do("call PostalCodeInputPopup.OnOkayButtonClicked");
            Assert.Contains("Please enter your postal code.", client.Show());
            client.Do("type InputField 10001");
            client.Do("call PostalCodeInputPopup.OnOkayButtonClicked");
            Assert.Contains("postalCode=10001", client.WaitFor("survata?postalCode=10001&accessToken="));
            client.Do("web uniwebview://ping");
            client.Do("web uniwebview://surveyComplete");
            Assert.Contains("you did not qualify", client.WaitFor("AlertPopup(Clone)"));
            client.Do("call AlertPopup.OnOKButtonClicked");

            GALROREL.I.Flow.StartSurveyFlow(SurveyFlow.SurveyType.Survata, null);
            Assert.Contains("postalCode=10001", client.WaitFor("survata?postalCode=10001&accessToken="));
            client.Do("web uniwebview://surveyFail");
            Assert.Contains("no surveys avaialble", client.WaitFor("AlertPopup(Clone)"));
            client.Do("call AlertPopup.OnOKButtonClicked");

            GALROREL.I.Flow.StartSurveyFlow(SurveyFlow.SurveyType.Survata, null);
            client.WaitFor("SurvataSurveyPopup(Clone) [web");
            Player.RunFor(31f);
            client.Do("call UniWebView.Load"); // the survey's next page
            client.Do("web uniwebview://surveyComplete");
            string shown = client.WaitFor("SurveyCompletePopup(Clone)");
            Assert.Contains("tokensText \"300\"", shown);
            Assert.Equal(1300, Holder(client).Tokens);
        }
    }

    [Fact]
    public void TheTypeFormSurveyThenTapResearchsLeftAndFinishedThenSurvata()
    {
        using (Client client = Guest())
        {
            Survey(client);
            client.WaitFor("TypeFormSurveyPopup(Clone) [web");
            Assert.Equal("Your visit today", Mixpanel.Sent.Last(e => e.Key == "Survey Started").Value["survey_name"]);
            client.Do("web uniwebview://close");
            Player.RunFor(1f);
            Assert.DoesNotContain("TypeFormSurveyPopup", client.Show());
            Survey(client);
            client.WaitFor("TypeFormSurveyPopup(Clone) [web");
            client.Do("web uniwebview://complete");
            client.WaitFor("SurveyCompletePopup(Clone)");
            Assert.Equal(1250, Holder(client).Tokens);
            client.Do("call SurveyCompletePopup.OnCloseButtonClicked");

            Survey(client);
            client.WaitFor("TapResearchSurveyWall");
            client.Do("click LeaveSurveyButton");
            Player.RunFor(1f);
            Assert.DoesNotContain("SpinnerPopup", client.Show());
            Survey(client);
            client.WaitFor("FinishSurveyButton");
            client.Do("click FinishSurveyButton");
            client.WaitFor("SurveyCompletePopup(Clone)");
            Account holder = Holder(client);
            Assert.InRange(holder.Tokens, 1250 + 100, 1250 + 500);
            Assert.Equal((holder.Tokens - 1250) * 10 / 500, (int)holder.RewardPoints - 5);
            client.Do("call SurveyCompletePopup.OnCloseButtonClicked");

            client.Do("click getMoreButton");
            Assert.Contains("surveyItem|tokensPanel|tokensText \"300\"", Flat(client.WaitFor("surveyItem")));
        }
    }

    [Fact]
    public void ThePromoSendsAGoodEmailAndTheBonusCodeIsRedeemedOnce()
    {
        using (Client client = Guest(Mode.Airport))
        {
            client.Do("click getMoreButton");
            client.WaitFor("appStoreItem");
            client.Do("call EarnTokensAirportPopup.OnAppStoreInfoButtonClicked");
            client.WaitFor("AppStorePromoPopup(Clone)");
            client.Do("type emailInputField not-an-email");
            client.Do("click sendButton");
            Assert.Contains("Please enter a valid email address.", client.Show());
            client.Do("type emailInputField guest@example.com");
            client.Do("click sendButton");
            client.WaitFor("AppStoreClaimBonusPopup(Clone)");
            Assert.Equal("guest@example.com blackjack-store", Holder(client).StoreInfoEmails.Single());

            client.Do("click submitButton");
            Assert.Contains("Please enter your bonus code.", client.Show());
            client.Do("type codeInputField WRONG1");
            client.Do("click submitButton");
            Assert.Contains("This bonus code is not valid.", client.WaitFor("AlertPopup(Clone)"));
            client.Do("call AlertPopup.OnOKButtonClicked");
            client.WaitFor("appInstalledButton");
            client.Do("click appInstalledButton");
            client.WaitFor("codeInputField");
            client.Do("type codeInputField " + Holder(client).BonusCode);
            client.Do("click submitButton");
            client.WaitFor("AppStoreBonusClaimedPopup(Clone)");
            Assert.Equal(1500, Holder(client).Tokens);

            client.Do("click continueButton");
            client.Do("click getMoreButton");
            Assert.DoesNotContain("appStoreItem", client.WaitFor("surveyItem"));
        }
    }

    [Fact]
    public void TheLoginPopupShowsTheBonusCodeWhosePanelOpensTheGuide()
    {
        using (Client client = Guest())
        {
            client.Do("click profileButton");
            client.WaitFor("AppStoreBonusPanel");
            client.Do("click panelButton");
            string shown = client.WaitFor("AppStoreBonusRedeemGuidePopup(Clone)");
            Assert.Contains("codeText \"" + Holder(client).BonusCode + "\"", shown);
        }
    }

    [Fact]
    public void BuyingCreditsAsksForTheCardWhoseDeclineAlertsAndWhoseApprovalCreditsThatARoundStakesAndPays()
    {
        using (Client client = Guest(Mode.Store, true))
        {
            client.Do("click getMoreButton");
            client.WaitFor("buyButton");
            client.Do("click buyButton");
            client.WaitFor("Please swipe your card");
            Assert.Contains("Purchase Wasn't Successful", client.WaitFor("ErrorPopup(Clone)"));
            Assert.Equal(0, Holder(client).Credits);

            client.Server.ApproveCards(false);
            client.Do("call ErrorPopup.OnOKButtonClicked");
            client.WaitFor("EarnCreditsPopup(Clone)");
            client.Do("click buyButton");
            client.WaitFor("creditsLabel \"100\"");
            Assert.Equal(100, Holder(client).Credits);

            // A won round stakes and pays credits.
            client.Server.StackShoe("H10", "S10", "HK", "S7");
            client.Do("click upBetButton");
            client.Do("click dealButton");
            Assert.Contains("creditsLabel \"90\"", client.WaitFor("standButton [button]"));
            client.Do("click HandButtons1/standButton");
            client.WaitFor("creditsLabel \"110\"");
            Assert.Equal(110, Holder(client).Credits);
            Assert.Equal(1000, Holder(client).Tokens);
        }
    }

    [Fact]
    public void TheUpsellOffersTheBonusProductAndADealWithoutEnoughCreditsLeadsToTheCreditsPopup()
    {
        using (Client client = Guest(Mode.Store, true))
        {
            GALROREL.I.Flow.StartCreditUpSellFlow(5, 2);
            string shown = client.WaitFor("CreditsUpSellPopup(Clone)");
            Assert.Contains("freeCreditsAmountText \"50\"", shown);
            Assert.Contains("priceText \"$5.00\"", shown);
            client.Do("click closeButton");
            client.WaitFor("getMoreButton [button]");

            client.Do("click upBetButton");
            client.Do("click dealButton");
            Assert.Contains("more Credits!", client.WaitFor("NotEnoughPopup(Clone)"));
            Assert.Null(Holder(client).Round);
            client.Do("call NotEnoughPopup.OnOKButtonClicked");
            client.WaitFor("EarnCreditsPopup(Clone)");
        }
    }

    [Fact]
    public void AnAdServerAnsweringNothingOrNoVastFailsTheRequestAndClosesItsSpinner()
    {
        using (Client client = Guest())
        {
            File.WriteAllText(Path.Combine(client.Data, "earn.json"), "{\"ads\": []}");
            GALROREL.I.Ads.ShowWatchEarnVideo();
            Player.RunFor(2f);
            Assert.DoesNotContain("SpinnerPopup", client.Show());

            GALROREL.I.Settings.Settings.Ads.VastTag = client.Server.Url + "/health/check";
            GALROREL.I.Ads.ShowWatchEarnVideo();
            Player.RunFor(2f);
            Assert.DoesNotContain("SpinnerPopup", client.Show());
        }
    }

    [Fact]
    public void VastAWrapperWithoutCreativesLeadsToAnInLineAdWithoutClicksOrTrackingTimedInMilliseconds()
    {
        Vast vast = VastParser.Parse("<VAST version=\"2.0\"><Ad><Wrapper><VASTAdTagURI>http://ads/inline</VASTAdTagURI>"
            + "<Impression>http://ads/wrapper</Impression></Wrapper></Ad></VAST>");
        vast.Ad.Wrapper.Vast = VastParser.Parse("<VAST version=\"2.0\"><Ad><InLine><Impression>http://ads/inline</Impression>"
            + "<Creatives><Creative><Linear><Duration>00:00:15.500</Duration></Linear></Creative></Creatives></InLine></Ad></VAST>");
        Assert.Equal(15, vast.getLinearAd().Duration.TotalSeconds);
        Assert.Equal(2, new VastEvents(vast).getEvent("impression").Length);
        Assert.Null(new GameObject().AddComponent<VastAdProvider>().getClickThroughUrl(vast));
    }

    [Fact]
    public void VastTheWrapperLeadsToTheInLineAdWhoseEventsJoinTheWrappers()
    {
        using (StandInServer server = StandInServer.Start())
        using (var http = new HttpClient())
        {
            Vast wrapper = VastParser.Parse(http.GetStringAsync(server.Url + "/vast?player=1&placement=WatchAndEarn").Result);
            Assert.Equal(server.Url + "/vast/inline?player=1&placement=WatchAndEarn", wrapper.Ad.Wrapper.VastAdTagUri);
            Assert.Null(wrapper.getLinearAd());

            wrapper.Ad.Wrapper.Vast = VastParser.Parse(http.GetStringAsync(wrapper.Ad.Wrapper.VastAdTagUri).Result);
            VastLinearAd ad = wrapper.getLinearAd();
            Assert.Equal(15, ad.Duration.TotalSeconds);
            Assert.Equal(server.Url + "/vast/media/standin-ad-1.mp4", ad.getMediaFile().Url);
            Assert.Equal(server.Url + "/vast/click?ad=1", ad.VideoClicks.ClickThrough);
            var events = new VastEvents(wrapper);
            Assert.Equal(2, events.getEvent("impression").Length);
            Assert.Equal(2, events.getEvent("start").Length);
            Assert.Single(events.getEvent("clickTracking"));
        }
    }
}
