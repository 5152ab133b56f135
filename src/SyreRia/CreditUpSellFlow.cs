/*
 * Offers a bonus-credit up-sell, passing the won and lost reward points and the free-games flag to
 * the popup, and reports Success, Cancel or Fail to an optional handler. From the popup the user
 * can buy the offer, move to the fuller earn-credits popup, or close. Success is reported as soon
 * as a purchase or video is started, without waiting for its outcome.
 */
namespace SyreRia
{
	using System.Collections.Generic;

	public class CreditUpSellFlow : AbstractFlow
	{
		public delegate void Handler( Result result );

		public enum Result
		{
			Success,
			Cancel,
			Fail
		}

		private Handler handler;
		private int winRp;
		private int lostRP;
		private bool freeGamesAvailable;

		// Constructors.
		public CreditUpSellFlow( int winRp, int lostRP, bool freeGamesAvailable = true, Handler handler = null )
		{
			this.winRp = winRp;
			this.lostRP = lostRP;
			this.freeGamesAvailable = freeGamesAvailable;
			this.handler = handler;
		}

		// Public methods.
		public override void Start( bool restore )
		{
			showPopup();
		}

		public override void Terminate() {}


		// Private methods.
		private void showPopup()
		{
			GALROREL.I.Analytics.TrackEvent( "Upsell Popup Shown", true );
			// The first bonus product is the offer, paired with the first regular product of the
			// same cost. For example, a bonus item with Cost 499 pairs with the first regular item
			// whose Cost is 499. With no match the popup never opens and the flow reports Fail.
			IapProduct upSellProduct = GALROREL.I.Settings.Settings.BonusCreditIapProducts[0];
			var allowedProducts = new List<IapProduct>( GALROREL.I.Settings.Settings.IapProducts );
			IapProduct product = allowedProducts.Find( allowedProduct => allowedProduct.Cost == upSellProduct.Cost );

			if ( product != null )
			{
				GALROREL.I.Popups.ShowCreditsUpSellPopup( this.winRp, this.lostRP, this.freeGamesAvailable, upSellProduct, product, delegate( CreditsUpSellPopup.Result result )
				{
					switch ( result )
					{
						case CreditsUpSellPopup.Result.Buy:
						{ 
							GALROREL.I.Analytics.TrackEvent( "Buy Button Pressed", "product", upSellProduct.GalrorelItemId, "cents", upSellProduct.Cost );

							buyIapProduct( upSellProduct );
							resolve( Result.Success );

							break;
						}

						case CreditsUpSellPopup.Result.Store: 	showEarnCreditsPopup();						break;
						case CreditsUpSellPopup.Result.Close: 	resolve( Result.Cancel );					break;
					}
				} );
			}
			else
				resolve( Result.Fail );
		}

		private void showEarnCreditsPopup()
		{
			GALROREL.I.Analytics.TrackEvent( "Buy Credits Popup Shown" );
			GALROREL.I.Popups.ShowEarnCreditsPopup( delegate( EarnCreditsPopup.Result result, IapProduct iapProduct )
			{
				switch ( result )
				{
					// In this popup Success is reported before the purchase starts, whereas the
					// up-sell Buy branch starts the purchase first and reports after.
					case EarnCreditsPopup.Result.Buy:			resolve( Result.Success );		buyIapProduct( iapProduct );			break;
					case EarnCreditsPopup.Result.Close:			resolve( Result.Cancel );													break;
					case EarnCreditsPopup.Result.WatchVideo:	resolve( Result.Success );		showWatchEarnVideo();					break;
				}
			} );
		}

		private void showWatchEarnVideo()
		{
			GALROREL.I.Ads.ShowWatchEarnVideo();
		}

		private void buyIapProduct( IapProduct product )
		{
			// The account email goes to the payment call only when a session exists and its email
			// is non-empty; otherwise an empty string is passed.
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
