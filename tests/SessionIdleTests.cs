using System.Linq;
using System.Reflection;
using SyreRia;
using UnityEngine;
using Xunit;

[Collection("Player")]
public class SessionIdleTests
{
    class Popups : AbstractPopupsManager
    {
        public GameObject Container;

        protected override GameObject popupsContainer { get { return Container; } }
    }

    [Fact]
    public void AnIdlePlayerIsWarnedAtTheWarningTimeAndLosesTheSessionAtTheCloseTime()
    {
        // The application's services without its boot (that needs the server), and the popups.
        var appObject = new GameObject("GALROREL");
        appObject.SetActive(false);
        Player.Send(appObject.AddComponent<GALRORELApplication>(), "Awake");
        var popups = new GameObject("Facade").AddComponent<Popups>();
        popups.Container = new GameObject("PopupsContainer");
        popups.Container.AddComponent<UnityEngine.UI.Image>();

        // Settings and a guest session as the server would give them.
        var settings = new SettingsResponse { Settings = new Settings { IdleWarningTime = 6, IdleSessionCloseTime = 9 } };
        typeof(SettingsService).GetField("settingsResponse", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(GALROREL.I.Settings, settings);
        var guest = new AuthResponse { ConnectedAccount = new User { AuthorizationStatus = "GUEST" }, AccessToken = "guest-token" };
        typeof(SessionService).GetMethod("startSession", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(GALROREL.I.Session, new object[] { guest });

        try
        {
            Player.RunFor(5.5f);
            Assert.Null(shownAlert());

            Player.RunFor(1f);
            Assert.Contains("haven't been active", shownAlert().AlertText.text);

            // "YES": the full time again.
            shownAlert().OnOKButtonClicked();
            Player.RunFor(8.5f);
            Assert.True(GALROREL.I.Session.HasSession);

            Player.RunFor(1f);
            Assert.False(GALROREL.I.Session.HasSession);
            Assert.False(GALROREL.I.Session.HasCachedSession);
        }
        finally
        {
            foreach (GameObject root in new[] { appObject, popups.gameObject, popups.Container })
            {
                Object.Destroy(root);
            }
            Player.Frame();
        }
    }

    private static AlertPopup shownAlert()
    {
        return Object.FindObjectsOfType<AlertPopup>().FirstOrDefault(p => p.gameObject.activeInHierarchy);
    }
}
