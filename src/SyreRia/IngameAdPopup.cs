/*
 * Plays a video ad with a skip countdown, then shows a skip button and finally skips on its own.
 * Initialize passes the ad parameters to AbstractAdPopup, stores the timings and callback, hides
 * the skip button and starts the video. Start then hooks up the skip button and runs the countdown
 * coroutine. Both the button and the end of the coroutine report Result.Skip through resolve, and
 * the callback's return value decides whether the popup hides.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

namespace SyreRia
{

    public class IngameAdPopup : AbstractAdPopup
    {
        public enum Result
        {
            Skip
        }

        /// <summary>
        /// Return true to let the popup hide; return false to keep it open.
        /// </summary>
        public delegate bool Handler(Result result);

        [SerializeField]
        private Button skipButton;

        [SerializeField]
        private Text skipText;

        [SerializeField]
        private GameObject skipCountDownObject;

        private Handler handler;
        private int skipActivationTime;
        private int videoTime;

        public void Initialize(int skipActivationTime, int videoTime, string adUrl, string clickThroughUrl, int duration, VastEvents vastEvents, Handler handler = null)
        {
            base.Initialize(adUrl, clickThroughUrl, duration, vastEvents);
            this.handler = handler;
            this.skipActivationTime = skipActivationTime;
            this.videoTime = videoTime;
            // The skip button stays hidden until the countdown in skipCountDown finishes.
            hideSkipButton();
            ShowVideo();
        }

        private void SetTime(int remainingTime)
        {
            TimeSpan t = TimeSpan.FromSeconds(remainingTime);
            // Shows minutes and zero-padded seconds: 75 seconds gives TotalMinutes 1.25, floored
            // to 1, with Seconds 15, so "1:15"; 5 seconds gives "0:05".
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

        protected override void onLoadComplete(bool success)
        {
            base.onLoadComplete(success);
        }

        private void resolve(Result result)
        {
            // Defaults to true so the popup always hides when no callback is set.
            bool shouldBeClosed = true;

            if (handler != null)
            {
                shouldBeClosed = handler.Invoke(result);
            }

            if (shouldBeClosed)
            {
                Hide();
            }
        }

        /// <summary>
        /// Counts down once per second, showing 0:05 through 0:01 when skipActivationTime is 5.
        /// After that it swaps the countdown for the skip button. Because Start caps
        /// skipActivationTime at videoDuration, the final wait is always at least one second. For
        /// example, a 30-second video with a 5-second countdown waits 26 more seconds and then
        /// skips.
        /// </summary>
        IEnumerator skipCountDown(int skipActivationTime, int videoDuration)
        {
            int t = 0;
            while (t < skipActivationTime)
            {
                SetTime(skipActivationTime - t);
                yield return new WaitForSeconds(1.0f);
                t++;
            }

            hideSkipCountDown();
            showSkipButton();

            //video can be already ended, but this screenshot should live at least 1 second
            yield return new WaitForSeconds(videoDuration - skipActivationTime + 1);
            // This automatic skip runs even if the user never presses the button.
            resolve(Result.Skip);
        }

        protected override void onVideoClicked(string url)
        {
            base.onVideoClicked(url);
            Debug.Log("OpenUrl: " + url);
            showWebPage(url);
        }

        protected override void Start()
        {
            base.Start();

            skipButton.onClick.AddListener(onSkipButtonClicked);
            // Mathf.Min keeps the countdown from outlasting the video: a 15-second skip delay on a
            // 10-second video counts 10 seconds, then waits 1 second.
            StartCoroutine(skipCountDown(Mathf.Min(skipActivationTime, videoTime), videoTime));
        }

    }

}
