/*
 * Stands in for a native platform inside the editor. Each override logs through the base method,
 * then starts a coroutine via GALROREL.I that waits and reports a successful outcome to
 * GALROREL.I.Platform. Ads answer after one second with a Success AdViewInfo tagged with the
 * matching AdType. Single-app mode answers with a Success GuidedModeInfo sent to the enter or exit
 * handler. Both web view calls end in HandleWebViewClose. The reported outcome is never a failure
 * and does not depend on the ad parameters.
 */
using UnityEngine;
using System.Collections;

namespace SyreRia
{
	public class EditorPlatformConnector : AbstractPlatformConnector
	{
		public EditorPlatformConnector ()
		{
		
		}

		public override void SetSingleAppModeEnabled(bool enabled)
		{
			// Calling base first keeps the same log line that a connector without overrides
			// writes.
			base.SetSingleAppModeEnabled (enabled);

			GALROREL.I.StartCoroutine (setSingleAppMode(enabled));
		}

		public override void ShowWatchEarnVideoAd(TorrentialAdCompany company, int claimActivationTime, int rewardTokens, string vastTag)
		{
			base.ShowWatchEarnVideoAd (company, claimActivationTime, rewardTokens, vastTag);

			GALROREL.I.StartCoroutine (showWatchEarnVideoAd (company, claimActivationTime, rewardTokens, vastTag));
		}

		public override void ShowIdleAd (TorrentialAdCompany company, int duration, int availableTime, string vastTag)
		{
			base.ShowIdleAd (company, duration, availableTime, vastTag);

			GALROREL.I.StartCoroutine (showIdleAd (company, duration, availableTime, vastTag));
		}

		public override void ShowInterstitialAd (TorrentialAdCompany company, int skipTime, string vastTag)
		{
			base.ShowInterstitialAd (company, skipTime, vastTag);

			GALROREL.I.StartCoroutine (showInterstitialAd (company, skipTime, vastTag));
		}

		public override void ShowPregameAd (TorrentialAdCompany company, int skipTime, string vastTag)
		{
			base.ShowPregameAd (company, skipTime, vastTag);

			GALROREL.I.StartCoroutine (showPregameAd (company, skipTime, vastTag));
		}

		public override void OpenWebView (string url)
		{
			base.OpenWebView(url);

			// The URL is only logged. The coroutine reports a close two seconds later, against one
			// second for the other coroutines.
			GALROREL.I.StartCoroutine (openWebView());
		}

		public override void CloseWebView ()
		{
			base.CloseWebView();

			GALROREL.I.StartCoroutine (closeWebView());
		}

		protected IEnumerator setSingleAppMode(bool enable)
		{
			yield return new WaitForSeconds (1f);

			// Both branches send the same serialized Success info; only the target handler depends
			// on enable.
			GuidedModeInfo info = new GuidedModeInfo(GuidedModeInfo.ResultType.Success);

			if(enable)
			{
				// The handlers take the result as a JSON string, so the info object is serialized
				// with Newtonsoft.Json before the call.
				GALROREL.I.Platform.HandleGuidedModeEnter(Newtonsoft.Json.JsonConvert.SerializeObject(info));
			} else
			{
				GALROREL.I.Platform.HandleGuidedModeExit(Newtonsoft.Json.JsonConvert.SerializeObject(info));
			}
		}

		protected IEnumerator openWebView ()
		{
			yield return new WaitForSeconds (2f);

			GALROREL.I.Platform.HandleWebViewClose ();
		}

		protected IEnumerator closeWebView ()
		{
			yield return new WaitForSeconds (1f);

			GALROREL.I.Platform.HandleWebViewClose ();
		}

		protected IEnumerator showWatchEarn()
		{
			yield return new WaitForSeconds (1f);

			AdViewInfo info = new AdViewInfo(AdViewInfo.ResultType.Success);
			GALROREL.I.Platform.HandleAdViewComplete(Newtonsoft.Json.JsonConvert.SerializeObject(info));
		}

		protected IEnumerator showWatchEarnVideoAd(TorrentialAdCompany company, int claimActivationTime, int rewardTokens, string vastTag)
		{
			yield return new WaitForSeconds (1f);

			// The AdType argument lets the handler tell which of the four ad calls finished;
			// showWatchEarn builds its info without one.
			AdViewInfo info = new AdViewInfo(AdViewInfo.ResultType.Success, AdType.WATCH_EARN);
			GALROREL.I.Platform.HandleAdViewComplete(Newtonsoft.Json.JsonConvert.SerializeObject(info));
		}

		protected IEnumerator showIdleAd (TorrentialAdCompany company, int duration, int availableTime, string vastTag)
		{
			yield return new WaitForSeconds (1f);

			AdViewInfo info = new AdViewInfo(AdViewInfo.ResultType.Success, AdType.IDLE);
			GALROREL.I.Platform.HandleAdViewComplete(Newtonsoft.Json.JsonConvert.SerializeObject(info));
		}

		protected IEnumerator showInterstitialAd (TorrentialAdCompany company, int skipTime, string vastTag)
		{
			yield return new WaitForSeconds (1f);

			AdViewInfo info = new AdViewInfo(AdViewInfo.ResultType.Success, AdType.INTERSTITIAL);
			GALROREL.I.Platform.HandleAdViewComplete(Newtonsoft.Json.JsonConvert.SerializeObject(info));
		}

		protected IEnumerator showPregameAd (TorrentialAdCompany company, int skipTime, string vastTag)
		{
			yield return new WaitForSeconds (1f);

			AdViewInfo info = new AdViewInfo(AdViewInfo.ResultType.Success, AdType.PRE_GAME);
			GALROREL.I.Platform.HandleAdViewComplete(Newtonsoft.Json.JsonConvert.SerializeObject(info));
		}
	}
}
