/*
 * Sends analytics events to Mixpanel and attaches a shared set of properties to each one: session
 * time, games played, balances, device details, venue details and login state. The constructor
 * registers platform and version super properties, and StartAnalytics adds the game name.
 * EnteredAppFresh arms SessionStart, which then runs only once and starts a new Mixpanel user.
 * Every public tracking call ends in the dictionary overload of TrackEvent. The event after a
 * "Session End" resets the static session counters before its properties are built.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SyreRia
{
    public class AnalyticsService : AbstractGalrorelService
    {
        private static AnalyticsService instance;

        /*
         * Methods
         * ------------------------------
         */
        public AnalyticsService() {
            // EnteredAppFresh and SetUserDetails read this flag to decide whether to write debug
            // logs.
            Mixpanel.EnableLogging = true;
            Mixpanel.Token = "YOUR_MIXPANEL_TOKEN";
            Mixpanel.SuperProperties.Add("platform", Application.platform.ToString());
            // version is static, so GetVersion and the client_version property of every event
            // share it across instances.
            version = Config.Instance.ClientVersion;
        }

        public void StartAnalytics(string gameName) {
            Mixpanel.SuperProperties.Add("game", gameName);
        }

        private static float sessionStartTime;
        private static int gamesPlayed = 0;
        /// <summary>
        /// While true, the next EnteredAppFresh call only clears this flag and does not arm a new
        /// session.
        /// </summary>
        private bool enteredAppFromPending = false;
        /// <summary>
        /// Starts true, so the first SessionStart call goes through without an EnteredAppFresh call
        /// beforehand.
        /// </summary>
        private bool enteredAppFresh = true;
        private static string version = string.Empty;
        private static string sessionEndSource = string.Empty;

        private static string lastEvent = string.Empty;

        


        public void SessionStart(bool welcomepopup) {
            if (!enteredAppFresh)
                return;
            enteredAppFresh = false;

            // Without a session the user id is -1, which is also the id used for the anonymous
            // user after a session end.
            long id = GALROREL.I.Session.HasSession ?  GALROREL.I.Session.ConnectedAccount.Id : -1;
            
            Mixpanel.CreateNewUser(id);

            // Time.time is seconds since startup. session_time is the truncated difference, so a
            // start at 12.5 and an event at 100.9 report 88.
            sessionStartTime = Time.time;
            gamesPlayed = 0;
            
            TrackEvent("Session Started");
            
            if(welcomepopup)
                TrackEvent("Show Welcome Popup");
        }

        public void StartGame() {
            gamesPlayed++;
        }

        public void SessionComplete() {
            TrackEvent("Session End", new object[] {"source_end", sessionEndSource});
        }

        public void SetSessionEndSource(string source) {
            sessionEndSource = source;
        }

        public string GetVersion() {
            return version;
        }

        /// <summary>
        /// EnteredAppFresh(true) arms a session and marks pending. The next call only clears
        /// pending and leaves enteredAppFresh as it is. The call after that arms a session again.
        /// </summary>
        public void EnteredAppFresh(bool pending) {
            if (enteredAppFromPending) {
                enteredAppFromPending = false;
                return;
            }

            enteredAppFromPending = pending;
            enteredAppFresh = true;

            if (Mixpanel.EnableLogging)
                Debug.Log("EnteredApp");
        }

        public void TokensGained(int amt, string source) {
            // Zero or negative amounts send no event. The five sibling methods below apply the
            // same rule.
            if (amt <= 0) return;
            TrackEvent("Tokens Gained", new object[] {"amount", amt, "source", source});
        }

        public void RPGained(int amt, string source) {
            if (amt <= 0) return;
            TrackEvent("Reward Points Gained", new object[] {"amount", amt, "source", source});
        }
        
        public void CreditsGained(int amt, string source) {
            if (amt <= 0) return;
            TrackEvent("Credits Gained", new object[] {"amount", amt, "source", source});
        }

        public void TokensSpent(int amt, string source) {
            if (amt <= 0) return;
            TrackEvent("Tokens Spent", new object[] {"amount", amt, "source", source});
        }

        public void RPSpent(int amt, string source) {
            if (amt <= 0) return;
            TrackEvent("Reward Points Spent", new object[] {"amount", amt, "source", source});
        }
        
        public void CreditsSpent(int amt, string source) {
            if (amt <= 0) return;
            TrackEvent("Credits Spent", new object[] {"amount", amt, "source", source});
        }

        /// <summary>
        /// Without a session nothing is sent to Mixpanel. Otherwise, createAlias links the account
        /// id as an alias, and when it is false the id becomes the distinct id.
        /// </summary>
        public void SetUserDetails(bool createAlias) {
            long id = GALROREL.I.Session.HasSession ? GALROREL.I.Session.ConnectedAccount.Id : -1;
            if (Mixpanel.EnableLogging)
                Debug.Log("Set User Details" + id);

            if (id == -1)
                return;

            if (createAlias) {
                Mixpanel.CreateAlias(id.ToString());
            }
            else {
                Mixpanel.DistinctID = id.ToString();
            }
        }

        public void TrackEvent(string mixevent, Dictionary<string, object> vars) {
            long id = GALROREL.I.Session.HasSession ? GALROREL.I.Session.ConnectedAccount.Id : -1;

            // The first event after "Session End" starts a fresh anonymous session before its
            // properties are built, so it reports num_games 0 and a session_time near 0.
            if (lastEvent == "Session End") {
                sessionStartTime = Time.time;
                gamesPlayed = 0;

                Mixpanel.CreateNewUser(-1);
            }

            // Dictionary.Add throws ArgumentException on a repeated key, so caller keys in vars
            // must not reuse any of these names or the conditional ones added below.
            var props = new Dictionary<string, object>() {
                { "reward_points", GALROREL.I.Session.HasSession ? GALROREL.I.Session.ConnectedAccount.RewardPoints : 0 },
                { "num_games", gamesPlayed },
                { "session_time", (int)(Time.time - sessionStartTime) },
                { "client_version", version },
                { "player_id", id },
                { "dev", Config.CurrentUrlConfig == Config.UrlConfig.Development ? 1 : 0 },
                { "device_serial", GALROREL.I.Platform.AppInfo.DeviceSerial },
                { "os_version", SystemInfo.operatingSystem },
                { "device_model", SystemInfo.deviceModel },
                { "open_tab", GALROREL.I.Orders.IsTabOpened }
            };

            FloInfo floInfo = GALROREL.I.Flo.Info;
            // Venue fields are added only when they are non-empty, so events outside a venue leave
            // those keys out entirely.
            if (floInfo != null) {
				if (!string.IsNullOrEmpty (floInfo.TerminalName))
                	props.Add("terminal_name", floInfo.TerminalName);
				
				if (!string.IsNullOrEmpty (floInfo.VenueId))
                	props.Add("venue_id", floInfo.VenueId);
				
				if (!string.IsNullOrEmpty (floInfo.VenueName)) 
                	props.Add("venue_name", floInfo.VenueName);
				
				if (!string.IsNullOrEmpty (floInfo.TableNumber)) 
                	props.Add("table_number", floInfo.TableNumber);
            }
            
            // Only one balance is reported: credits when the soft currency is CREDITS, otherwise
            // tokens, and 0 without a session.
            if(GALROREL.I.Account.CurrentSoftCurrency == Currency.CREDITS){
                props.Add("credits", GALROREL.I.Session.HasSession ? GALROREL.I.Session.ConnectedAccount.Credits : 0);
            } else {
                props.Add("tokens", GALROREL.I.Session.HasSession ? GALROREL.I.Session.ConnectedAccount.Tokens : 0);
            }

            if(GALROREL.I.Session.HasSession){
                props.Add("logged_in", !(GALROREL.I.Session.ConnectedAccount.IsGuest));
            }

            foreach (string key in vars.Keys) {
                props.Add(key, vars[key]);
            }

            Mixpanel.SendEvent(mixevent, props, null);
            // lastEvent is recorded after sending, so the session reset above takes effect on the
            // following call, not on "Session End" itself.
            lastEvent = mixevent;
        }

        /// <summary>
        /// Arguments are read as key/value pairs. With five arguments the loop runs at i=0 and i=2,
        /// builds two entries and drops the fifth.
        /// </summary>
        public void TrackEvent(string mixevent, params object[] args) {
            Dictionary<string, object> props = new Dictionary<string, object>();

            for (int i = 0; i < args.Length - 1; i+= 2) {
                props.Add(args[i].ToString(), args[i + 1]);
            }

            TrackEvent(mixevent, props);
        }
    }
}
