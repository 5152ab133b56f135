/*
 * Creates, queues and animates the game's modal popups inside one container on the current screen.
 * Each public Show method clones a prefab, passes its arguments plus values read from GALROREL.I
 * to the popup's Initialize, and hands the popup to ShowPopup. ShowPopup, the two Hide overloads
 * and the animatePopupIn/animatePopupOut coroutines share currentPopup, pendingPopup and
 * currentPopupState. Together they keep one current popup and at most one waiting popup. A popup
 * that is requested while another is opening or closing is parked inactive, and checkPendingPopup
 * shows it once a close animation finishes. Awake registers the instance and loads any prefab
 * field left empty in the inspector from Resources.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace SyreRia
{

	/// <summary>
	/// Every Show method needs its prefab field to be non-null, because Unity's Instantiate throws
	/// on a null original. The prefab's root must also carry the matching popup component, or
	/// GetComponent returns null and the Initialize call that follows throws.
	/// </summary>
	public class AbstractPopupsManager : MonoBehaviour, IGalrorelService
	{
		/// <summary>
		/// Fields left empty in the inspector are filled by initializePrefabs from Resources. Three
		/// resource names differ from the field names: "RewardCenterPopup",
		/// "WinRegistrationPopup"/"WinRegisterPopup" and "CreditCardTransactionPopup".
		/// WelcomePopupPrefab is not loaded there, so it has to come from the inspector or an
		/// override.
		/// </summary>
		[Header("Common Popups Prefabs")]

		public GameObject AccountPopupPrefab;
		public GameObject LoginPopupPrefab;
		public GameObject CreateAccountPopupPrefab;
		public GameObject ChangeEmailPopupPrefab;
		public GameObject ForgotPasswordPopupPrefab;
		public GameObject DailyBonusPopupPrefab;
		public GameObject DailyBonusClaimedPopupPrefab;
		public GameObject ChangePasswordPopupPrefab;
		public GameObject RewardsCenterPopupPrefab;
		public GameObject WelcomePopupPrefab;
		public GameObject EarnTokensPopupPrefab;
		public GameObject EarnCreditsPopupPrefab;
		public GameObject CreditsUpSellPopupPrefab;
		public GameObject WonPrizesPopupPrefab;
		public GameObject PrizesPopupPrefab;
		public GameObject WinRegisterPopupPrefab;
		public GameObject ErrorPopupPrefab;
		public GameObject NotEnoughPopupPrefab;
		public GameObject AlertPopupPrefab;
        public GameObject ConfirmPopupPrefab;
        public GameObject PremiumGameLeaveConfirmPopupPrefab;
		public GameObject TermsConditionsPopupPrefab;
		public GameObject CreateAccountCompletePopupPrefab;
		public GameObject SpinnerPopupPrefab;
		public GameObject SingleInputPopupPrefab;
		public GameObject CreditPaymentSuccessPopupPrefab;
		public GameObject CreditPaymentLoginSuccessPopupPrefab;
		public GameObject SurvataSurveyPopupPrefab;
		public GameObject NativeSurvataSurveyPopupPrefab;
		public GameObject SurveyCompletePopupPrefab;
		public GameObject TypeFormSurveyPopupPrefab;
		public GameObject ScoreSubmitPopupPrefab;
		public GameObject LeaderboardToasterPopupPrefab;
		public GameObject RedeemRewardPopupPrefab;
		public GameObject PostalCodeInputPopupPrefab;
        public GameObject ConfigChangePopupPrefab;
		public GameObject GameSwitchPopupPrefab;
		public GameObject CreditCardTransactionPrefab;
		public GameObject EnterPinPopupPrefab;
		public GameObject SetPinPopupPrefab;
		public GameObject TabCompletePopupPrefab;
		public GameObject TabEmailInputPopupPrefab;
		public GameObject CanadianCreditCardTransactionPopupPrefab;
		public GameObject AppStorePromoPopupPrefab;
		public GameObject AppStoreClaimBonusPopupPrefab;
		public GameObject AppStoreBonusClaimedPopupPrefab;
		public GameObject AppStoreEmailSendCompletePopupPrefab;
		public GameObject AppStoreBonusRedeemGuidePopupPrefab;
		public GameObject WatchEarnAdPopupPrefab;
		public GameObject InterstitialAdPopupPrefab;
		public GameObject PregameAdPopupPrefab;
		public GameObject IngameAdPopupPrefab;
		public GameObject ContactUsPopupPrefab;
		public GameObject ContactUsSendPopupPrefab;
		public GameObject TerminalMapPopupPrefab;
		public GameObject RecentPrizesWonPopupPrefab;

        /// <summary>
        /// Raised at the end of every Hide(bool) call that gets past the Closing guard. This
        /// includes the Hide(false) that ShowPopup makes before each show, so listeners can receive
        /// a hide even when no popup was open.
        /// </summary>
        public delegate void PopupHideDelegate();
        public event PopupHideDelegate PopupHideEvent;

		/// <summary>
		/// Raised by ShowPopup after a popup becomes current, even when its entry animation is
		/// deferred. A popup that replaces an opened one raises it twice: once when first requested
		/// and again when checkPendingPopup re-shows it.
		/// </summary>
		public delegate void PopupShowDelegate();
		public event PopupShowDelegate PopupShowEvent;

        public delegate void RewardsCenterPopupShowDelegate();

        /// <summary>
        /// Set by ShowPopup and cleared only at the end of animatePopupOut. After a replacement it
        /// already points at the new popup while the old one is still animating out.
        /// </summary>
        private AbstractPopup currentPopup;
        /// <summary>
        /// Holds at most one waiting popup, and the latest request wins. For example, if
        /// ShowAlertPopup and then ShowErrorPopup are called while a popup is closing,
        /// clearPendingPopup destroys the alert and only the error is shown.
        /// </summary>
        private AbstractPopup pendingPopup;

		/// <summary>
		/// Only the most recent spinner is tracked. A second ShowSpinnerPopup call overwrites this
		/// field, so HideSpinnerPopup can only reach the newest spinner.
		/// </summary>
		private AbstractPopup spinnerPopup;

        /// <summary>
        /// True from the moment ShowPopup makes a RewardCenterPopup current, including its Opening
        /// phase, until Hide switches the state to Closing.
        /// </summary>
        public bool IsRewardsCenterShown { get { return currentPopup is RewardCenterPopup && currentPopupState != PopupState.Closing; } }

        /// <summary>
        /// Looked up again on every access, so it always belongs to whatever container
        /// popupsContainer currently resolves to. ShowPopup enables or disables it per popup.
        /// </summary>
        protected Image backDrop { get { return popupsContainer.GetComponent<Image>(); } }
		/// <summary>
		/// Resolved on every access from the current screen, so each popup is parented to the
		/// screen that is current at the moment it is shown. Subclasses can override this to use a
		/// fixed container.
		/// </summary>
		protected virtual GameObject popupsContainer { get { return GALROREL.I.Screens.CurrentScreen.PopupsContainer; } }

		/// <summary>
		/// Normal cycle: ShowPopup sets Opening, animatePopupIn sets Opened, Hide sets Closing, and
		/// animatePopupOut sets Closed. ShowPopup displays a popup at once only from Closed or
		/// Opened; from Opening or Closing it queues the popup instead.
		/// </summary>
		private enum PopupState
		{
			Closed,
			Closing,
			Opening,
			Opened
		}

		/// <summary>
		/// Starts Closed so the very first ShowPopup displays its popup directly instead of queuing
		/// it.
		/// </summary>
		private PopupState currentPopupState = PopupState.Closed;

        public virtual void Initialize() { }

		public virtual void Clear() { }

        /// <summary>
        /// Like every Show method below, this clones the prefab, takes the popup component from the
        /// clone's root, initializes it and passes it to ShowPopup, which may display it now or
        /// queue it. It is virtual, so a subclass can replace how the welcome popup is built.
        /// </summary>
        public virtual void ShowWelcomePopup(WelcomePopup.Handler handler = null)
        {
            var popupGO = Instantiate(WelcomePopupPrefab);
            var popup = popupGO.GetComponent<WelcomePopup>();
            popup.Initialize(handler);
            ShowPopup(popup);
        }

        public void ShowAccountPopup(string bonusCode = null, AccountPopup.Handler handler = null)
		{
			var popupGO = Instantiate(AccountPopupPrefab);
			var popup = popupGO.GetComponent<AccountPopup>();
            // The connected account is read from the session at call time, so the popup shows
            // whoever is connected when it is requested, not when it is displayed.
            popup.Initialize(GALROREL.I.Session.ConnectedAccount, bonusCode, handler);
			ShowPopup(popup);
		}

        public void ShowChangeEmailPopup(ChangeEmailPopup.Handler handler = null)
        {
            var popupGO = Instantiate(ChangeEmailPopupPrefab);
            var popup = popupGO.GetComponent<ChangeEmailPopup>();
            popup.Initialize(handler);
            ShowPopup(popup);
        }

		public void ShowForgotPasswordPopup(ForgotPasswordPopup.Handler handler = null)
        {
            var popupGO = Instantiate(ForgotPasswordPopupPrefab);
            var popup = popupGO.GetComponent<ForgotPasswordPopup>();
            popup.Initialize(handler);
            ShowPopup(popup);
        }

		public void ShowChangePasswordPopup(ChangePasswordPopup.Handler handler = null)
		{
			var popupGO = Instantiate(ChangePasswordPopupPrefab);
			var popup = popupGO.GetComponent<ChangePasswordPopup>();
			popup.Initialize(handler);
			ShowPopup(popup);
		}

        public void ShowDailyBonusPopup(DailyBonusPopup.Handler handler = null)
		{
			var popupGO = Instantiate(DailyBonusPopupPrefab);
			var popup = popupGO.GetComponent<DailyBonusPopup>();
            // The token amount comes from the current settings at call time and is passed as the
            // popup's first argument.
            popup.Initialize(GALROREL.I.Settings.Settings.DailyBonusTokens, handler);
			ShowPopup(popup);
		}

		public void ShowDailyBonusClaimedPopup(AppStoreInfo appStoreInfo, DailyBonusClaimedPopup.Handler handler = null)
		{
			var popupGO = Instantiate(DailyBonusClaimedPopupPrefab);
			var popup = popupGO.GetComponent<DailyBonusClaimedPopup>();
			popup.Initialize(appStoreInfo, handler);
			ShowPopup(popup);
		}

		/// <summary>
		/// A plain alert with fixed text and a fixed button label. The handler receives the result
		/// through AlertPopup's own Handler.
		/// </summary>
		public void ShowLoginSuccessPopup(AlertPopup.Handler handler = null)
        {
			ShowAlertPopup("Welcome Back!", handler, "Play!");
		}

		/// <summary>
		/// Initialize takes the OK label before the handler, which is a different order from this
		/// method's parameters.
		/// </summary>
		public void ShowAlertPopup(string message, AlertPopup.Handler handler = null, string okMessage = "OK")
        {
            var popupGO = Instantiate(AlertPopupPrefab);
            var popup = popupGO.GetComponent<AlertPopup>();
            popup.Initialize(message, okMessage, handler);
            ShowPopup(popup);
		}

		public void ShowSurveyCompletePopup(int tokensEarned, int rpEarned, SurveyCompletePopup.Handler handler = null)
		{
            var popupGO = Instantiate(SurveyCompletePopupPrefab);
            var popup = popupGO.GetComponent<SurveyCompletePopup>();
            popup.Initialize(tokensEarned, rpEarned, handler);
            ShowPopup(popup);
		}

		public void ShowIdleWarningPopup(AlertPopup.Handler handler = null)
        {
            // Uses the same AlertPopup as any other alert. Only the text and the "YES" button
            // label differ.
            ShowAlertPopup("We've noticed that you haven't been active in a while.\n\nDo you need more time?", handler, "YES");
		}

		public void ShowGuestLeaveConfirmPopup(ConfirmPopup.Handler handler = null)
        {
            // The label defaults to "Tokens" and switches to "Credits" only when the account's
            // current soft currency is CREDITS. Any other currency keeps "Tokens".
            string currency = "Tokens";
            switch (GALROREL.I.Account.CurrentSoftCurrency)
            {
                case Currency.CREDITS:
                    currency = "Credits";
                    break;
            }

            // "Main Menu" goes into the OK slot and "Create Account" into the cancel slot of
            // ShowConfirmPopup, so the handler sees the create-account choice through whatever
            // ConfirmPopup reports for cancel.
            ShowConfirmPopup(string.Concat("You are not currently logged in. Your " + currency + " and Reward Points will be"
                + " saved while you are actively using this iPad. Please log in or create an account to save your winnings and access"
                + " them at any of our GameAir locations."),
                            handler,
                            "Main Menu",
                            "Create Account");
        }

        public void ShowUserLeaveConfirmPopup(ConfirmPopup.Handler handler = null)
        {
            string title = "Are you sure you want to leave the game?";
            // In the GameSceneAirport scene the message is replaced by an empty string, so only
            // the two button labels carry meaning there.
            if (GALROREL.I.Screens.CurrentScene == ScreenService.CommonScene.GameSceneAirport)
            {
                title = string.Empty;
            }

            ShowConfirmPopup(title,
                            handler,
                            "Main Menu",
                            "Cancel");
        }

		public void ShowScoreResetPopup(int tokensToGet, ConfirmPopup.Handler handler = null)
		{
            // The "n0" format adds group separators and no decimals using the current culture. For
            // example, 12500 becomes "12,500" under an English culture.
            string message = string.Format("Would you like to reset your session and get {0:n0} Tokens?", tokensToGet);
            // The OK slot carries "Cancel" and the cancel slot carries "Reset", and the title is
            // hidden by passing false for isTitleShown.
            ShowConfirmPopup(message,
                             handler,
                             "Cancel",
                             "Reset",
                             false);
		}

		public void ShowPremiumNoFundsResetPopup(int tokensToGet, ConfirmPopup.Handler handler = null)
		{
			// Uses the same number format and the same Cancel/Reset slot order as
			// ShowScoreResetPopup, but keeps the default title.
			string message = string.Format("Not Enough Tokens To Continue\nWant to Reset Your Session?\nAnd Start Again with\n{0:n0} Tokens?", tokensToGet);
			ShowConfirmPopup(message,
			                 handler,
			                 "Cancel",
			                 "Reset");
		}
        
		/// <summary>
		/// The other confirm variants in this class all route through this method. Their labels
		/// arrive here positionally as okMessage and cancelMessage.
		/// </summary>
		public void ShowConfirmPopup(string message, ConfirmPopup.Handler handler = null, string okMessage = "Ok", string cancelMessage = "Cancel", bool isTitleShown = true)
        {
            var popupGO = Instantiate(ConfirmPopupPrefab);
            var popup = popupGO.GetComponent<ConfirmPopup>();
			popup.Initialize(message, okMessage, cancelMessage, handler, isTitleShown);
			ShowPopup(popup);
		}

        public void ShowPremiumGameLeaveConfirmationPopup(PremiumGameLeaveConfirmPopup.Handler handler = null)
        {
            var popupGO = Instantiate(PremiumGameLeaveConfirmPopupPrefab);
            var popup = popupGO.GetComponent<PremiumGameLeaveConfirmPopup>();
            popup.Initialize(handler);
            ShowPopup(popup);
        }

        public void ShowErrorPopup(string message, ErrorPopup.Handler handler = null, string okMessage = "OK")
        {
            // Logs the message before the prefab is cloned, so the log entry appears even if
            // instantiation fails.
            Debug.Log("ShowErrorPopup " + message);

            var popupGO = Instantiate(ErrorPopupPrefab);
            var popup = popupGO.GetComponent<ErrorPopup>();
            popup.Initialize(message, okMessage, handler);

            ShowPopup(popup);
        }

		/// <summary>
		/// With the defaults, tokens is 0 and both texts are empty strings. Initialize receives the
		/// handler second, ahead of the texts.
		/// </summary>
		public void ShowNotEnoughPopup(int tokens = 0, NotEnoughPopup.Handler handler = null, string message = "", string okMessage = "")
		{
			Debug.Log("ShowNotEnoughPopup " + message);

			var popupGO = Instantiate(NotEnoughPopupPrefab);
			var popup = popupGO.GetComponent<NotEnoughPopup>();
			popup.Initialize(tokens, handler, message, okMessage);

			ShowPopup(popup);
		}

		public void ShowSingleInputPopup(string title, SingleInputPopup.Handler handler = null, string okButton = "Ok")
		{
			var popupGO = Instantiate(SingleInputPopupPrefab);
			var popup = popupGO.GetComponent<SingleInputPopup>();
			popup.Initialize(title, handler, okButton);
			ShowPopup(popup);
		}

		public void ShowLogInPopup(string email = null, string bonusCode = null, LogInPopup.Handler handler = null)
		{
			// The bonus is shown only when a code is given and the app bonus has something to
			// award. For example, code "X" with 0 reward points and 50 tokens gives true, while a
			// null or empty code gives false whatever the settings say.
			bool showBonus = !string.IsNullOrEmpty(bonusCode) && (GALROREL.I.Settings.Settings.AppBonus.RewardPoints > 0 || GALROREL.I.Settings.Settings.AppBonus.Tokens > 0);

			var popupGO = Instantiate(LoginPopupPrefab);
			var popup = popupGO.GetComponent<LogInPopup>();
            popup.Initialize(email, GALROREL.I.Settings.Settings.DailyBonusTokens, GALROREL.I.Account.CurrentSoftCurrency, showBonus, bonusCode, handler);
			ShowPopup(popup);
		}

		public void ShowCreateAccountPopup(string email = null, string bonusCode = null, CreateAccountPopup.Handler handler = null)
        {
			// Uses the same bonus rule as ShowLogInPopup.
			bool showBonus = !string.IsNullOrEmpty(bonusCode) && (GALROREL.I.Settings.Settings.AppBonus.RewardPoints > 0 || GALROREL.I.Settings.Settings.AppBonus.Tokens > 0);

            var popupGO = Instantiate(CreateAccountPopupPrefab);
            var popup = popupGO.GetComponent<CreateAccountPopup>();
            // Whether a session exists is passed first, ahead of the email and bonus values.
            popup.Initialize(GALROREL.I.Session.HasSession, email, GALROREL.I.Settings.Settings.DailyBonusTokens, GALROREL.I.Account.CurrentSoftCurrency, showBonus, bonusCode, handler);
            ShowPopup(popup);
        }

		public void ShowCreateAccountCompletePopup(AppStoreInfo appStoreInfo, CreateAccountCompletePopup.Handler handler = null)
		{
			var popupGO = Instantiate(CreateAccountCompletePopupPrefab);
			var popup = popupGO.GetComponent<CreateAccountCompletePopup>();
            popup.Initialize(appStoreInfo, handler);
            ShowPopup(popup);
		}

		public void ShowRewardsCenterPopup(int rewardId = -1, bool showPendingClaims = false, RewardCenterPopup.Handler handler = null)
        {
            var popupGO = Instantiate(RewardsCenterPopupPrefab);
            var popup = popupGO.GetComponent<RewardCenterPopup>();
            // The default rewardId of -1 and the showPendingClaims flag are passed through
            // unchanged. What they select is decided inside RewardCenterPopup.
            popup.Initialize(rewardId, showPendingClaims, handler);
            ShowPopup(popup);
        }

        public void ShowEarnTokensPopup(AppStoreInfo appStoreInfo,
                                        bool surveyAvailable,
                                        int surveyCompleteTokens,
                                        int surveyCompleteRp,
                                        bool surveyAwardIsConst,
                                        EarnTokensPopup.Handler handler = null)
        {
            var popupGO = Instantiate(EarnTokensPopupPrefab);
            // The settings object is read once, so every Ads value below comes from the same
            // snapshot.
            var settings = GALROREL.I.Settings.Settings;
            var popup = popupGO.GetComponent<EarnTokensPopup>();
            popup.Initialize(
                settings.Ads.OrderFoodAvailable && GALROREL.I.Foods.IsServiceAvailable,
                settings.Ads.OrderFoodDisclaimer,
                settings.Ads.OrderFoodTokens,
                settings.Ads.OrderFoodRewardPoints,
                settings.Ads.VideoAdViewTokens,
                settings.Ads.VideoAdViewRewardPoints,
                settings.Ads.AvailableOffersMaxNumber == 0 || GALROREL.I.Ads.WatchEarnOfferAvailable,
                GALROREL.I.Ads.WatchEarnOfferCoolDown,
                surveyAvailable,
                surveyCompleteTokens,
                surveyCompleteRp,
                surveyAwardIsConst,
                appStoreInfo,
                handler);
            ShowPopup(popup);
        }

        public void ShowEarnCreditsPopup(EarnCreditsPopup.Handler handler = null)
        {
            var popupGO = Instantiate(EarnCreditsPopupPrefab);
            var settings = GALROREL.I.Settings.Settings;
            var popup = popupGO.GetComponent<EarnCreditsPopup>();
            // The IAP product list comes from the settings, and the food-order availability uses
            // the same two-part condition as ShowEarnTokensPopup.
            popup.Initialize(settings.IapProducts,
                             settings.Ads.OrderFoodAvailable && GALROREL.I.Foods.IsServiceAvailable,
                              settings.Ads.OrderFoodRewardPoints,
                             settings.Ads.OrderFoodCredits,
                             handler);
            ShowPopup(popup);
        }

		public void ShowCreditsUpSellPopup(int winRp, int lostRP, bool freeGamesAvailable, IapProduct upSellProduct, IapProduct regularProduct, CreditsUpSellPopup.Handler handler = null)
		{
			var popupGO = Instantiate(CreditsUpSellPopupPrefab);
			var popup = popupGO.GetComponent<CreditsUpSellPopup>();
			// Initialize takes the two products first, then the reward-point values and the
			// free-games flag, which is a different order from this method's parameters.
			popup.Initialize(upSellProduct, regularProduct, winRp, lostRP, freeGamesAvailable, handler);
			ShowPopup(popup);
		}

		public void ShowWonPrizesPopup(WonPrizesPopup.Handler handler = null)
        {
			var popupGO = Instantiate(WonPrizesPopupPrefab);
            var popup = popupGO.GetComponent<WonPrizesPopup>();
            popup.Initialize(handler);
            ShowPopup(popup);
        }

        public void ShowPrizesPopup(PrizesPopup.Handler handler = null)
        {
			var popupGO = Instantiate(PrizesPopupPrefab);
            var popup = popupGO.GetComponent<PrizesPopup>();
            popup.Initialize(handler);
            ShowPopup(popup);
        }

        public void ShowRedeemRewardPopup(Currency currency, int rewardAmount, RedeemRewardPopup.Handler handler = null)
        {
			var popupGO = Instantiate(RedeemRewardPopupPrefab);
			var popup = popupGO.GetComponent<RedeemRewardPopup>();
			popup.Initialize(currency, rewardAmount, handler);
            ShowPopup(popup);
        }

        public virtual void ShowCreditPaymentSuccessPopup(int amount, PaymentSuccessPopup.Handler handler = null)
        {
            var popupGO = Instantiate(CreditPaymentSuccessPopupPrefab);
            var popup = popupGO.GetComponent<PaymentSuccessPopup>();
            popup.Initialize(amount, handler);
            ShowPopup(popup);
        }

        public void ShowCreditLoginPaymentSuccessPopup(int amount, PaymentLoginSuccessPopup.Handler handler = null)
        {
            var popupGO = Instantiate(CreditPaymentLoginSuccessPopupPrefab);
            var popup = popupGO.GetComponent<PaymentLoginSuccessPopup>();
            popup.Initialize(amount, handler);
            ShowPopup(popup);
        }

		public void ShowWinRegisterPopup(int softCurrency, int rewardPoints, WinRegisterPopup.Handler handler = null)
		{
			var popupGO = Instantiate(WinRegisterPopupPrefab);
			var popup = popupGO.GetComponent<WinRegisterPopup>();
            // The account's current soft currency is added so the popup can tell what kind of soft
            // currency the softCurrency amount is in.
            popup.Initialize(softCurrency, rewardPoints, GALROREL.I.Account.CurrentSoftCurrency, handler);
			ShowPopup(popup);
		}

		public void ShowTermsAndConditionsPopup(TermsConditionsPopup.Handler handler = null)
		{
			var popupGO = Instantiate(TermsConditionsPopupPrefab);
			var popup = popupGO.GetComponent<TermsConditionsPopup>();
			popup.Initialize(handler);
			ShowPopup(popup);
		}

        public void ShowPostalCodeInputPopup(PostalCodeInputPopup.Handler handler = null)
        {
            var popupGO = Instantiate(PostalCodeInputPopupPrefab);
            var popup = popupGO.GetComponent<PostalCodeInputPopup>();
            popup.Initialize(handler);
            ShowPopup(popup);
        }

        public void ShowNativeSurvataSurveyPopup(string postalCode, NativeSurvataSurveyPopup.Handler handler = null)
        {
            var popupGO = Instantiate(NativeSurvataSurveyPopupPrefab);
            var popup = popupGO.GetComponent<NativeSurvataSurveyPopup>();
            // The survey URL comes from Config.Instance and the access token from the current
            // session. Both are read at call time.
            popup.Initialize(Config.Instance.SurvataSurveyUrl, GALROREL.I.Session.AccessToken, GALROREL.I.Settings.Settings.Ads.MinSurveyTime, postalCode, handler);
            ShowPopup(popup);
        }

        public void ShowSurvataSurveyPopup(string postalCode, SurvataSurveyPopup.Handler handler = null)
        {
            var popupGO = Instantiate(SurvataSurveyPopupPrefab);
            var popup = popupGO.GetComponent<SurvataSurveyPopup>();
            // Unlike the native variant, this one also receives the survey completion rewards from
            // the Ads settings.
            popup.Initialize(Config.Instance.SurvataSurveyUrl,
                             GALROREL.I.Session.AccessToken,
                             GALROREL.I.Settings.Settings.Ads.MinSurveyTime,
                             postalCode,
                             GALROREL.I.Settings.Settings.Ads.SurveyCompleteTokens,
                             GALROREL.I.Settings.Settings.Ads.SurveyCompleteRewardPoints,
                             handler);
            ShowPopup(popup);
        }

		public void ShowTypeFormSurveyPopup(TypeFormSurvey survey, TypeFormSurveyPopup.Handler handler = null)
		{
            var popupGO = Instantiate(TypeFormSurveyPopupPrefab);
            var popup = popupGO.GetComponent<TypeFormSurveyPopup>();
            // Reads the current game's Code, so GALROREL.I.Games.CurrentGame must be set when this
            // is called, or the member access throws.
            popup.Initialize(Config.Instance.TypeFormSurveyUrl,
							 GALROREL.I.Session.AccessToken,
							 GALROREL.I.Games.CurrentGame.Code,
                             survey,
                             handler);
			ShowPopup(popup);
		}

        public void ShowScoreSubmitPopup(int score, string nickname = null, string emoticon = null, LeaderboardEntrance entrance = null, ScoreSubmitPopup.Handler handler = null)
        {
			var popupGO = Instantiate(ScoreSubmitPopupPrefab);
            var popup = popupGO.GetComponent<ScoreSubmitPopup>();
            // Initialize takes the handler second, ahead of the optional nickname, emoticon and
            // entrance, which may all be null.
            popup.Initialize(score, handler, nickname, emoticon, entrance);
            ShowPopup(popup);
        }

        public void ShowLeaderboardToasterPopup(int place, LeaderboardType leaderboardName, LeaderboardToasterPopup.Handler handler = null)
        {
            var popupGO = Instantiate(LeaderboardToasterPopupPrefab);
            var popup = popupGO.GetComponent<LeaderboardToasterPopup>();
            popup.Initialize(place, leaderboardName, handler);
            ShowPopup(popup);
        }

        public void ShowConfigChangePopup(Config.UrlConfig[] configs, Dictionary<string, string> terminals, string password, string clientVersion, ConfigInfo info = null, ConfigChangePopup.Handler handler = null)
		{
			var popupGO = Instantiate(ConfigChangePopupPrefab);
			var popup = popupGO.GetComponent<ConfigChangePopup>();
            popup.Initialize(configs, terminals, password, clientVersion, info, handler);
			ShowPopup(popup);
		}

		public void ShowGameSwitchPopup(GalrorelGame[] games, GameSwitchPopup.Handler handler = null)
		{
			var popupGO = Instantiate(GameSwitchPopupPrefab);
			var popup = popupGO.GetComponent<GameSwitchPopup>();
			popup.Initialize(games, handler);
			ShowPopup(popup);
		}

		public void ShowAppStorePromoPopup(AppStoreInfo appStoreInfo, string email = null, AppStorePromoPopup.Handler handler = null)
		{
			var popupGO = Instantiate(AppStorePromoPopupPrefab);
			var popup = popupGO.GetComponent<AppStorePromoPopup>();
			popup.Initialize(appStoreInfo, email, handler);
			ShowPopup(popup);
		}

        /// <summary>
        /// Defaults to AppStoreClaimBonusPopup.State.None when no state is given.
        /// </summary>
        public void ShowAppStoreClaimBonusPopup(AppStoreClaimBonusPopup.State state = AppStoreClaimBonusPopup.State.None, AppStoreClaimBonusPopup.Handler handler = null)
        {
			var popupGO = Instantiate(AppStoreClaimBonusPopupPrefab);
			var popup = popupGO.GetComponent<AppStoreClaimBonusPopup>();
            popup.Initialize(state, handler);
			ShowPopup(popup);
        }

		public void ShowAppStoreBonusClaimedPopup(int tokens, int rewardPoints, AppStoreBonusClaimedPopup.Handler handler = null)
		{
			var popupGO = Instantiate(AppStoreBonusClaimedPopupPrefab);
			var popup = popupGO.GetComponent<AppStoreBonusClaimedPopup>();
			popup.Initialize(tokens, rewardPoints, handler);
			ShowPopup(popup);
		}

        public void ShowAppStoreEmailSendCompletePopup(bool iosStoreVersionExists, bool playStoreVersionExists, string appLogoUrl, string email = null, AppStoreEmailSendCompletePopup.Handler handler = null)
		{
			var popupGO = Instantiate(AppStoreEmailSendCompletePopupPrefab);
			var popup = popupGO.GetComponent<AppStoreEmailSendCompletePopup>();
			popup.Initialize(iosStoreVersionExists, playStoreVersionExists, appLogoUrl, email, handler);
			ShowPopup(popup);
		}

		public void ShowAppStoreBonusRedeemGuidePopup(string code, string gameName, AppStoreBonusRedeemGuidePopup.Handler handler = null)
		{
			var popupGO = Instantiate(AppStoreBonusRedeemGuidePopupPrefab);
			var popup = popupGO.GetComponent<AppStoreBonusRedeemGuidePopup>();
			popup.Initialize(code, gameName, handler);
			ShowPopup(popup);
		}

		public void ShowCreditCardTransactionPopup(CreditCardTransactionPopup.State state, string errorMessage = null, CreditCardTransactionPopup.Handler handler = null)
		{
			var popupGO = Instantiate(CreditCardTransactionPrefab);
			var popup = popupGO.GetComponent<CreditCardTransactionPopup>();
			popup.Initialize(state, errorMessage, handler);
			ShowPopup(popup);
		}

		public void ShowEnterPinPopup(string pin, EnterPinPopup.Reason reason, EnterPinPopup.Handler handler = null)
		{
			var popupGO = Instantiate(EnterPinPopupPrefab);
			var popup = popupGO.GetComponent<EnterPinPopup>();
			popup.Initialize(pin, reason, handler);
			ShowPopup(popup);
		}

		public void ShowSetPinPopup(SetPinPopup.Handler handler = null)
		{
			var popupGO = Instantiate(SetPinPopupPrefab);
			var popup = popupGO.GetComponent<SetPinPopup>();
			popup.Initialize(handler);
			ShowPopup(popup);
		}

		public void ShowTabCompletePopup(TabCompletePopup.Handler handler = null)
		{
			var popupGO = Instantiate(TabCompletePopupPrefab);
			var popup = popupGO.GetComponent<TabCompletePopup>();
			// Only the Ads section of the settings is used here, for the food-order tokens,
			// credits and reward points.
			var settings = GALROREL.I.Settings.Settings.Ads;
            popup.Initialize(settings.OrderFoodTokens, settings.OrderFoodCredits, settings.OrderFoodRewardPoints, handler);
			ShowPopup(popup);
		}

		public void ShowTabEmailInputPopup(TabEmailInputPopup.Handler handler = null)
		{
			var popupGO = Instantiate(TabEmailInputPopupPrefab);
			var popup = popupGO.GetComponent<TabEmailInputPopup>();
            popup.Initialize(handler);
			ShowPopup(popup);
		}

		/// <summary>
		/// Shares CreditCardTransactionPopup's component type, State and Handler with
		/// ShowCreditCardTransactionPopup, and differs only in the prefab it clones.
		/// </summary>
		public void ShowCanadianCreditCardTransactionPopup(CreditCardTransactionPopup.State state, string errorMessage = null, CreditCardTransactionPopup.Handler handler = null)
		{
			var popupGO = Instantiate(CanadianCreditCardTransactionPopupPrefab);
			var popup = popupGO.GetComponent<CreditCardTransactionPopup>();
			popup.Initialize(state, errorMessage, handler);
			ShowPopup(popup);
		}

		public void ShowContactUsPopup(ContactUsPopup.Handler handler = null)
		{
			var popupGO = Instantiate(ContactUsPopupPrefab);
			var popup = popupGO.GetComponent<ContactUsPopup>();
            popup.Initialize(handler);
			ShowPopup(popup);
		}

		public void ShowContactUsSendPopup(string subject, SupportService.SubjectType subjectType, string email = null, ContactUsSendPopup.Handler handler = null)
        {
			var popupGO = Instantiate(ContactUsSendPopupPrefab);
			var popup = popupGO.GetComponent<ContactUsSendPopup>();
			popup.Initialize(subject, subjectType, email, handler);
			ShowPopup(popup);
		}

		public void ShowTerminalMapPopup(string mapImageUrl, TerminalMapPopup.Handler handler = null)
        {
			var popupGO = Instantiate(TerminalMapPopupPrefab);
			var popup = popupGO.GetComponent<TerminalMapPopup>();
			popup.Initialize(mapImageUrl, handler);
			ShowPopup(popup);
		}

        public void ShowRecentPrizesWonPopup(RecentPrizesWonPopup.Handler handler = null)
        {
			var popupGO = Instantiate(RecentPrizesWonPopupPrefab);
			var popup = popupGO.GetComponent<RecentPrizesWonPopup>();
            popup.Initialize(handler);
			ShowPopup(popup);
        }

        public void ShowWatchEarnAdPopup(int tokensToEarn,
										 int rewardsToEarn,
                                         int claimActivationTime,
                                         int clickThroughTokens,
                                         int clickThroughRewardPoints, 
                                         string adUrl,
                                         string clickThroughUrl,
                                         int duration,
                                         VastEvents vastEvents,
                                         WatchEarnAdPopup.Handler handler = null)
        {
            var popupGO = Instantiate(WatchEarnAdPopupPrefab);
            var popup = popupGO.GetComponent<WatchEarnAdPopup>();
            // Every value is passed through unchanged. This manager adds nothing from settings for
            // watch-and-earn ads.
            popup.Initialize(tokensToEarn,
							 rewardsToEarn,
                             claimActivationTime,
                             clickThroughTokens,
                             clickThroughRewardPoints,
                             adUrl,
                             clickThroughUrl,
                             duration,
                             vastEvents,
                             handler);
            ShowPopup(popup);
        }

        public void ShowInterstitialAdPopup(int skipActivationTime,
                                            int videoTime,
                                            int clickThroughTokens,
                                            int clickThroughRewardPoints,
                                            string adUrl,
                                            string clickThroughUrl,
                                            int duration,
                                            VastEvents vastEvents,
                                            InterstitialAdPopup.Handler handler = null)
        {
            var popupGO = Instantiate(InterstitialAdPopupPrefab);
            var popup = popupGO.GetComponent<InterstitialAdPopup>();
            popup.Initialize(skipActivationTime,
                             videoTime,
                             clickThroughTokens,
                             clickThroughRewardPoints, 
                             adUrl,
                             clickThroughUrl,
                             duration,
                             vastEvents,
                             handler);
            ShowPopup(popup);
        }

        public void ShowPregameAdPopup(int skipActivationTime,
                                       int videoTime,
                                       int clickThroughTokens,
                                       int clickThroughRewardPoints,
                                       string adUrl,
                                       string clickThroughUrl,
                                       int duration,
                                       VastEvents vastEvents,
                                       PregameAdPopup.Handler handler = null)
        {
            var popupGO = Instantiate(PregameAdPopupPrefab);
            var popup = popupGO.GetComponent<PregameAdPopup>();
            popup.Initialize(skipActivationTime,
                             videoTime,
                             clickThroughTokens,
                             clickThroughRewardPoints, 
                             adUrl,
                             clickThroughUrl,
                             duration,
                             vastEvents,
                             handler);
            ShowPopup(popup);
        }

        public void ShowInGameAdPopup(int skipActivationTime,
                                      int videoTime,
                                      string adUrl,
                                      string clickThroughUrl,
                                      int duration,
                                      VastEvents vastEvents,
                                      IngameAdPopup.Handler handler = null)
        {
            var popupGO = Instantiate(IngameAdPopupPrefab);
            var popup = popupGO.GetComponent<IngameAdPopup>();
            // Unlike the interstitial and pregame variants, the in-game ad takes no click-through
            // token or reward-point amounts.
            popup.Initialize(skipActivationTime, videoTime, adUrl, clickThroughUrl, duration, vastEvents, handler);
            ShowPopup(popup);
        }

		public void ShowSpinnerPopup(string message)
		{
			var popupGO = Instantiate(SpinnerPopupPrefab);
			var popup = popupGO.GetComponent<SpinnerPopup>();
			// Recorded before ShowPopup so that HideSpinnerPopup can reach the spinner even while
			// it is still waiting in the queue.
			spinnerPopup = popup;
			popup.Initialize();
            ShowPopup(popup);
		}

		public void HideSpinnerPopup()
		{
			// Hide(popup) drops the spinner from the queue if it is waiting, closes it if it is
			// current, and does nothing if another popup has already replaced it. The field is
			// cleared in every case.
			if (spinnerPopup != null)
			{
                Hide(spinnerPopup);
				spinnerPopup = null;
			}
		}

        /// <summary>
        /// Destroys the waiting popup's GameObject but leaves the field pointing at it. Every
        /// caller reassigns or nulls pendingPopup right after calling this.
        /// </summary>
        protected void clearPendingPopup()
        {
            if (pendingPopup != null)
            {
                Destroy(pendingPopup.gameObject);
            }
        }

        /// <summary>
        /// Nulling the field before ShowPopup matters for two reasons. ShowPopup, now running in
        /// the Closed state, sees nothing queued and starts the entry animation. Without it, the
        /// popup would queue itself again. SetActive(true) undoes the deactivation applied when the
        /// popup was parked.
        /// </summary>
        protected void checkPendingPopup()
        {
            if (pendingPopup != null)
            {
                var popup = pendingPopup;
                pendingPopup = null;
                popup.gameObject.SetActive(true);
                ShowPopup(popup);
            }
        }

		/// <summary>
		/// Also true while the current popup is still opening or already animating out, because
		/// currentPopup is cleared only at the end of animatePopupOut.
		/// </summary>
		public bool HasActivePopup()
		{
			return currentPopup != null;
		}

		public void ShowPopup(AbstractPopup popup)
        {
            // Parenting with worldPositionStays false keeps the prefab's local layout inside the
            // container. This is done before the state check, so queued popups also sit in the
            // container.
            popup.gameObject.transform.SetParent(popupsContainer.transform, false);

            // Any state other than Closed puts the popup in the single pending slot, and any
            // earlier waiting popup is destroyed.
            if (currentPopupState != PopupState.Closed)
            {
                clearPendingPopup();
                pendingPopup = popup;

                // From Opening or Closing the popup stays inactive and waits until an
                // animatePopupOut finishes and calls checkPendingPopup. From Opened, execution
                // continues below and the new popup replaces the current one.
                if (currentPopupState != PopupState.Opened)
                {
                    popup.gameObject.SetActive(false);
                    return;
                }
            }

            // Starts closing the previous popup, if there is one, without turning the container
            // off. In the replacement case animatePopupOut later leaves the container active
            // because pendingPopup is set.
            Hide(false);
            currentPopup = popup;
            // Each popup decides through RequiresBackDrop whether the container's Image is shown
            // behind it.
            backDrop.enabled = popup.RequiresBackDrop;
            popup.BeforeShow();
            popupsContainer.SetActive(true);
            // Set even when the entry animation is deferred. This means further ShowPopup calls
            // during the old popup's exit animation queue instead of replacing again.
            currentPopupState = PopupState.Opening;

            // In the replacement case pendingPopup still holds this popup, so the entry animation
            // waits until checkPendingPopup shows it again after the old popup's exit.
            if (pendingPopup == null)
            {
                StartCoroutine(animatePopupIn(popup));
            }

            if (PopupShowEvent != null)
            {
                PopupShowEvent();
            }
        }

        public void Hide(AbstractPopup popup)
        {
            // The pending slot is checked first. A popup that has just replaced an opened one is
            // both pending and current, so hiding it only destroys it and empties the queue, and
            // the old popup's running exit then closes the container. A popup that is neither
            // pending nor current is ignored.
            if (pendingPopup == popup)
            {
                clearPendingPopup();
                pendingPopup = null;
            }
            else if (currentPopup == popup)
            {
                Hide(true);
            }
        }

        public void Hide(bool hideModal = true)
        {
            // A second Hide during a close is a no-op and raises no event, which prevents two exit
            // animations from running for the same popup.
            if (currentPopupState == PopupState.Closing)
            {
                return;
            }

            // With a current popup the close is asynchronous, and hideModal is handed to
            // animatePopupOut. Without one, hideModal true closes the container at once, while
            // false changes nothing except raising the event.
            if (currentPopup != null)
            {
                currentPopupState = PopupState.Closing;
                currentPopup.BeforeHide();
                StartCoroutine(animatePopupOut(currentPopup, hideModal));
            }
            else if (hideModal)
            {
                currentPopupState = PopupState.Closed;
                popupsContainer.SetActive(false);
            }

            if (PopupHideEvent != null)
            {
                PopupHideEvent();
            }
        }

        protected IEnumerator animatePopupIn(AbstractPopup popup)
        {
            // A null coroutine means the popup has no entry animation. Nothing is yielded then, so
            // Unity runs this body to the end inside StartCoroutine, and AfterShow plus the Opened
            // state happen before ShowPopup continues.
            Coroutine coroutine = popup.AnimateIn();
            if (coroutine != null)
            {
                yield return coroutine;
            }

            popup.AfterShow();
            currentPopupState = PopupState.Opened;
        }

        protected IEnumerator animatePopupOut(AbstractPopup popup, bool hideModal)
        {
            // As with the entry animation, a null coroutine makes the whole exit run synchronously
            // inside the Hide call that started it.
            Coroutine coroutine = popup.AnimateOut();
            if (coroutine != null)
            {
                yield return coroutine;
            }

            // The popup is detached before AfterHide and the state is reset before Destroy and
            // checkPendingPopup. This way a queued popup's ShowPopup sees Closed and is displayed
            // directly rather than queued again.
            popup.transform.SetParent(null);
            popup.AfterHide();
            currentPopupState = PopupState.Closed;
            // Cleared even if currentPopup already points at a replacement popup. That replacement
            // is still in pendingPopup and becomes current again through checkPendingPopup.
            currentPopup = null;
            Destroy(popup.gameObject);

            // The container is turned off when a full hide was asked for or nothing is waiting.
            // For example, after Hide(true) with a popup queued, it is switched off here and then
            // switched back on by the ShowPopup that checkPendingPopup triggers.
            if (hideModal || pendingPopup == null)
            {
                popupsContainer.SetActive(false);
            }

            checkPendingPopup();
        }

		/// <summary>
		/// Only fields that are still null are loaded, so inspector assignments and earlier calls
		/// take precedence. Resources.Load returns null when nothing exists at the path, and "as
		/// GameObject" gives null for other asset types, so a field can stay null and be filled by
		/// a later call with another path.
		/// </summary>
		virtual protected void initializePrefabs(string path)
        {
			if (AccountPopupPrefab == null)
            {
                AccountPopupPrefab = Resources.Load(path + "AccountPopup") as GameObject;
            }

            if (LoginPopupPrefab == null)
            {
				LoginPopupPrefab = Resources.Load(path + "LoginPopup") as GameObject;
            }

            if (CreateAccountPopupPrefab == null)
            {
				CreateAccountPopupPrefab = Resources.Load(path + "CreateAccountPopup") as GameObject;
            }

            if (ChangeEmailPopupPrefab == null)
            {
				ChangeEmailPopupPrefab = Resources.Load(path + "ChangeEmailPopup") as GameObject;
            }

            if (ForgotPasswordPopupPrefab == null)
            {
				ForgotPasswordPopupPrefab = Resources.Load(path + "ForgotPasswordPopup") as GameObject;
            }

			if (DailyBonusPopupPrefab == null)
			{
				DailyBonusPopupPrefab = Resources.Load(path + "DailyBonusPopup") as GameObject;
			}

			if (DailyBonusClaimedPopupPrefab == null)
			{
				DailyBonusClaimedPopupPrefab = Resources.Load(path + "DailyBonusClaimedPopup") as GameObject;
			}

			if (ChangePasswordPopupPrefab == null)
			{
				ChangePasswordPopupPrefab = Resources.Load(path + "ChangePasswordPopup") as GameObject;
			}

            if (RewardsCenterPopupPrefab == null)
            {
                // The resource name is "RewardCenterPopup", without the s that appears in the
                // field name.
                RewardsCenterPopupPrefab = Resources.Load(path + "RewardCenterPopup") as GameObject;
            }

            if (EarnTokensPopupPrefab == null)
            {
                EarnTokensPopupPrefab = Resources.Load(path + "EarnTokensPopup") as GameObject;
            }

			if (EarnCreditsPopupPrefab == null)
			{
				EarnCreditsPopupPrefab = Resources.Load(path + "EarnCreditsPopup") as GameObject;
			}
            
			if (CreditsUpSellPopupPrefab == null)
			{
				CreditsUpSellPopupPrefab = Resources.Load(path + "CreditsUpSellPopup") as GameObject;
			}

            if (WonPrizesPopupPrefab == null)
            {
                WonPrizesPopupPrefab = Resources.Load(path + "WonPrizesPopup") as GameObject;
            }

            if (PrizesPopupPrefab == null)
            {
                PrizesPopupPrefab = Resources.Load(path + "PrizesPopup") as GameObject;
            }

            // Tries the "WinRegistrationPopup" asset first. The next check loads
            // "WinRegisterPopup" only if that first load left the field null.
            if (WinRegisterPopupPrefab == null)
            {
                WinRegisterPopupPrefab = Resources.Load(path + "WinRegistrationPopup") as GameObject;
            }

			if (WinRegisterPopupPrefab == null)
			{
				WinRegisterPopupPrefab = Resources.Load(path + "WinRegisterPopup") as GameObject;
			}

			if (ErrorPopupPrefab == null)
			{
				ErrorPopupPrefab = Resources.Load(path + "ErrorPopup") as GameObject;
			}

			if (NotEnoughPopupPrefab == null)
			{
				NotEnoughPopupPrefab = Resources.Load(path + "NotEnoughPopup") as GameObject;
			}

			if (AlertPopupPrefab == null)
            {
                AlertPopupPrefab = Resources.Load(path + "AlertPopup") as GameObject;
            }

			if (TermsConditionsPopupPrefab == null)
            {
                TermsConditionsPopupPrefab = Resources.Load(path + "TermsConditionsPopup") as GameObject;
            }

			if (CreateAccountCompletePopupPrefab == null)
			{
				CreateAccountCompletePopupPrefab = Resources.Load(path + "CreateAccountCompletePopup") as GameObject;
			}

			if (SpinnerPopupPrefab == null)
            {
                SpinnerPopupPrefab = Resources.Load(path + "SpinnerPopup") as GameObject;
            }

			if (ConfirmPopupPrefab == null)
            {
                ConfirmPopupPrefab = Resources.Load(path + "ConfirmPopup") as GameObject;
            }

			if (PremiumGameLeaveConfirmPopupPrefab == null)
			{
				PremiumGameLeaveConfirmPopupPrefab = Resources.Load(path + "PremiumGameLeaveConfirmPopup") as GameObject;
			}

			if (SingleInputPopupPrefab == null)
			{
				SingleInputPopupPrefab = Resources.Load(path + "SingleInputPopup") as GameObject;
			}

            if (CreditPaymentSuccessPopupPrefab == null)
            {
                CreditPaymentSuccessPopupPrefab = Resources.Load(path + "CreditPaymentSuccessPopup") as GameObject;
            }

			if (CreditPaymentLoginSuccessPopupPrefab == null)
			{
				CreditPaymentLoginSuccessPopupPrefab = Resources.Load(path + "CreditPaymentLoginSuccessPopup") as GameObject;
			}

			if (SurvataSurveyPopupPrefab == null)
			{
				SurvataSurveyPopupPrefab = Resources.Load(path + "SurvataSurveyPopup") as GameObject;
			}

			if (NativeSurvataSurveyPopupPrefab == null)
			{
				NativeSurvataSurveyPopupPrefab = Resources.Load(path + "NativeSurvataSurveyPopup") as GameObject;
			}

			if (SurveyCompletePopupPrefab == null)
			{
				SurveyCompletePopupPrefab = Resources.Load(path + "SurveyCompletePopup") as GameObject;
			}

			if (TypeFormSurveyPopupPrefab == null)
			{
				TypeFormSurveyPopupPrefab = Resources.Load(path + "TypeFormSurveyPopup") as GameObject;
			}

			if (ScoreSubmitPopupPrefab == null)
            {
                ScoreSubmitPopupPrefab = Resources.Load(path + "ScoreSubmitPopup") as GameObject;
            }

            if (LeaderboardToasterPopupPrefab == null)
            {
                LeaderboardToasterPopupPrefab = Resources.Load(path + "LeaderboardToasterPopup") as GameObject;
            }

			if (RedeemRewardPopupPrefab == null)
			{
				RedeemRewardPopupPrefab = Resources.Load(path + "RedeemRewardPopup") as GameObject;
			}

            if (PostalCodeInputPopupPrefab == null)
            {
                PostalCodeInputPopupPrefab = Resources.Load(path + "PostalCodeInputPopup") as GameObject;
            }

            if (ConfigChangePopupPrefab == null)
            {
                ConfigChangePopupPrefab = Resources.Load(path + "ConfigChangePopup") as GameObject;
            }

			if (GameSwitchPopupPrefab == null)
			{
				GameSwitchPopupPrefab = Resources.Load(path + "GameSwitchPopup") as GameObject;
			}

			if (CreditCardTransactionPrefab == null)
			{
				// The resource name ends in "Popup", although the field is named
				// CreditCardTransactionPrefab.
				CreditCardTransactionPrefab = Resources.Load(path + "CreditCardTransactionPopup") as GameObject;
			}

			if (EnterPinPopupPrefab == null)
			{
				EnterPinPopupPrefab = Resources.Load(path + "EnterPinPopup") as GameObject;
			}

			if (SetPinPopupPrefab == null)
			{
				SetPinPopupPrefab = Resources.Load(path + "SetPinPopup") as GameObject;
			}

			if (TabCompletePopupPrefab == null)
			{
				TabCompletePopupPrefab = Resources.Load(path + "TabCompletePopup") as GameObject;
			}

			if (TabEmailInputPopupPrefab == null)
			{
				TabEmailInputPopupPrefab = Resources.Load(path + "TabEmailInputPopup") as GameObject;
			}

			if (CanadianCreditCardTransactionPopupPrefab == null)
			{
				CanadianCreditCardTransactionPopupPrefab = Resources.Load(path + "CanadianCreditCardTransactionPopup") as GameObject;
			}

			if (AppStorePromoPopupPrefab == null)
			{
				AppStorePromoPopupPrefab = Resources.Load(path + "AppStorePromoPopup") as GameObject;
			}

			if (AppStoreClaimBonusPopupPrefab == null)
			{
				AppStoreClaimBonusPopupPrefab = Resources.Load(path + "AppStoreClaimBonusPopup") as GameObject;
			}

			if (AppStoreBonusClaimedPopupPrefab == null)
			{
				AppStoreBonusClaimedPopupPrefab = Resources.Load(path + "AppStoreBonusClaimedPopup") as GameObject;
			}

			if (AppStoreEmailSendCompletePopupPrefab == null)
			{
				AppStoreEmailSendCompletePopupPrefab = Resources.Load(path + "AppStoreEmailSendCompletePopup") as GameObject;
			}

			if (AppStoreBonusRedeemGuidePopupPrefab == null)
            {
                AppStoreBonusRedeemGuidePopupPrefab = Resources.Load(path + "AppStoreBonusRedeemGuidePopup") as GameObject;
            }

			if (WatchEarnAdPopupPrefab == null)
			{
				WatchEarnAdPopupPrefab = Resources.Load(path + "WatchEarnAdPopup") as GameObject;
			}

			if (InterstitialAdPopupPrefab == null)
			{
				InterstitialAdPopupPrefab = Resources.Load(path + "InterstitialAdPopup") as GameObject;
			}

            if (PregameAdPopupPrefab == null)
            {
                PregameAdPopupPrefab = Resources.Load(path + "PregameAdPopup") as GameObject;
            }

            if (IngameAdPopupPrefab == null)
            {
                IngameAdPopupPrefab = Resources.Load(path + "IngameAdPopup") as GameObject;
            }

			if (ContactUsPopupPrefab == null)
			{
				ContactUsPopupPrefab = Resources.Load(path + "ContactUsPopup") as GameObject;
			}

			if (ContactUsSendPopupPrefab == null)
            {
                ContactUsSendPopupPrefab = Resources.Load(path + "ContactUsSendPopup") as GameObject;
            }

			if (TerminalMapPopupPrefab == null)
            {
                TerminalMapPopupPrefab = Resources.Load(path + "TerminalMapPopup") as GameObject;
            }

            if (RecentPrizesWonPopupPrefab == null)
            {
                RecentPrizesWonPopupPrefab = Resources.Load(path + "RecentPrizesWonPopup") as GameObject;
            }
        }

        virtual protected void Awake()
        {
            // Registers this manager in GALROREL.I.Popups before loading any prefab.
            GALROREL.I.Popups = this;
        
            // In the GameSceneLandscape scene the landscape folder is loaded first, so its assets
            // take precedence. The following call with the default folder then fills only the
            // fields that are still null.
            if (GALROREL.I.Screens.CurrentScene == ScreenService.CommonScene.GameSceneLandscape)
            {
                initializePrefabs("Prefabs/PopupsLandscape/");
            }

            initializePrefabs("Prefabs/Popups/");
        }

        virtual protected void Start()
		{
		}
	}
}
