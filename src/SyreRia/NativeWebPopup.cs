/*
 * Base popup for content shown in the platform's native web view. OpenUrl asks the platform to
 * open a page. While the popup is enabled it listens to the platform's web-view message,
 * load-begin and closed events and routes them to virtual process methods that subclasses
 * override. processMessage dispatches on the message path to built-in close, ping and analytics
 * handlers and reports whether it recognised the command, so subclasses can try their own commands
 * after the base call. On disable it unsubscribes and closes the web view, unless the web view
 * itself reported the close.
 */
using RalviDor;
using Newtonsoft.Json;
using UnityEngine;

namespace SyreRia
{
    public class NativeWebPopup : AbstractPopup
    {
        /// <summary>
        /// Set once the platform reports that the web view closed, so OnDisable does not ask it to
        /// close again.
        /// </summary>
        private bool nativeClose;

        protected virtual void OpenUrl(string url)
        {
            GALROREL.I.Platform.OpenWebView(url);
        }

        /// <summary>
        /// Returns true only for the three built-in commands; any other path returns false and
        /// nothing is done.
        /// </summary>
        protected virtual bool processMessage(WebViewMessage message)
        {
            var command = message.Path;
            var resolved = false;
            Debug.Log("Popup Command " + command);
            switch (command)
            {
                case "close":
                    resolved = true;
                    processClose();
                    break;
                case "ping":
                    resolved = true;
                    processPing(message);
                    break;
                case "analytics":
                    resolved = true;
                    processAnalytics(message);
                    break;
            }
            return resolved;
        }

        protected virtual void processLoadBegin(WebViewMessage message)
        {
        }

        protected virtual void processClose()
        {
        }

        protected virtual void processPing(WebViewMessage message)
        {
            GALROREL.I.Session.UpdateSessionIdle();
        }

        protected virtual void processAnalytics(WebViewMessage message)
        {
            // The analytics payload is read from the message's "data" argument.
            var data = getCommandData<RCAnalyticsData>(message);
            GALROREL.I.Analytics.TrackEvent(data.EventName, data.Data, data.Value, data.Data2, data.Value2);
        }

        /// <summary>
        /// Reads the "data" argument, URL-unescapes it and deserializes the resulting JSON text
        /// into T. Returns null when the argument is absent.
        /// </summary>
        protected virtual T getCommandData<T>(WebViewMessage message) where T : WebPopupData
        {
            if (message.Args.ContainsKey("data"))
            {
                var serializedData = WWW.UnEscapeURL(message.Args["data"]);
                Debug.Log("Parsing Data " + serializedData);
                return JsonConvert.DeserializeObject<T>(serializedData);
            }
            return null;
        }

        #region Native WebView Events

        private void onWebViewLoadBegin(WebViewMessage webViewMessage)
        {
            processLoadBegin(webViewMessage);
        }

        private void onWebViewMessage(WebViewMessage webViewMessage)
        {
            processMessage(webViewMessage);
        }

        /// <summary>
        /// processClose runs first, and then the close is marked as coming from the web view so
        /// that OnDisable skips CloseWebView.
        /// </summary>
        private void onWebViewClosed()
        {
            processClose();
            nativeClose = true;
        }

        #endregion

        #region IPopup

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable means web-view events reach this popup
        /// only while it is enabled.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            GALROREL.I.Platform.OnWebViewMessage += onWebViewMessage;
            GALROREL.I.Platform.OnWebViewBeginLoad += onWebViewLoadBegin;
            GALROREL.I.Platform.OnWebViewClosed += onWebViewClosed;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            GALROREL.I.Platform.OnWebViewMessage -= onWebViewMessage;
            GALROREL.I.Platform.OnWebViewBeginLoad -= onWebViewLoadBegin;
            GALROREL.I.Platform.OnWebViewClosed -= onWebViewClosed;
            if (!nativeClose)
            {
                GALROREL.I.Platform.CloseWebView();
            }
        }
        #endregion
    }
}
