/*
 * Shows the official rules page named in settings in a UniWebView and handles its messages until
 * the popup closes. Awake creates the web view with a loading spinner, Initialize loads the URL
 * and subscribes to messages, and Start sets the insets below the header and wires the optional
 * close button. Messages go to the base class first. An unhandled amoe message updates the
 * connected user and resyncs the balance when its client id matches the signed-in account. A close
 * message from the page or the close button calls the handler and hides the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class TermsConditionsPopup : WebPopup
    {
        public delegate void Handler();

        protected UniWebView webView;

        private Handler handler;

        [SerializeField]
        private RectTransform header;

        [SerializeField]
        private Button closeButton;

        public void Initialize(Handler handler)
        {
            this.handler = handler;

            UriBuilder uriBuilder = new UriBuilder(getRulesUrl());

            webView.url = uriBuilder.ToString();
            webView.OnReceivedMessage += onTermsConditionMessage;
            webView.Load();
        }

        private string getRulesUrl()
        {
            Settings settings = GALROREL.I.Settings.Settings;
            return settings.Legal.OfficialRulesUrl;
        }

        protected override void processClose(UniWebViewMessage message)
        {
            base.processClose(message);
            resolve();
        }

        protected void processAmoe(UniWebViewMessage message)
        {
            // Reads the message payload as AmoeData through the base class helper.
            AmoeData data = getCommandData<AmoeData>(message);
            Debug.Log("AMOEEEEE " + data.Client.Id + "  " + data.Client.Email);
            // Data for any other account is ignored.
            if (GALROREL.I.Session.ConnectedAccount.Id == data.Client.Id)
            {
                GALROREL.I.Session.UpdateConnectedUser(data.Client);
                GALROREL.I.Account.SyncBalance(BalanceUpdateVisual.ShowAnimated, 0.3f);
            }
        }

        private void onTermsConditionMessage(UniWebView webView, UniWebViewMessage message)
        {
            string path = message.path;
            Debug.Log("TC Message " + message.rawMessage);
            if (!processMessage(message))
            {
                // Paths other than amoe are ignored.
                switch (path)
                {
                    case "amoe":
                        processAmoe(message);
                        break;
                }
            }
        }


        private void onCloseButtonClicked()
        {
            resolve();
        }

        protected void resolve()
        {
            if (handler != null)
            {
                handler();

            }
            Hide();
        }

        protected virtual void initializePopup()
        {
            webView = gameObject.AddComponent<UniWebView>();
            webView.SetBackgroundColor(new Color(1f, 1f, 1f, 0));
            webView.autoShowWhenLoadComplete = true;
            webView.SetShowSpinnerWhenLoading(true);
            webView.SetSpinnerLabelText("Loading...");
        }

        /// <summary>
        /// The top inset is the popup's top margin plus the header height, both scaled from Screen
        /// pixels to web-view pixels by the height ratio. Left and right use the width ratio.
        /// </summary>
        private void setViewSize()
        {
            Margins margins = TransformUtils.GetMarginsForRect(transform as RectTransform);
            if (margins != null)
            {
                Canvas canvas = TransformUtils.FindCanvas(transform);
                Rect headerRect = TransformUtils.GetScreenRect(header, canvas);
                float heightRatio = (float)UniWebViewHelper.screenHeight / (float)Screen.height;
                float widthRatio = (float)UniWebViewHelper.screenWidth / (float)Screen.width;
                webView.insets = new UniWebViewEdgeInsets((int)(heightRatio * margins.t + heightRatio * headerRect.height), (int)(margins.l * widthRatio), (int)(margins.b * heightRatio), (int)(margins.r * widthRatio));
            }
        }

        /// <summary>
        /// The web view must exist before Initialize sets its URL.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            initializePopup();
        }

        protected override void Start()
        {
            base.Start();
            setViewSize();

            if (closeButton != null)
            {
                closeButton.onClick.AddListener(onCloseButtonClicked);
            }
        }
    }
}
