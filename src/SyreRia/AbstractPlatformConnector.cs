/*
 * Base platform bridge whose virtual methods only write a Debug.Log line with their arguments.
 * These cover single-app mode, the four ad kinds, the web cache and the web view. Subclasses
 * override them, and any method left alone still just logs, so calling it does nothing else.
 */
using UnityEngine;

namespace SyreRia
{
	public class AbstractPlatformConnector
	{
		public AbstractPlatformConnector ()
		{
		}

		public virtual void SetSingleAppModeEnabled(bool enabled)
		{
			Debug.Log("Setting single app mode " + enabled);
		}

		/// <summary>
		/// The four ad methods log the company, every numeric setting and the vast tag, in
		/// parameter order.
		/// </summary>
		public virtual void ShowWatchEarnVideoAd(TorrentialAdCompany company, int claimActivationTime, int rewardTokens, string vastTag)
		{
			Debug.Log("Watch And Earn Called " + company + ", " + claimActivationTime + ", " + rewardTokens + ", " + vastTag);
		}

		public virtual void ShowIdleAd (TorrentialAdCompany company, int duration, int availableTime, string vastTag)
		{
			Debug.Log("Idle Ad Called " + company + ", " + duration + ", " + availableTime + ", " + vastTag);
		}

		public virtual void ShowInterstitialAd (TorrentialAdCompany company, int skipTime, string vastTag)
		{
			Debug.Log("Interstitial Ad Called " + company + ", " + skipTime + ", " + vastTag);
		}

		public virtual void ShowPregameAd (TorrentialAdCompany company, int skipTime, string vastTag)
		{
			Debug.Log("Pre Game Ad Called " + company + ", " + skipTime + ", " + vastTag);
		}

		public virtual void ClearWebCache ()
		{
			Debug.Log("Clear web cache");
		}

		public virtual void OpenWebView (string url)
		{
			Debug.Log("Open web view: " + url);
		}

		public virtual void CloseWebView ()
		{
			Debug.Log("Close web view: ");
		}
	}
}
