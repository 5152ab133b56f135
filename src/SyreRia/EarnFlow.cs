/*
 * Guides the user to earn soft currency, branching on the account's current currency: tokens lead
 * to an ad or the earn-tokens popup, credits to the earn-credits popup. Survey availability, type
 * and rewards are set in the constructor from ad settings. A fetched form survey may replace them
 * just before the tokens popup opens. Most choices report Success to the optional handler and then
 * start another flow, an ad, a purchase or a navigation. So the handler learns which choice was
 * made, not how it turned out.
 */
namespace SyreRia
{
	public class EarnFlow : AbstractFlow
	{
		public delegate void Handler( Result result );

		public enum Result
		{
			Success,
			Fail
		}

		/// <summary>
		/// Decides which survey flow the survey button starts and the flag passed to the tokens
		/// popup.
		/// </summary>
		private enum SurveyType
		{
			Survata,
			TypeForm,
			TapResearch
		}

		private Handler handler;
		private TypeFormSurvey survey;
		private bool noFunds;
		private bool earnTokensAdAvailable;
		private bool surveyAvailable;
		private int surveyTokens;
		private int surveyRp;
		private SurveyType surveyType;

		// Constructors.
		public EarnFlow( bool noFunds, Handler handler = null )
		{
			this.noFunds = noFunds;
			this.handler = handler;

			AdSettings adSettings = GALROREL.I.Settings.Settings.Ads;
			// Either of the two ad settings is enough to make a tokens ad worth requesting.
			this.earnTokensAdAvailable = adSettings.KiipEnabled || adSettings.MediaBrixEnabled;

			if ( adSettings.SurveysAvailable )
			{
				this.surveyAvailable = true;
				this.surveyType = SurveyType.Survata;
				this.surveyTokens = adSettings.SurveyCompleteTokens;
				this.surveyRp = adSettings.SurveyCompleteRewardPoints;
			}

			// This check runs after the general survey setting. When both apply, this branch's
			// type, tokens and points overwrite the earlier ones.
			if ( adSettings.TapResearchEnabled && GALROREL.I.Surveys.IsTapResearchAvailable )
			{
				this.surveyAvailable = true;
				this.surveyType = SurveyType.TapResearch;
				this.surveyTokens = adSettings.TapResearchMaxTokens;
				this.surveyRp = adSettings.TapResearchMaxRewardPoints;
			}
		}

		// Public methods.
		public override void Start( bool restore )
		{
			startFlow();
		}

		public override void Terminate() {}

		// Private methods.
		private void loadSurveyInfo()
		{
			GALROREL.I.Popups.ShowSpinnerPopup( "Loading..." );
			GALROREL.I.Surveys.GetTypeFormSurveys( delegate( TypeFormSurveyResponse response )
			{
				GALROREL.I.Popups.HideSpinnerPopup();

				// A fetched form survey replaces whatever the constructor chose. On failure or an
				// empty response the earlier choice stands, and the tokens popup opens either way.
				if ( response.IsSuccess && response.TypeForm != null )
				{
					survey = response.TypeForm;
					surveyAvailable = true;
					surveyType = SurveyType.TypeForm;
					surveyTokens = survey.CompleteTokens;
					surveyRp = survey.CompleteRewardPoints;
				}

				showEarnTokensPopup();
			} );
		}

		private void startFlow()
		{
			// A currency not listed here starts nothing and never calls the handler.
			switch ( GALROREL.I.Account.CurrentSoftCurrency )
			{
				case Currency.TOKENS:		startEarnTokensFlow();					break;
				case Currency.CREDITS:		showEarnCreditsPopup();					break;
			}
		}

		private void startEarnTokensFlow()
		{
			// Only an out-of-funds start with an ad source tries to play an ad straight away. If
			// no ad becomes ready, and in every other case, the flow falls back to loading survey
			// info and then the tokens popup.
			if ( noFunds && earnTokensAdAvailable )
			{
				GALROREL.I.Popups.ShowSpinnerPopup( "Loading Ad..." );
				GALROREL.I.Ads.RequestEarnTokensAd( delegate( bool ready )
				{
					GALROREL.I.Popups.HideSpinnerPopup();
					if ( ready )
					{
						GALROREL.I.Ads.ShowWatchEarnVideo();
						resolve( Result.Success );
					}
					else
						loadSurveyInfo();
				} );
			}
			else
				loadSurveyInfo();
		}

