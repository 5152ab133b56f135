/*
 * Bridges the Unity game and the native platform. Outgoing calls for ads, web views and single-app
 * mode go to an Android connector that Awake creates. Incoming platform messages arrive as JSON or
 * raw strings on the Handle methods. Each handler parses its payload, updates shared services
 * where needed, and then raises the matching event if anyone has subscribed. The app-open info is
 * the only state kept here: Initialize restores it from preferences, and HandleOpenUrl replaces
 * and persists it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using UnityEngine;

namespace SyreRia
{

    public class PlatformService : BaseMonoBehaviour, IGalrorelService
    {

        public delegate void OpenUrlDelegate(AppOpenInfo response);
        public delegate void GuidedModeDelegate(GuidedModeInfo response);
        public delegate void WebViewMessageDelegate(WebViewMessage message);
        public delegate void WebViewCloseDelegate();
        public delegate void WebViewBeginLoadDelegate(WebViewMessage message);

        /// <summary>
        /// Set only in Awake, and every forwarding method below dereferences it, so none of them
        /// may be called before Awake has run.
        /// </summary>
        private AbstractPlatformConnector connector;
        /// <summary>
        /// Starts as an empty instance so AppInfo is non-null before Initialize or an open-url
        /// message. A restored value carries only DeviceSerial, because that is all
        /// PreferencesService stores.
        /// </summary>
        private AppOpenInfo appInfo = new AppOpenInfo();

        public event GuidedModeDelegate OnGuidedModeEnter;
        public event GuidedModeDelegate OnGuidedModeExit;
        public event OpenUrlDelegate OnOpenUrl;
        public event WebViewMessageDelegate OnWebViewMessage;
        public event WebViewBeginLoadDelegate OnWebViewBeginLoad;
        public event WebViewCloseDelegate OnWebViewClosed;

        public virtual void Initialize()
        {
            // Restores only if the device serial key exists, so a fresh install keeps the empty
            // default.
            if (GALROREL.I.Prefs.HasAppOpenInfo())
            {
                appInfo = GALROREL.I.Prefs.GetAppOpenInfo();
            }
        }

        public virtual void Clear()
        {
        }

        protected void initializeConnector()
        {
            connector = new AndroidPlatformConnector();
        }

        public void SetSingleAppModeEnabled(bool enabled)
        {
            connector.SetSingleAppModeEnabled(enabled);
        }

        public void ShowWatchEarnVideoAd(TorrentialAdCompany company, int claimActivationTime, int rewardTokens, string vastTag)
        {
            connector.ShowWatchEarnVideoAd(company, claimActivationTime, rewardTokens, vastTag);
        }

        public void ShowIdleAd(TorrentialAdCompany company, int duration, int availableTime, string vastTag)
        {
            connector.ShowIdleAd(company, duration, availableTime, vastTag);
        }

        public void ShowInterstitialAd(TorrentialAdCompany company, int skipTime, string vastTag)
        {
            connector.ShowInterstitialAd(company, skipTime, vastTag);
        }

        public void ShowPregameAd(TorrentialAdCompany company, int skipTime, string vastTag)
        {
            connector.ShowPregameAd(company, skipTime, vastTag);
        }

        public void ClearWebCache()
        {
            connector.ClearWebCache();
        }
        public void OpenWebView(string url)
        {
            connector.OpenWebView(url);
        }

        public void CloseWebView()
        {
            connector.CloseWebView();
        }

        public AppOpenInfo AppInfo
        {
            get
            {
                return appInfo;
            }
        }

        /// <summary>
        /// The order of steps matters. The payload replaces appInfo, single-app mode is switched
        /// on, its access token is handed to Flo as pending auth, and the info is persisted, all
        /// before subscribers are notified.
        /// </summary>
        public void HandlePlatformOpenUrl(string data)
        {
            appInfo = JsonConvert.DeserializeObject<AppOpenInfo>(data);

            SetSingleAppModeEnabled(true);
            GALROREL.I.Flo.SetPendingAuth(appInfo.AccessToken);

            GALROREL.I.Prefs.SaveAppOpenInfo(appInfo);

            if (OnOpenUrl != null)
            {
                OnOpenUrl(appInfo);
            }
        }

        public void HandleGuidedModeEnter(string data)
        {
            Debug.Log("Guided mode enter " + data);

            // Entering guided mode is reported to analytics with false before the payload is
            // parsed and forwarded.
            GALROREL.I.Analytics.EnteredAppFresh(false);

            GuidedModeInfo info = JsonConvert.DeserializeObject<GuidedModeInfo>(data);

            if (OnGuidedModeEnter != null)
            {
                OnGuidedModeEnter(info);
            }
        }

        public void HandleGuidedModeExit(string data)
        {
            Debug.Log("Guided mode exit " + data);

            GuidedModeInfo info = JsonConvert.DeserializeObject<GuidedModeInfo>(data);

            if (OnGuidedModeExit != null)
            {
                OnGuidedModeExit(info);
            }
        }

        public void HandleAnalyticsEvent(string data)
        {
            string eventName = "";
            // The payload is a flat JSON object whose "event" member names the event. For example,
            // {"event":"x","a":1} tracks x with the parameters {a:1}.
            Dictionary<string, object> parameters = JsonConvert.DeserializeObject<Dictionary<string, object>>(data);

            // The event name is removed before tracking so it is not sent again as a parameter.
            // Payloads without it are dropped without any tracking.
            if (parameters.ContainsKey("event"))
            {
                eventName = parameters["event"] as string;
                parameters.Remove("event");
                GALROREL.I.Analytics.TrackEvent(eventName, parameters);
            }
        }

        public void HandleAdViewComplete(string data)
        {
            // Looks up the ad provider in the scene on each call; if none is present, the
            // completion is ignored.
            AolAdProvider aolAdProvider = FindObjectOfType<AolAdProvider>();
            if (aolAdProvider != null)
            {
                aolAdProvider.HandleAdViewComplete(data);
            }
        }

        public void HandleWebViewBeginLoad(string data)
        {
            // The raw string is wrapped in a WebViewMessage and passed to subscribers before it is
            // logged. With no subscribers it is only logged.
            WebViewMessage message = new WebViewMessage(data);
            if (OnWebViewBeginLoad != null)
            {
                OnWebViewBeginLoad(message);
            }
            Debug.Log("Unity Handle web view begin load: " + data);
        }

        public void HandleWebViewMessage(string data)
        {
            WebViewMessage message = new WebViewMessage(data);
            if (OnWebViewMessage != null)
            {
                OnWebViewMessage(message);
            }
            Debug.Log("Unity Handle web view message: " + data);
        }

        public void HandleWebViewClose()
        {
            if (OnWebViewClosed != null)
            {
                OnWebViewClosed();
            }
            Debug.Log("Unity Handle web view closed");
        }

        private NameValueCollection parseQuery(string query)
        {
            NameValueCollection parameters = new NameValueCollection();
            if (query.Contains("?"))
            {
                query = query.Substring(query.IndexOf('?') + 1);
            }

            foreach (string pair in Regex.Split(query, "&"))
            {
                int equalsIndex = pair.IndexOf('=');
                string name = WWW.UnEscapeURL(pair.Substring(0, equalsIndex));
                string value = WWW.UnEscapeURL(pair.Substring(equalsIndex + 1));

                parameters.Add(name, value);
            }

            return parameters;
        }

        protected override void Awake()
        {
            // Base setup runs first and the connector is created after it, so forwarding calls
            // work from Awake onward.
            base.Awake();
            initializeConnector();
        }
    }
}
