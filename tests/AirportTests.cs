using System.IO;
using SyreRia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The airport screen's bottom bar, through the start's airport scene and the stand-in venue server.</summary>
[Collection("Player")]
public class AirportTests
{
    /// <summary>An airport client playing as a guest, launched by the host app with <paramref name="launch"/> (its
    /// open-URL JSON) when given.</summary>
    static Client Play(string launch)
    {
        var client = new Client(Mode.Airport);
        client.WaitFor("WelcomePopup(Clone)");
        if (launch != null) client.Do("call PlatformService.HandlePlatformOpenUrl " + launch);
        client.Do("toggle AgreeToggle on");
        client.Do("call WelcomePopup.OnPlayButtonClicked");
        client.WaitFor("tokensLabel \"1,000\"");
        return client;
    }

    static void OpenAssistance(Client client)
    {
        client.WaitFor("assistanceButton [button]");
        client.Do("click assistanceButton");
        Assert.Contains("callServerButton [button]", client.Show("BottomMenu"));
    }

    [Fact]
    public void TheFlightStatusFollowsTheFlightTheHostGivesAndRefreshes()
    {
        using (Client client = Play(null))
        {
            // The button itself: the nav bar's alternation makes its item interactable only half of the time.
            Button choose = GameObject.Find("chooseFlightButton").GetComponent<Button>();
            Assert.Contains("Tap to choose", client.Show("FlightStatusView"));
            Assert.True(choose.interactable);

            client.Do("call PlatformService.HandlePlatformOpenUrl {\"deviceSerial\":\"SN-1\",\"flight\":\"UA1542\"}");
            client.WaitFor("Flight EWR to SFO");
            Assert.False(choose.interactable);

            // A flight the venue server does not know: the bar asks for one again.
            client.Do("call PlatformService.HandlePlatformOpenUrl {\"deviceSerial\":\"SN-1\",\"flight\":\"XX1\"}");
            client.WaitFor("Tap to choose");
            Assert.True(choose.interactable);

            // The bar reloads the host's flight every two minutes.
            GALROREL.I.Platform.AppInfo.Flight = "DL408";
            Player.RunFor(121f);
            Assert.Contains("Flight EWR to ATL", client.Show("FlightStatusView"));

            // The bar hidden and shown again still follows the host.
            GameObject bar = GameObject.Find("BottomMenu");
            bar.SetActive(false);
            bar.SetActive(true);
            client.Do("call PlatformService.HandlePlatformOpenUrl {\"deviceSerial\":\"SN-1\",\"flight\":\"UA1542\"}");
            Assert.Contains("Flight EWR to SFO", client.WaitFor("Flight EWR to SFO", 5f));
        }
    }

    [Fact]
    public void TheTerminalMapShowsTheThemesMapOnlyOnceTheThemeLoaded()
    {
        // No device serial from the host: the theme plist is not found, and the map button does nothing.
        using (Client client = Play(null))
        {
            OpenAssistance(client);
            client.Do("click terminalMapButton");
            Player.RunFor(1f);
            Assert.Null(GameObject.Find("TerminalMapPopup(Clone)"));
        }
        using (Client client = Play("{\"deviceSerial\":\"SN-1\"}"))
        {
            OpenAssistance(client);
            client.Do("click terminalMapButton");
            client.WaitFor("TerminalMapPopup(Clone)");
            Image map = GameObject.Find("TerminalMapPopup(Clone)/mapImage").GetComponent<Image>();
            for (float end = Time.time + 10f; map.sprite == null && Time.time < end; ) Player.RunFor(0.2f);
            Assert.NotNull(map.sprite);
        }
    }

    [Fact]
    public void CallAServerSendsTheDevicesCallAndSaysSoOnlyWhenTheServerTookIt()
    {
        using (Client client = Play("{\"deviceSerial\":\"SN-1\"}"))
        {
            OpenAssistance(client);
            client.Server.FailOnce("/papi/order/callServer");
            client.Do("click callServerButton");
            Player.RunFor(1f);
            Assert.DoesNotContain("AlertPopup", client.Show());
            Assert.Empty(client.Server.ServerCalls);

            client.Do("click callServerButton");
            Assert.Contains("AlertText \"Your request has been sent\"", client.WaitFor("AlertPopup(Clone)"));
            Assert.Equal(new[] { "SN-1" }, client.Server.ServerCalls);
        }
    }

    [Fact]
    public void FeedbackOpensContactUsAndHomeLeavesForTheHostsAppWithTheSessionsInfo()
    {
        using (Client client = Play("{\"deviceSerial\":\"SN-1\",\"flight\":\"UA1542\"}"))
        {
            OpenAssistance(client);
            client.Do("click giveFeedbackButton");
            Assert.Contains("ContactUsPopup(Clone)", client.WaitFor("ContactUsPopup(Clone)"));

            // A tap on the bar outside the panel closes the panel; home asks the guest first.
            client.Do("click homeButton");
            Assert.DoesNotContain("callServerButton", client.Show("BottomMenu"));
            client.WaitFor("Create Account");
            client.Do("call ConfirmPopup.OnCancelButtonClicked");

            TextWriter screen = Player.Out;
            var printed = new StringWriter();
            Player.Out = printed;
            client.Do("call PlatformService.HandleGuidedModeExit {\"result\":0}");
            Player.RunFor(0.5f);
            Player.Out = screen;
            Assert.Contains("OpenURL galrorel://app/0?gameCode=blackjack", printed.ToString());
            Assert.Contains("&deviceSerial=SN-1", printed.ToString());
            Assert.Contains("&flight=UA1542", printed.ToString());
            Assert.False(GALROREL.I.Session.HasSession);
        }
    }
}
