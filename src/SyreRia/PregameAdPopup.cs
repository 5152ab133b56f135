/*
 * Plays a pre-game video ad with a skip countdown and an optional click-through reward. Initialize
 * passes the ad data to the base ad popup, stores the timings and reward amounts, hides the skip
 * button and starts the video. Start then runs a coroutine that counts down to the skip point,
 * swaps the countdown for the skip button, and reports Skip once the video time has passed.
 * Clicking the video opens its page, and the first completed page load reports the click-through
 * and animates the reward. The handler returns whether the popup should hide; with no handler it
 * always hides.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class PregameAdPopup : AbstractAdPopup
    {
        [SerializeField] private Button skipButton;
        [SerializeField] private Text skipText;
        [SerializeField] private GameObject skipCountDownObject;

        private Handler handler;
        /// <summary>
        /// Seconds before skipping is allowed; Start caps this value at videoTime.
        /// </summary>
        private int skipActivationTime;
        private int videoTime;
        private int clickThroughRewardPoints;
        private int clickThroughTokens;

        /// <summary>
        /// If the handler returns false, the popup stays open after the result.
        /// </summary>
        public delegate bool Handler(Result result);

        public enum Result
        {
            Skip,
            ClickTrough
        }

        public void Initialize(int skipActivationTime, int videoTime, int clickThroughTokens, int clickThroughRewardPoints, string adUrl, string clickThroughUrl, int duration, VastEvents vastEvents, Handler handler = null)
        {
            base.Initialize(adUrl, clickThroughUrl, duration, vastEvents);
            this.handler = handler;
            this.skipActivationTime = skipActivationTime;
            this.videoTime = videoTime;
            this.clickThroughRewardPoints = clickThroughRewardPoints;
            this.clickThroughTokens = clickThroughTokens;
            clickTroughEarnItem.SetEarns(clickThroughTokens, clickThroughRewardPoints);
            // Arms the flag that onLoadComplete consumes on the next completed load.
            isFirstVideoClicked = true;
            hideSkipButton();
            ShowVideo();
        }

        /// <summary>
        /// Formats seconds as whole minutes and two-digit seconds, so 75 becomes "1:15" and 5
        /// becomes "0:05".
        /// </summary>
        private void SetTime(int remainingTime)
        {
            var t = TimeSpan.FromSeconds(remainingTime);
            skipText.text = string.Format("{0}:{1:00}", Math.Floor(t.TotalMinutes), t.Seconds);
        }

        private void showSkipButton()
        {
            if (!skipButton.gameObject.activeSelf)
            {
                skipButton.gameObject.SetActive(true);
            }
        }

        private void hideSkipButton()
        {
            if (skipButton.gameObject.activeSelf)
            {
                skipButton.gameObject.SetActive(false);
            }
        }

        private void showSkipCountDown()
        {
            if (!skipCountDownObject.gameObject.activeSelf)
            {
                skipCountDownObject.gameObject.SetActive(true);
            }
        }

        private void hideSkipCountDown()
        {
            if (skipCountDownObject.gameObject.activeSelf)
            {
                skipCountDownObject.gameObject.SetActive(false);
            }
        }

        private void onSkipButtonClicked()
        {
            resolve(Result.Skip);
        }

        protected override void onVideoClicked(string url)
        {
            base.onVideoClicked(url);
            Debug.Log("OpenUrl: "+ url);
            showWebPage(url);
        }

        /// <summary>
        /// Only the first completed load after Initialize, whatever its success flag, reports
        /// ClickTrough and plays the reward particles. Later loads run only the base behaviour.
        /// </summary>
        protected override void onLoadComplete(bool success)
        {
            base.onLoadComplete(success);
            if (isFirstVideoClicked)
            {
                isFirstVideoClicked = false;
                resolve(Result.ClickTrough);
                GALROREL.I.Animations.MoveParticles(clickThroughTokens, clickThroughRewardPoints, 0, this.transform);
            }
        }

        /// <summary>
        /// The click-through object stays shown only when at least one of the two rewards is
        /// non-zero.
        /// </summary>
        protected override void checkTroughClickActivation()
        {
            clickTroughGameObject.SetActive(true);
            if (clickThroughRewardPoints == 0 && clickThroughTokens == 0)
            {
                clickTroughGameObject.SetActive(false);
            }
        }

        private void resolve(Result result)
        {
            var closeRequest = true;
            if (handler != null)
            {
                closeRequest = handler(result);
            }
            if (closeRequest)
            {
                Hide();
            }
        }

        /// <summary>
        /// Example: skipActivationTime 5 and videoDuration 30 show 5, 4, 3, 2, 1 one second apart,
        /// then the skip button, then wait 30 - 5 + 1 = 26 seconds before reporting Skip on their
        /// own.
        /// </summary>
        private IEnumerator skipCountDown(int skipActivationTime, int videoDuration)
        {
            var t = 0;
            while (t < skipActivationTime)
            {
                SetTime(skipActivationTime - t);
                yield return new WaitForSeconds(1);
                t++;
            }
            hideSkipCountDown();
            showSkipButton();
            yield return new WaitForSeconds(videoDuration - skipActivationTime + 1);
            resolve(Result.Skip);
        }

        protected override void Start()
        {
            base.Start();
            skipButton.onClick.AddListener(onSkipButtonClicked);
            // Uses the values stored by Initialize, so Initialize must run before Unity calls
            // Start. Mathf.Min keeps the countdown from exceeding the video length.
            StartCoroutine(skipCountDown(Mathf.Min(skipActivationTime, videoTime), videoTime));
        }
    }
}
