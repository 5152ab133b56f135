/*
 * Picks an ad provider from configuration and runs every ad through it: each Show or Request
 * method collects the providers configured for one ad type into an AdRequestBuilder, and the
 * request result either shows the ad through onAdRequestCompleted or goes straight to a caller.
 * When the provider raises its completion event, onAdCompleted turns idle handling back on and
 * sends the result, by ad type, to server reporting that grants rewards, to an interstitial reset,
 * or to the public events. Interstitial readiness follows the user's game progress against the
 * game's threshold, watch-and-earn offers are used one per view and refilled one per cooldown, and
 * an idle timer shows an idle ad after the configured idle time. Initialize must run before any
 * other method, because it creates the provider and makes every subscription.
 */
namespace SyreRia {

    using System;
    using System.Collections;
    using System.Collections.Generic;

    using UnityEngine;

    public class AdsService : AbstractGalrorelService {

        public delegate void AdCompleteResponseDelegate(AdViewResponse response);

        public delegate void AdRequestCompleteDelegate(bool success);

        public delegate void InGameAdCompleteDelegate(bool success);

        public delegate void InGameAdRequestCompleteDelegate(bool success);

        public delegate void InterstitialAdCompleteDelegate();

        public delegate void PregameAdCompleteDelegate(bool success);

        /// <summary>
        /// Raised with false when a pregame request fails, or with the provider's result when the
        /// ad finishes.
        /// </summary>
        public event PregameAdCompleteDelegate OnPregameAdCompleted;

        public event InterstitialAdCompleteDelegate OnInterstitialAdCompleted;

        /// <summary>
        /// Raised by RequestIngameAd with only the request result; the ad is not shown through that
        /// path.
        /// </summary>
        public event InGameAdRequestCompleteDelegate OnInGameAdRequestCompleted;
        public event InGameAdCompleteDelegate OnInGameAdCompleted;

        /// <summary>
        /// Null until Initialize creates it in createProvider.
        /// </summary>
        protected AbstractAdProvider adProvider;

        /// <summary>
        /// Both coroutines run on GALROREL.I and are stopped there before they are replaced, so at
        /// most one idle timer and one offer timer are tracked.
        /// </summary>
        private Coroutine idleCoRoutine;
        private Coroutine timerCoroutine;

        private bool isInterstitialReady;
        private bool isIdleAdEnabled;

        /// <summary>
        /// Offers left, kept between 0 and AvailableOffersMaxNumber by updateWatchEarnOffer; the
        /// cooldown holds the seconds left until the next offer is added.
        /// </summary>
        private int watchEarnOffersCount;
        private int watchEarnOfferCoolDown;

        public AdsService() {
        }

        public bool IsInterstitialReady {
            get {
                return this.isInterstitialReady;
            }

            private set {
                this.isInterstitialReady = value;
            }
        }

        public int WatchEarnOffersCount {
            get {
                return this.watchEarnOffersCount;
            }

            private set {
                this.watchEarnOffersCount = value;
            }
        }

        public bool WatchEarnOfferAvailable {
            get {
                return this.WatchEarnOffersCount > 0;
            }
        }

        public int WatchEarnOfferCoolDown {
            get {
                return this.watchEarnOfferCoolDown;
            }

            private set {
                this.watchEarnOfferCoolDown = value;
            }
        }

        /// <summary>
        /// The provider is initialized before AdCompleteEvent is attached, and enabling idle ads
        /// here starts the first idle timer straight away.
        /// </summary>
        public override void Initialize() {
            this.createProvider();
            this.adProvider.Initialize();

            GALROREL.I.Session.OnSessionStart += this.onSessionStarted;
            GALROREL.I.Session.OnSessionComplete += this.onSessionCompleted;
            GALROREL.I.Session.OnAuthorized += this.onUserAuthorized;
            GALROREL.I.Session.OnSessionUpdate += this.onSessionUpdate;
            GALROREL.I.Games.OnUserGameInfoUpdate += this.onSessionGameUpdate;

            this.adProvider.AdCompleteEvent += this.onAdCompleted;

            this.SetIdleAdEnabled(true);
        }

        private void createProvider() {
            // Editor configuration uses EditorAdProvider; Default and any other value use
            // AdProvider.
            switch(GALROREL.I.Configuration.GetAdsConfig()) {
                case ConfigurationData.ConfigurationType.Editor:
                    this.adProvider = new EditorAdProvider();
                    break;

                case ConfigurationData.ConfigurationType.Default:
                    this.adProvider = new AdProvider();
                    break;

                default:
                    this.adProvider = new AdProvider();
                    break;
            }
        }

