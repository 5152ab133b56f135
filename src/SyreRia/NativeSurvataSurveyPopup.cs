/*
 * Opens a Survata survey in the native web view and turns the page's messages into one of four
 * results for a handler supplied by the caller. Initialize builds the survey URL from the postal
 * code, the access token and the shared extra parameters, tracks a start event and opens the page.
 * processLoadBegin records when loading first begins. Messages that the base class leaves
 * unresolved are matched against the survey commands, and a completion that arrives sooner than
 * minimumSurveyTime seconds after that start is reported as a disqualification. Every result goes
 * through resolve, which calls the handler and then hides the popup.
 */
using System.Collections.Generic;
using RalviDor;
using UnityEngine;

namespace SyreRia
{
    public class NativeSurvataSurveyPopup : NativeWebPopup
    {
        private Handler handler;
        /// <summary>
        /// Minimum number of seconds between the first load-begin event and "surveyComplete" for
        /// the survey to count as a success. processMessage compares it against Time.time.
        /// </summary>
        private int minimumSurveyTime;
        /// <summary>
        /// Whole seconds of Time.time at the first load-begin event. The value -1 means no load has
        /// begun, so processLoadBegin sets it only once.
        /// </summary>
        private int surveyStartTime = -1;

        public delegate void Handler(Result result);

        public enum Result
        {
            Success,
            Fail,
            Disqualification,
            Skip
        }

        public override bool RequiresBackDrop
        {
            get { return true; }
        }

        public void Initialize(string surveyUrl, string accessToken, int minimumSurveyTime, string postalCode,
            Handler handler = null)
        {
            this.handler = handler;
            this.minimumSurveyTime = minimumSurveyTime;
            var parameters = new Dictionary<string, object>();

            // postalCode is added only when it is non-empty, but accessToken is always added as
            // given.
            if (!string.IsNullOrEmpty(postalCode))
            {
                parameters["postalCode"] = postalCode;
            }

            parameters["accessToken"] = accessToken;

            UrlUtil.ApplyFloInfo(parameters);

            GALROREL.I.Analytics.TrackEvent("Survey Started", "survey_type", "Survata");

            // UriBuilder keeps the scheme, host and path of surveyUrl, and setting Query replaces
            // any query it already had with the built parameters.
            var uri = new System.UriBuilder(surveyUrl);
            uri.Query = UrlUtil.GetQueryString(parameters);

            OpenUrl(uri.ToString());
        }

        protected override bool processMessage(WebViewMessage message)
        {
            Debug.Log("Got Here " + message.RawMessage);
            var command = message.Path;
            Debug.Log("Survey Message " + message.RawMessage);
            // The base class handles "close", "ping" and "analytics". The survey commands are
            // checked only when it reports the message unresolved, and any other command passes
            // through with no result.
            var resolved = base.processMessage(message);
            if (!resolved)
            {
                switch (command)
                {
                    case "surveyComplete":
                        // Example: with minimumSurveyTime 60 and surveyStartTime 10, a completion
                        // at Time.time 50 gives 40 < 60 and is a disqualification, while one at 75
                        // gives 65 and is a success.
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
            return false;
        }

        protected override void processLoadBegin(WebViewMessage message)
        {
            base.processLoadBegin(message);
            // Later load-begin events leave the first start time in place, so the elapsed check
            // measures from the first load.
            if (surveyStartTime < 0)
            {
                surveyStartTime = (int) Time.time;
            }
        }

        protected override void processClose()
        {
            base.processClose();
            // A close that arrives without a survey command is reported as Skip.
            resolve(Result.Skip);
        }

        /// <summary>
        /// The handler, when one is set, is invoked before Hide is called.
        /// </summary>
        protected void resolve(Result result)
        {
            if (handler != null)
            {
                handler(result);
            }

            Hide();
        }
    }
}
