/*
 * Plays one VAST video ad in the popup that matches the ad type and reports Cancel, Success or
 * Fail to an optional handler. Each popup gets the ad URL, click-through URL, duration and VAST
 * events, plus reward and timing values read from the current ad settings. For interstitial,
 * pre-game and in-game ads, the HUD menus are made non-interactive for a while through a coroutine
 * run on GALROREL.I.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace SyreRia {

public class VastAdFlow : AbstractFlow  {

	public enum Result {
		Cancel,
		Success,
		Fail
	}

	public delegate void Handler(Result result);

	private VastAdFlow.Handler handler;

	private AdType adType;

	private string url;
	private string clickThroughUrl;
	private int duration;
	private VastEvents vastEvents;

	public VastAdFlow(AdType adType, string url, string clickThroughUrl, int duration, VastEvents vastEvents, Handler handler = null) {
		this.adType = adType;
		this.url = url;
		this.clickThroughUrl = clickThroughUrl;
		this.vastEvents = vastEvents;
		this.duration = duration;
		this.handler = handler;
	}

	public override void Start(bool restore) {	
		showPopup();
	}

	public override void Terminate() {}

	private void showPopup() {
		// An ad type without a case here shows nothing and calls no handler.
		switch (adType) {
		case AdType.WATCH_EARN: showWatchEarnPopup(); break;
		case AdType.INTERSTITIAL: showInterstitialPopup(); break;
		case AdType.PRE_GAME: showPregamePopup(); break;
		case AdType.IN_GAME: showInGamePopup(); break;
		}
	}

	private void showWatchEarnPopup() {
		Settings settings = GALROREL.I.Settings.Settings;

		// Close resolves Cancel and Claim resolves Success. A click-through is passed to the ads
		// service and returns false, while every other result returns true.
		GALROREL.I.Popups.ShowWatchEarnAdPopup(settings.Ads.VideoAdViewTokens, settings.Ads.VideoAdViewRewardPoints, settings.Ads.ClaimActivationTime, settings.Ads.ClickThroughTokens, settings.Ads.ClickThroughRewardPoints, url, clickThroughUrl, duration, vastEvents, (result) => {
			switch (result) {
			case WatchEarnAdPopup.Result.Close: resolve(Result.Cancel); return true;
			case WatchEarnAdPopup.Result.Claim: resolve(Result.Success); return true;
			case WatchEarnAdPopup.Result.ClickTrough: {
				GALROREL.I.Ads.processClickThroughUrl();
				return false;
			}
			default: return true;
			}
		});
	}

	private void showInterstitialPopup() {
		Settings settings = GALROREL.I.Settings.Settings;

		GALROREL.I.Popups.ShowInterstitialAdPopup(settings.Ads.InterstitialSkipTime, duration, settings.Ads.ClickThroughTokens, settings.Ads.ClickThroughRewardPoints, url, clickThroughUrl, duration, vastEvents, (result) => {
			switch (result) {
			// Only Skip resolves the flow, with Success; a click-through is handed to the ads
			// service without resolving.
			case InterstitialAdPopup.Result.Skip: resolve(Result.Success); return true;
			case InterstitialAdPopup.Result.ClickTrough: {
				GALROREL.I.Ads.processClickThroughUrl();
				return false;
			}
			default: return true;
			}
		});

		// The HUD is locked for the shorter of the skip time and the ad duration; for example, a
		// skip time of 5 and a duration of 30 lock it for 5 seconds.
		GALROREL.I.StartCoroutine(disableHudFor(Mathf.Min(settings.Ads.InterstitialSkipTime, duration)));
	}

	private void showPregamePopup() {
		Settings settings = GALROREL.I.Settings.Settings;

		GALROREL.I.Popups.ShowPregameAdPopup(settings.Ads.InterstitialSkipTime, duration, settings.Ads.ClickThroughTokens, settings.Ads.ClickThroughRewardPoints, url, clickThroughUrl, duration, vastEvents, (result) => {
			switch (result) {
			case PregameAdPopup.Result.Skip: resolve(Result.Success); return true;
			case PregameAdPopup.Result.ClickTrough: {
				GALROREL.I.Ads.processClickThroughUrl();
				return false;
			}
			default: return true;
			}
		});

		GALROREL.I.StartCoroutine(disableHudFor(Mathf.Min(settings.Ads.InterstitialSkipTime, duration)));
	}

	private void showInGamePopup() {
		Settings settings = GALROREL.I.Settings.Settings;

		GALROREL.I.Popups.ShowInGameAdPopup(settings.Ads.InterstitialSkipTime, duration, url, clickThroughUrl, duration, vastEvents, (result) => {
			switch (result) {
			// The in-game popup gets no click-through rewards, and only Skip resolves the flow.
			case IngameAdPopup.Result.Skip: resolve(Result.Success); return true;
			default: return true;
			}
		});

		GALROREL.I.StartCoroutine(disableHudFor(Mathf.Min(settings.Ads.InterstitialSkipTime, duration)));
	}

	private string getClickThroughUrl(string url) {
		// Builds a VAST ad page URL that carries the ad URL, the access token and UrlUtil info as
		// query parameters.
		Dictionary<string, object> query = new Dictionary<string, object>();
		query["vastUrl"] = url;
		query["accessToken"] = GALROREL.I.Session.AccessToken;
		UrlUtil.ApplyFloInfo(query);
		UriBuilder uriBuilder = new UriBuilder(Config.Instance.VastAdUrl);
		uriBuilder.Query = UrlUtil.GetQueryString(query);
		return uriBuilder.ToString();
	}

	private void setHudInteractive(bool value) {
		// Premium sessions leave the HUD untouched.
		if (!GALROREL.I.IsPremium) {
			GALROREL.I.Screens.CurrentScreen.BottomMenu.SetInteractive(value);
			GALROREL.I.Screens.CurrentScreen.TopToolBar.SetInteractive(value);
		}
	}

	private IEnumerator disableHudFor(float time) {
		setHudInteractive(false);
		// Re-enables the menus only after the wait, on whichever screen is current at that time.
		yield return new WaitForSeconds(time);
		setHudInteractive(true);
	}

	private void resolve(Result result) {
		if (handler != null) {
			handler.Invoke(result);
		}
	}
}

}