        /// <summary>
        /// Only reports whether a watch-and-earn ad could be fetched; it never shows it, unlike
        /// ShowWatchEarnVideo, which sends success on to onAdRequestCompleted.
        /// </summary>
        public virtual void RequestEarnTokensAd(AdRequestCompleteDelegate handler) {
            AdRequestBuilder builder = new AdRequestBuilder(this.adProvider, AdType.WATCH_EARN, (success, adType, adCompany) => {
                if(handler != null) {
                    handler(success);
                }
            });

            AdSettings settings = GALROREL.I.Settings.Settings.Ads;
            AdPlacement placement = settings.getPlacementForAdType(AdType.WATCH_EARN);
            // Without a placement for this type, Request runs with no providers added.
            if(placement != null) {
                foreach(AdCompany provider in placement.Providers) {
                    builder.AddRequest(provider);
                }
            }

            builder.Request();
        }

        /// <summary>
        /// The request result is published through OnInGameAdRequestCompleted rather than a
        /// handler, and the ad is not shown here.
        /// </summary>
        public virtual void RequestIngameAd() {
            AdRequestBuilder builder = new AdRequestBuilder(this.adProvider, AdType.IN_GAME, (success, adType, adCompany) => {
                if(this.OnInGameAdRequestCompleted != null) {
                    this.OnInGameAdRequestCompleted(success);
                }
            });

            AdSettings settings = GALROREL.I.Settings.Settings.Ads;
            AdPlacement placement = settings.getPlacementForAdType(AdType.IN_GAME);
            if(placement != null) {
                foreach(AdCompany provider in placement.Providers) {
                    builder.AddRequest(provider);
                }
            }

            builder.Request();
        }

        public virtual void ShowWatchEarnVideo() {
            AdRequestBuilder builder = new AdRequestBuilder(this.adProvider, AdType.WATCH_EARN, this.onAdRequestCompleted);

            AdSettings settings = GALROREL.I.Settings.Settings.Ads;
            AdPlacement placement = settings.getPlacementForAdType(AdType.WATCH_EARN);
            if(placement != null) {
                foreach(AdCompany provider in placement.Providers) {
                    builder.AddRequest(provider);
                }
            }

            builder.Request();
        }

        public virtual void ShowInterstitialAd() {
            // Does nothing, and raises no event, until updateUserGameInfo has marked an
            // interstitial as due.
            if(this.IsInterstitialReady) {
                AdRequestBuilder builder = new AdRequestBuilder(this.adProvider, AdType.INTERSTITIAL, this.onAdRequestCompleted);

                AdSettings settings = GALROREL.I.Settings.Settings.Ads;
                AdPlacement placement = settings.getPlacementForAdType(AdType.INTERSTITIAL);
                if(placement != null) {
                    foreach(AdCompany provider in placement.Providers) {
                        builder.AddRequest(provider);
                    }
                }

                builder.Request();
            }
        }

        public virtual void ShowPregameAd() {
            AdRequestBuilder builder = new AdRequestBuilder(this.adProvider, AdType.PRE_GAME, this.onAdRequestCompleted);
            AdSettings settings = GALROREL.I.Settings.Settings.Ads;
            AdPlacement placement = settings.getPlacementForAdType(AdType.PRE_GAME);
            if(placement != null) {
                foreach(AdCompany provider in placement.Providers) {
                    builder.AddRequest(provider);
                }
            }

            builder.Request();
        }

        public virtual void ShowIdleAd() {
            AdRequestBuilder builder = new AdRequestBuilder(this.adProvider, AdType.IDLE, this.onAdRequestCompleted);
            AdSettings settings = GALROREL.I.Settings.Settings.Ads;
            AdPlacement placement = settings.getPlacementForAdType(AdType.IDLE);
            if(placement != null) {
                foreach(AdCompany provider in placement.Providers) {
                    builder.AddRequest(provider);
                }
            }

            builder.Request();
        }

        public virtual void ShowIngameAd() {
            AdRequestBuilder builder = new AdRequestBuilder(this.adProvider, AdType.IN_GAME, this.onAdRequestCompleted);

            AdSettings settings = GALROREL.I.Settings.Settings.Ads;
            AdPlacement placement = settings.getPlacementForAdType(AdType.IN_GAME);
            if(placement != null) {
                foreach(AdCompany provider in placement.Providers) {
                    builder.AddRequest(provider);
                }
            }

            builder.Request();
        }