		private void showEarnTokensPopup()
		{
			AppStoreInfo info = null;

			if ( GALROREL.I.Games.StoreVersionExists && GALROREL.I.Session.ConnectedAccount.CanRedeemBonusCode )
			{
				info = GALROREL.I.AppStore.GetStoreInfo();
			}

			// The fifth argument is false only when the survey type is the one set by the
			// constructor's second settings check and no fetched form survey replaced it.
			GALROREL.I.Popups.ShowEarnTokensPopup( info, surveyAvailable, surveyTokens, surveyRp, surveyType != SurveyType.TapResearch, delegate( EarnTokensPopup.Result result )
			{
				switch ( result )
				{
					case EarnTokensPopup.Result.OrderFood:		GALROREL.I.Analytics.TrackEvent( "Watch & Earn Tab", "tab", "food" );	resolve( Result.Success );	navigateToFood();						break;
					// The terms flow reopens this same tokens popup when it ends, so the user can
					// choose again without the flow resolving.
					case EarnTokensPopup.Result.Terms:			showTermsAndConditionsPopup();																													break;
					case EarnTokensPopup.Result.Watch:			resolve( Result.Success );			GALROREL.I.Analytics.TrackEvent( "Watch & Earn Tab", "tab", "video" );		showWatchEarnVideo();						break;
					// Unlike the other choices, the survey flow is started before Success is
					// reported.
					case EarnTokensPopup.Result.Survey:			showSurveyPopup();					resolve( Result.Success );																					break;
					case EarnTokensPopup.Result.AppStoreInfo:	resolve( Result.Success );			showAppStoreInfoPopup();																										break;
					case EarnTokensPopup.Result.Close:			resolve( Result.Fail );																															break;
				}
			} );
		}

		private void showEarnCreditsPopup()
		{
			GALROREL.I.Analytics.TrackEvent( "Buy Credits Popup Shown" );
			GALROREL.I.Popups.ShowEarnCreditsPopup( delegate( EarnCreditsPopup.Result result, IapProduct iapProduct )
			{
				switch ( result )
				{
					case EarnCreditsPopup.Result.Buy:			buyIapProduct( iapProduct );			resolve( Result.Success );		break;
					case EarnCreditsPopup.Result.Close:			resolve( Result.Fail );																break;
					case EarnCreditsPopup.Result.WatchVideo:	resolve( Result.Success );		showWatchEarnVideo();				break;
					case EarnCreditsPopup.Result.OrderFood:		resolve( Result.Success );		navigateToFood();					break;
				}
			} );
		}

		private void navigateToFood()
		{
			GALROREL.I.Flo.NavigateFood( true );

			GALROREL.I.Analytics.TrackEvent( "Order Food Clicked" );
			GALROREL.I.Analytics.SetSessionEndSource( "earn_tokens_order_food" );
		}

		private void showWatchEarnVideo()
		{
			GALROREL.I.Ads.ShowWatchEarnVideo();
		}

		private void showTermsAndConditionsPopup()
		{
			GALROREL.I.Flow.StartTermsAndConditionsFlow( delegate( ) { showEarnTokensPopup(); } );
		}

		private void showAppStoreInfoPopup()
		{
			GALROREL.I.Flow.StartAppStoreFlow();
			GALROREL.I.Analytics.TrackEvent( "App Store Screen Shown", "source", "earn_tokens" );
		}

		private void showSurveyPopup()
		{
			switch ( surveyType )
			{
				case SurveyType.Survata:		GALROREL.I.Analytics.TrackEvent( "Survata survey Tab", "tab", "survey" );			GALROREL.I.Flow.StartSurveyFlow( SurveyFlow.SurveyType.Survata, null );						break;
				// Only the form survey passes the fetched survey object; the other two start their
				// flows with null data.
				case SurveyType.TypeForm:		GALROREL.I.Analytics.TrackEvent( "TypeForm survey Tab", "tab", "survey" );		GALROREL.I.Flow.StartSurveyFlow( SurveyFlow.SurveyType.TypeForm, this.survey );				break;
				case SurveyType.TapResearch:	GALROREL.I.Analytics.TrackEvent( "TapResearch survey Tab", "tab", "survey" );	GALROREL.I.Flow.StartSurveyFlow( SurveyFlow.SurveyType.TapResearch, null, null );			break;
			}
		}

		private void buyIapProduct( IapProduct product )
		{
			GALROREL.I.Analytics.TrackEvent( "Buy Button Pressed", "product", product.GalrorelItemId, "cents", product.Cost );

			if ( GALROREL.I.Session.HasSession && !string.IsNullOrEmpty( GALROREL.I.Session.ConnectedAccount.Email ) )
				GALROREL.I.IAP.PayForItem( product, GALROREL.I.Session.ConnectedAccount.Email );
			else
				GALROREL.I.IAP.PayForItem( product, string.Empty );
		}

		private void resolve( Result result )
		{
			if ( this.handler != null )
				this.handler( result );
		}
	}
}
