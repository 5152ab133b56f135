using UnityEngine;
using Xunit;

public class SessionIdleTests
{
    [Fact]
    public void AnIdlePlayerIsWarnedAtTheWarningTimeAndLosesTheSessionAtTheCloseTime()
    {
        // settings.json: the warning after 120 s without a touch, the session closed after 150 s.
        using (var client = new Client())
        {
            client.WaitFor("WelcomePopup(Clone)");
            client.Do("toggle AgreeToggle on");
            client.Do("call WelcomePopup.OnPlayButtonClicked");
            client.WaitFor("tokensLabel \"1,000\"");

            Player.RunFor(115f);
            Assert.DoesNotContain("haven't been active", client.Show());
            Player.RunFor(6f);
            Assert.Contains("haven't been active", client.Show());

            // YES: the full time again.
            client.Do("call AlertPopup.OnOKButtonClicked");
            Player.RunFor(145f);
            Assert.DoesNotContain("WelcomePopup", client.Show());
            Player.RunFor(6f);
            Assert.Contains("WelcomePopup(Clone)", client.WaitFor("WelcomePopup(Clone)"));
        }
    }
}