        /// <summary>
        /// Disabling stops the running timer but keeps its reference; startIdleCoroutine stops it
        /// again and replaces it on the next start.
        /// </summary>
        public void SetIdleAdEnabled(bool value) {
            this.isIdleAdEnabled = value;
            if(value) {
                this.startIdleCoroutine();
            } else if(this.idleCoRoutine != null) {
                GALROREL.I.StopCoroutine(this.idleCoRoutine);
            }
        }

        /// <summary>
        /// Reports a click-through for the current game; on success it refreshes the user, reloads
        /// the account balances from the session, and logs analytics using the configured
        /// click-through amounts rather than values from the response.
        /// </summary>
        public void processClickThroughUrl() {
            Dictionary<string, object> query = new Dictionary<string, object>();
            query["code"] = GALROREL.I.Games.CurrentGame.Code;
            GALROREL.I.Connection.Call<ClickTroughCompleteResponse>("/client/account/clickthrough/complete", query, 
                (response) => {
                    if(response.IsSuccess) {
                        GALROREL.I.Session.UpdateUser(response.Client);
                        GALROREL.I.Account.SyncBalance(BalanceUpdateVisual.ShowAnimated, 0.3f);

                        GALROREL.I.Analytics.TrackEvent("Video Ad Click",
                            "token_amount", GALROREL.I.Settings.Settings.Ads.ClickThroughTokens,
                            "reward_point_amount", GALROREL.I.Settings.Settings.Ads.ClickThroughRewardPoints
                        );
                        if(GALROREL.I.Settings.Settings.Ads.ClickThroughTokens > 0) {
                            GALROREL.I.Analytics.TokensGained(GALROREL.I.Settings.Settings.Ads.ClickThroughTokens,
                                "ad_click_through");
                        }
                        if(GALROREL.I.Settings.Settings.Ads.ClickThroughRewardPoints > 0) {
                            GALROREL.I.Analytics.RPGained(GALROREL.I.Settings.Settings.Ads.ClickThroughRewardPoints,
                                "ad_click_through");
                        }
                    }
                }
            , true);
        }

        private void updateUserGameInfo(UserGameInfo gameInfo) {
            Debug.Log("AdService: Interstitial Progress: "+gameInfo.InterstitialsProgress+" Threshold: "+GALROREL.I.Games.CurrentGame.InterstitialsThreshold);
            // Ready only when the threshold is positive and reached: threshold 3 with progress 3
            // gives true, while a threshold of 0 never makes an interstitial ready.
            if(GALROREL.I.Games.CurrentGame.InterstitialsThreshold > 0 &&
                gameInfo.InterstitialsProgress >= GALROREL.I.Games.CurrentGame.InterstitialsThreshold) {
                this.IsInterstitialReady = true;
            } else {
                this.IsInterstitialReady = false;
            }
        }

        /// <summary>
        /// A finished idle ad just restarts the idle timer, so idle ads can repeat while the user
        /// stays inactive.
        /// </summary>
        private void processIdleComplete() {
            this.startIdleCoroutine();
        }

        private void processPregameComplete(bool success) {
            if(this.OnPregameAdCompleted != null) {
                this.OnPregameAdCompleted(success);
            }
        }

        private void processIngameAdComplete(bool success) {
            if(this.OnInGameAdCompleted != null) {
                this.OnInGameAdCompleted(success);
            }
        }

        private void processInterstitialComplete(AdCompany adCompany, bool success) {
            // Only a successful view from one of the two AdCompany values checked here is reported
            // to the server before the reset; every other result resets the interstitial directly.
            if(success && (adCompany == AdCompany.EDITOR || adCompany == AdCompany.MEDIA_BRIX)) {
                this.processAdComplete(AdType.INTERSTITIAL, (adViewResponse) => {
                    this.resetInterstitial();
                });
            } else {
                this.resetInterstitial();
            }
        }

        /// <summary>
        /// Reports the view so the server can grant rewards, then uses one offer, which can start
        /// the cooldown that refills it.
        /// </summary>
        private void processWatchEarnVideoComplete() {
            this.processAdComplete(AdType.WATCH_EARN);
            this.updateWatchEarnOffer(-1);
        }

