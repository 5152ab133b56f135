/*
 * Shows a survey in a UniWebView and turns its messages into a Result for the caller. Awake
 * creates the web view, Initialize builds the survey URL from the token, postal code and shared
 * parameters and loads it, and Start fits the view below the header. The first page load records
 * the start time. A surveyComplete message counts as Success only if at least minimumSurveyTime
 * seconds have passed; otherwise it counts as Disqualification. Idle handling is switched off
 * while the popup is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class SurvataSurveyPopup : WebPopup
    {
        public enum Result { Success, Fail, Disqualification, Skip };

        public delegate void Handler(Result result);

        [SerializeField]
        private RectTransform header;
        [SerializeField]
        private EarnView earnView;
        [SerializeField]
        private Button closeButton;

        protected UniWebView webView;
        private Handler handler;
        private int minimumSurveyTime;
        /// <summary>
        /// A value of -1 means no page has started loading yet.
        /// </summary>
        private int surveyStartTime = -1;

        public void Initialize(string surveyUrl, string accessToken, int minimumSurveyTime, string postalCode, int tokensToEarn, int rpsToEarn, Handler handler = null)
        {
            this.handler = handler;
            this.minimumSurveyTime = minimumSurveyTime;
            earnView.SetEarns(tokensToEarn, rpsToEarn);

            Dictionary<string, object> urlParams = new Dictionary<string, object>();
            if (!string.IsNullOrEmpty(postalCode))
            {
                urlParams["postalCode"] = postalCode;
            }
            urlParams["accessToken"] = accessToken;
            urlParams["ping"] = false;
            urlParams["header"] = true;
            // Adds the shared parameters to the same dictionary before it is turned into the query
            // string.
            UrlUtil.ApplyFloInfo(urlParams);

            GALROREL.I.Analytics.TrackEvent("Survey Started", "survey_type", "Survata");

            UriBuilder uriBuilder = new UriBuilder(surveyUrl);
            uriBuilder.Query = UrlUtil.GetQueryString(urlParams);
            // Uses the webView created in Awake, so Initialize must be called after Awake.
            webView.url = uriBuilder.ToString();
            webView.OnReceivedMessage += onSurveysPopupMessage;
            webView.OnLoadBegin += onLoadBegin;
            webView.Load();
        }

        private void onSurveysPopupMessage(UniWebView webView, UniWebViewMessage message)
        {
            Debug.Log("Got Here " + message.rawMessage);

            string path = message.path;

            Debug.Log("Survey Message " + message.rawMessage);
            // The base class gets the first chance at each message. Only messages it leaves
            // unhandled reach the switch, and unknown paths are ignored.
            if (!processMessage(message))
            {
                switch (path)
                {
                    case "surveyComplete":
                        // Example: a start at 12.7 s is stored as 12, so completing at 40.2 s with
                        // a 30 s minimum gives 28.2 < 30 and a Disqualification. If no load ever
                        // began, the -1 start adds one second to the elapsed time.
                        if (Time.time - surveyStartTime < minimumSurveyTime)
                        {
                            resolve(Result.Disqualification);
                            GALROREL.I.Analytics.TrackEvent("Survey Disqualification", "survey_type", "Survata");
                        }
                        else
                        {
                            resolve(Result.Success);
                            GALROREL.I.Analytics.TrackEvent("Survey Success", "survey_type", "Survata");
                        }
                        break;
                    case "surveyFail":
                        GALROREL.I.Analytics.TrackEvent("Survey Not Available", "survey_type", "Survata");
                        resolve(Result.Fail);
                        break;
                    case "surveySkip":
                        GALROREL.I.Analytics.TrackEvent("Survey Skip", "survey_type", "Survata");
                        resolve(Result.Skip);
                        break;
                }
            }
        }

        private void onLoadBegin(UniWebView webView, string loadedUrl)
        {
            // Only the first load counts, so later navigation inside the survey does not reset the
            // timer.
            if (surveyStartTime < 0)
            {
                surveyStartTime = (int)Time.time;
            }
        }

        protected override void processClose(UniWebViewMessage message)
        {
            base.processClose(message);
            // A close message from the page counts as Success.
            resolve(Result.Success);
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
        /// Converts the popup's margins from Screen pixels to web-view pixels and adds the header's
        /// height to the top inset. Example: a height ratio of 0.5, a top margin of 100 and a
        /// header of 80 give a top inset of 90. Left and right use the width ratio. With no
        /// margins, the insets stay unchanged.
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

        protected void resolve(Result result)
        {
            if (handler != null)
            {
                handler(result);
            }
            Hide();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Idle stays off while the survey is on screen, and OnDisable turns it back on.
            GALROREL.I.Session.SetIdleEnabled(false);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            GALROREL.I.Session.SetIdleEnabled(true);
        }


        protected override void Awake()
        {
            base.Awake();
            initializePopup();
        }

        protected override void Start()
        {
            base.Start();
            setViewSize();

            // The close button is optional.
            if (closeButton != null)
            {
                closeButton.onClick.AddListener(onCloseButtonClicked);
            }
        }
    }
}
