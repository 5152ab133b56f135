/*
 * Reports every ad type as ready at once and hands the actual display to GALROREL.I.Platform,
 * together with values from the ad settings and a VAST tag from createVastTag. The result comes
 * back later as a JSON string through HandleAdViewComplete. That method deserializes the string
 * into an AdViewInfo and raises adCompleteEvent for the adapter that subscribed.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;

namespace SyreRia {
	public class AolAdProvider : VastAdProvider {
		private bool calledWatchEarn;
		
		public AolAdProvider() {
		}

		public override event AdRequestCompleteDelegate adRequestCompleteEvent;
		public override event AdCompleteDelegate adCompleteEvent;
		
		/// <summary>
		/// Nothing is fetched here: adRequestCompleteEvent fires synchronously with ready set to
		/// true for any type, so subscribers get the callback before RequestAd returns.
		/// </summary>
		public override void RequestAd(AdType adType) {	
			if(adRequestCompleteEvent != null) {
				adRequestCompleteEvent(true, adType);
			}
		}
		
		public override bool IsAdReady(AdType adType) {
			return true;
		}
		
		public override void ShowAd(AdType adType) {
			Settings settings = GALROREL.I.Settings.Settings;
			AdSettings adSettings = settings.Ads;
			
			switch(adType) {
			case AdType.WATCH_EARN:
				calledWatchEarn = true;
				
				GALROREL.I.Platform.ShowWatchEarnVideoAd(adSettings.Type, 
					adSettings.ClaimActivationTime, 
					adSettings.VideoAdViewTokens,
					createVastTag(AdType.WATCH_EARN));
				break;
			case AdType.INTERSTITIAL:
				GALROREL.I.Platform.ShowInterstitialAd(adSettings.Type, 
					adSettings.InterstitialSkipTime,
					createVastTag(AdType.INTERSTITIAL));
				break;
			case AdType.PRE_GAME:
				GALROREL.I.Platform.ShowPregameAd(adSettings.Type, 
					adSettings.InterstitialSkipTime,
					createVastTag(AdType.PRE_GAME));
				break;
			case AdType.IDLE:
				GALROREL.I.Platform.ShowIdleAd(adSettings.Type, 
					30,
					(int)(settings.IdleWarningTime-adSettings.IdleAdTime),
				    createVastTag(AdType.IDLE));
				break;
			// An ad type with no case fails at once through adCompleteEvent, so a caller waiting
			// for completion still gets an answer.
			default:
				if(adCompleteEvent != null) {
					adCompleteEvent(new AdViewInfo(AdViewInfo.ResultType.Fail));
				}
				break;
			}
		}
		
		/// <summary>
		/// The JSON must deserialize into an AdViewInfo whose AdType tells which show call it
		/// completes.
		/// </summary>
		public void HandleAdViewComplete(string data) {
			AdViewInfo adViewInfo = JsonConvert.DeserializeObject<AdViewInfo>(data);
			
			if(adViewInfo.AdType == AdType.WATCH_EARN && calledWatchEarn) {
				calledWatchEarn = false;
			}
			if(adCompleteEvent != null) {
				adCompleteEvent(adViewInfo);
			}
		}
	}
}