        /// <summary>
        /// Reports the interstitial as finished; on success the user and user game data are
        /// replaced and OnInterstitialAdCompleted is raised, and on failure nothing is raised.
        /// </summary>
        private void resetInterstitial() {
            Dictionary<string, object> query = new Dictionary<string, object>();
            query["code"] = GALROREL.I.Games.CurrentGame.Code;
            GALROREL.I.Connection.Call<InterstitialCompleteResponse>("/client/account/ad/interstitial/complete", query,
                (response) => {
                    if(response.IsSuccess) {
                        GALROREL.I.Session.UpdateUser(response.Client);
                        GALROREL.I.Games.UpdateUserGame(response.ClientGame);
                        if(this.OnInterstitialAdCompleted != null) {
                            this.OnInterstitialAdCompleted();
                        }
                    }
                }
            , true);
        }

        /// <summary>
        /// The type parameter is set only for WATCH_EARN and INTERSTITIAL; other types send no
        /// type.
        /// </summary>
        private void processAdComplete(AdType adType, AdCompleteResponseDelegate handler = null) {
            Dictionary<string, object> query = new Dictionary<string, object>();
            switch(adType) {
                case AdType.WATCH_EARN:
                    query["type"] = "EARN";
                    break;
                case AdType.INTERSTITIAL:
                    query["type"] = "INTERSTITIAL";
                    break;
            }

            // Premium users report through the premium pass endpoint with the game code and get
            // tokens and reward points only; the other branch also grants credits and plays
            // particle animations. In both branches the handler runs only on success, after the
            // session user is replaced and the awards are added to the local balances.
            if(GALROREL.I.IsPremium) {
                query["game"] = GALROREL.I.Games.CurrentGame.Code;
                GALROREL.I.Connection.Call<AdViewPPResponse>("/client/games/premium/pass/ad/view", query,
                    (response) => {
                        if(response.IsSuccess) {
                            GALROREL.I.Session.UpdateConnectedUser(response.Client);
                            GALROREL.I.Games.UpdateUserPPGame(response.ClientPPGame);
                            if(response.AwardedTokens > 0) {
                                GALROREL.I.Account.AddTokens(response.AwardedTokens, BalanceUpdateVisual.ShowAnimated);
                                GALROREL.I.Analytics.TokensGained(response.AwardedTokens, "video_ad");
                            }

                            if(response.AwardedRewardPoints > 0) {
                                GALROREL.I.Account.AddRewardPoints(response.AwardedRewardPoints, BalanceUpdateVisual.ShowAnimated);
                                GALROREL.I.Analytics.RPGained(response.AwardedRewardPoints, "video_ad");
                            }
                            if(handler != null) {
                                handler(response);
                            }
                        }
                    }
                , true);
            } else {
                GALROREL.I.Connection.Call<AdViewResponse>("/client/account/ad/view", query,
                    (response) => {
                        if(response.IsSuccess) {
                            GALROREL.I.Session.UpdateConnectedUser(response.Client);
                            if(response.AwardedTokens > 0) {
                                GALROREL.I.Account.AddTokens(response.AwardedTokens, BalanceUpdateVisual.ShowAnimated);
                                GALROREL.I.Analytics.TokensGained(response.AwardedTokens, "video_ad");
                                GALROREL.I.Animations.MoveParticles(response.AwardedTokens, 0, 0, null, Vector3.zero, Vector3.zero, Vector3.zero);
                            }

                            if(response.AwardedRewardPoints > 0) {
                                GALROREL.I.Account.AddRewardPoints(response.AwardedRewardPoints, BalanceUpdateVisual.ShowAnimated);
                                GALROREL.I.Analytics.RPGained(response.AwardedRewardPoints, "video_ad");
                                GALROREL.I.Animations.MoveParticles(0, response.AwardedRewardPoints, 0, null, Vector3.zero, Vector3.zero, Vector3.zero);
                            }

                            if(response.AwardedCredits > 0) {
                                GALROREL.I.Account.AddCredits(response.AwardedCredits, BalanceUpdateVisual.ShowAnimated);
                                GALROREL.I.Analytics.CreditsGained(response.AwardedCredits, "video_ad");
                                GALROREL.I.Animations.MoveParticles(0, 0, response.AwardedCredits, null, Vector3.zero, Vector3.zero, Vector3.zero);
                            }
                            if(handler != null) {
                                handler(response);
                            }
                        }
                    }
                , true);
            }
        }

