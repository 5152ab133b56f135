/*
 * Runs a survey in a UniWebView and reports either Success or Skip. Initialize shows the survey's
 * token and reward-point payout, builds the URL from the token, game code and shared parameters,
 * logs a start event and loads the page. Success is detected in two ways: a page load whose URL
 * contains uniwebview/complete, or a complete message the base class leaves unhandled. Both go
 * through surveySuccess, which logs the event and resolves. The close button and a close message
 * from the page both report Skip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class TypeFormSurveyPopup : WebPopup
    {
        public enum Result { Success, Skip };

        public delegate void Handler(Result result);

        [SerializeField]
        private RectTransform header;
        [SerializeField]
        private EarnView earnView;
        [SerializeField]
        private Button closeButton;

        protected UniWebView webView;
        private string surveyURL;
        private Handler handler;

        private TypeFormSurvey survey;

        public void Initialize(string surveyUrl, string accessToken, string gameCode, TypeFormSurvey survey, Handler handler = null)
        {
            this.survey = survey;
            this.handler = handler;
            // survey must not be null, because its payout fields are read immediately.
            earnView.SetEarns(survey.CompleteTokens, survey.CompleteRewardPoints);

            Dictionary<string, object> urlParams = new Dictionary<string, object>();
            urlParams["accessToken"] = accessToken;
            urlParams["game"] = gameCode;
            urlParams["header"] = true;
            UrlUtil.ApplyFloInfo(urlParams);

            UriBuilder uriBuilder = new UriBuilder(surveyUrl);
            uriBuilder.Query = UrlUtil.GetQueryString(urlParams);
            surveyURL = uriBuilder.ToString();

            GALROREL.I.Analytics.TrackEvent("Survey Started", "survey_type", "TypeForm", "survey_name", survey.Name);
            webView.url = uriBuilder.ToString();
            webView.OnReceivedMessage += onSurveysPopupMessage;
            webView.OnLoadBegin += onLoadBegin;
            webView.Load();
        }

        private void surveySuccess()
        {
            GALROREL.I.Analytics.TrackEvent("Survey Success", "survey_type", "TypeForm", "survey_name", survey.Name);
            resolve(Result.Success);
        }

        /// <summary>
        /// Closing from inside the page counts as Skip.
        /// </summary>
        protected override void processClose(UniWebViewMessage message)
        {
            base.processClose(message);
            resolve(Result.Skip);
        }

        private void onLoadBegin(UniWebView webView, string loadedUrl)
        {
            // The marker must appear after the first character. For example, a URL ending in
            // /uniwebview/complete matches.
            if (loadedUrl.IndexOf("uniwebview/complete") > 0)
            {
                surveySuccess();
            }
        }

        private void onSurveysPopupMessage(UniWebView webView, UniWebViewMessage message)
        {
            Debug.Log("Got Here " + message.rawMessage);

            string path = message.path;

            Debug.Log("Survey Message " + message.rawMessage);
            if (!processMessage(message))
            {
                switch (path)
                {
                    // Paths other than complete are ignored.
                    case "complete":
                        surveySuccess();
                        break;
                }
            }
        }

        private void onCloseButtonClicked()
        {
            resolve(Result.Skip);
        }

        protected virtual void initializePopup()
        {
            webView = gameObject.AddComponent<UniWebView>();
            webView.SetBackgroundColor(new Color(1f, 1f, 1f, 0));
            webView.autoShowWhenLoadComplete = true;
        }

        /// <summary>
        /// The handler is optional, and the popup hides either way.
        /// </summary>
        protected void resolve(Result result)
        {
            if (handler != null)
            {
                handler(result);
            }
            Hide();
        }

        /// <summary>
        /// Scales the margins and header height from Screen pixels to web-view pixels the same way
        /// for every edge: height ratio for top and bottom, width ratio for left and right.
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
        /// Creates the web view here so it exists before Initialize loads the survey.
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