        /// <summary>
        /// Redeem shows the ad that was passed in, and Cancel resets the interstitial; any other
        /// popup result does nothing.
        /// </summary>
        private void showRedeemPopup(AdType adType, AdCompany adCompany) {
            GALROREL.I.Popups.ShowRedeemRewardPopup(Currency.REWARD_POINTS, 100, (result) => {
                switch(result) {
                    case RedeemRewardPopup.Result.Redeem:
                        this.showAd(adType, adCompany);
                        break;
                    case RedeemRewardPopup.Result.Cancel:
                        this.resetInterstitial();
                        break;
                }
            });
        }

        /// <summary>
        /// Non-idle ads turn off session idle tracking while they play; onAdCompleted turns it back
        /// on for every type except IDLE, which never turned it off.
        /// </summary>
        private void showAd(AdType adType, AdCompany adCompany) {
            this.adProvider.ShowAd(adType, adCompany);
            if(adType != AdType.IDLE) {
                GALROREL.I.Session.SetIdleEnabled(false);
            }
        }

        /// <summary>
        /// Starts only while idle ads are enabled and settings give a positive IdleAdTime; any
        /// running timer is stopped first so two timers never overlap.
        /// </summary>
        private void startIdleCoroutine() {
            if(!this.isIdleAdEnabled) {
                return;
            }

            Settings settings = GALROREL.I.Settings.Settings;
            if(settings != null && settings.Ads.IdleAdTime > 0) {
                if(this.idleCoRoutine != null) {
                    GALROREL.I.StopCoroutine(this.idleCoRoutine);
                    this.idleCoRoutine = null;
                }

                this.idleCoRoutine = GALROREL.I.StartCoroutine(this.idle(settings.Ads.IdleAdTime));
            }
        }

        /// <summary>
        /// On success the nullable company is cast straight to AdCompany to show the ad. Failures
        /// differ by type: WATCH_EARN and IDLE do nothing, INTERSTITIAL resets, and PRE_GAME and
        /// IN_GAME raise their completion events with false.
        /// </summary>
        protected void onAdRequestCompleted(bool success, AdType adType, AdCompany? adCompany) {
            if(success) {
                Debug.Log("AdService: onAdRequestCompleted AdType: "+adType+" Company: "+adCompany);
            } else {
                Debug.Log("AdService: onAdRequestCompleted FAIL AdType: "+adType+" Company: "+adCompany);
            }

            switch(adType) {
                case AdType.WATCH_EARN:
                    if(success) {
                        this.showAd(adType, (AdCompany)adCompany);
                    }

                    break;
                case AdType.INTERSTITIAL:
                    if(success) {
                        this.showAd(adType, (AdCompany)adCompany);
                    } else {
                        this.resetInterstitial();
                    }

                    break;
                case AdType.IDLE:
                    if(success) {
                        this.showAd(adType, (AdCompany)adCompany);
                    }
                    break;

                case AdType.PRE_GAME:
                    if(success) {
                        this.showAd(adType, (AdCompany)adCompany);
                    } else {
                        this.processPregameComplete(false);
                    }
                    break;
                case AdType.IN_GAME:
                    if(success) {
                        this.showAd(adType, (AdCompany)adCompany);
                    } else {
                        this.processIngameAdComplete(false);
                    }
                    break;
            }
        }

        private void onAdCompleted(bool success, AdCompleteInfo info) {
            // Runs before the null check, so even a completion without info re-arms the idle timer
            // and, since info is null, re-enables session idle.
            this.SetIdleAdEnabled(true);
            if(info == null || info.AdType != AdType.IDLE) {
                GALROREL.I.Session.SetIdleEnabled(true);
            }

            if(success && info != null) {
                Debug.Log("AdService: onAdCompleted AdType: "+info.AdType+" Company: "+info.AdCompany);
            } else {
                Debug.Log("AdService: onAdCompleted FAIL");
            }

            if(info == null) {
                return;
            }

            // WATCH_EARN is reported only on success, INTERSTITIAL and the game ads receive the
            // success flag, and IDLE restarts its timer whatever the result.
            switch(info.AdType) {
                case AdType.WATCH_EARN:
                    if(success) {
                        this.processWatchEarnVideoComplete();
                    }
                    break;
                case AdType.INTERSTITIAL:
                    this.processInterstitialComplete(info.AdCompany, success);
                    break;
                case AdType.IDLE:
                    this.processIdleComplete();
                    break;

                case AdType.PRE_GAME:
                    this.processPregameComplete(success);
                    break;
                case AdType.IN_GAME:
                    this.processIngameAdComplete(success);
                    break;
            }
        }

        /// <summary>
        /// Any running cooldown is stopped before the new one starts, so only one countdown updates
        /// WatchEarnOfferCoolDown.
        /// </summary>
        private void startWatchEarnOfferTimer(int coolDownSeconds) {
            if(this.timerCoroutine != null) {
                GALROREL.I.StopCoroutine(this.timerCoroutine);
            }

            this.timerCoroutine = GALROREL.I.StartCoroutine(this.watchEarnOffersTimer(coolDownSeconds));
        }

        private void stopWatchEarnOfferTimer() {
            if(this.timerCoroutine != null) {
                GALROREL.I.StopCoroutine(this.timerCoroutine);
                this.timerCoroutine = null;
            }
        }

        /// <summary>
        /// Adds count and clamps the result: with a maximum of 3 and 3 offers, -1 leaves 2, and
        /// since 2 is below 3 and no timer runs, a cooldown starts; a later +1 back to 3 starts
        /// nothing.
        /// </summary>
        private void updateWatchEarnOffer(int count) {
            this.WatchEarnOffersCount += count;
            this.WatchEarnOffersCount = Mathf.Clamp(this.WatchEarnOffersCount, 0, GALROREL.I.Settings.Settings.Ads.AvailableOffersMaxNumber);
            if(this.WatchEarnOffersCount < GALROREL.I.Settings.Settings.Ads.AvailableOffersMaxNumber && this.timerCoroutine == null) {
                this.startWatchEarnOfferTimer(GALROREL.I.Settings.Settings.Ads.OfferCooldownTime);
            }

            Debug.Log("AdService: Offers "+count+" Total: "+this.WatchEarnOffersCount);
        }

        /// <summary>
        /// A new session clears the provider and web cache and refills offers to the maximum
        /// without starting a cooldown.
        /// </summary>
        private void onSessionStarted(AuthResponse response) {
            this.adProvider.Clear();
            GALROREL.I.Platform.ClearWebCache();
            this.WatchEarnOffersCount = GALROREL.I.Settings.Settings.Ads.AvailableOffersMaxNumber;
        }

        /// <summary>
        /// The cooldown is cleared through the field, so the value drops to 0 at once and the offer
        /// count starts the next session empty until onSessionStarted refills it.
        /// </summary>
        private void onSessionCompleted() {
            this.stopWatchEarnOfferTimer();
            this.WatchEarnOffersCount = 0;
            this.watchEarnOfferCoolDown = 0;
        }

        private void onUserAuthorized(bool isNewSession) {
            this.adProvider.Clear();
            GALROREL.I.Platform.ClearWebCache();
        }

        private void onSessionUpdate() {
            this.startIdleCoroutine();
        }

        private void onSessionGameUpdate(UserGameInfo info) {
            this.updateUserGameInfo(info);
        }

        /// <summary>
        /// After the wait, an idle session only restarts the timer; otherwise an idle ad is shown
        /// if session idle is enabled. If neither holds, no new timer starts until a session
        /// update, an ad completion or SetIdleAdEnabled(true).
        /// </summary>
        private IEnumerator idle(float idleTime) {
            yield return new WaitForSeconds(idleTime);
            if(GALROREL.I.Session.IsInIdleMode) {
                this.startIdleCoroutine();
            } else if(GALROREL.I.Session.IdleEnabled) {
                this.ShowIdleAd();
            }
        }

        /// <summary>
        /// Counts whole seconds: with 5 seconds, WatchEarnOfferCoolDown reads 4, 3, 2, 1, 0 after
        /// each tick, then one offer is added.
        /// </summary>
        private IEnumerator watchEarnOffersTimer(int coolDownSeconds) {
            int elapsedSeconds = 0;
            while(elapsedSeconds < coolDownSeconds) {
                yield return new WaitForSeconds(1);
                elapsedSeconds++;
                this.WatchEarnOfferCoolDown = coolDownSeconds-elapsedSeconds;
            }

            // Cleared before the offer is added so that updateWatchEarnOffer can start the next
            // cooldown when offers are still below the maximum.
            this.timerCoroutine = null;

            this.updateWatchEarnOffer(1);
        }
    }

}
