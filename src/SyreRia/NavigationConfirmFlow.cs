/*
 * Decides whether leaving the current screen needs the user's confirmation, and reports Success or
 * Cancel. Without a session, or for a non-premium account with zero tokens, reward points and
 * credits, it reports Success at once. In a game scene it asks the user, with separate popups for
 * guests, registered accounts and the premium game scene; anywhere else it reports Success.
 */
namespace SyreRia
{
	public class NavigationConfirmFlow : AbstractFlow
	{
		public delegate void Handler( Result result );

		public enum Result
		{
			Success,
			Cancel
		}

		private Handler handler;

		// Constructors.
		public NavigationConfirmFlow( Handler handler )
		{
			this.handler = handler;
		}

		public override void Start( bool restore )
		{
			// The session check comes first, before any read of the connected account below.
			if ( GALROREL.I.Session.HasSession == false )
			{
				setResult( Result.Success );
				return;
			}

			if ( GALROREL.I.IsPremium == false && GALROREL.I.Session.ConnectedAccount.Tokens == 0 && GALROREL.I.Session.ConnectedAccount.RewardPoints == 0 && GALROREL.I.Session.ConnectedAccount.Credits == 0 )
			{
				setResult( Result.Success );
				return;
			}

			if ( GALROREL.I.Screens.CurrentScene == ScreenService.CommonScene.GameSceneAirport ||
				GALROREL.I.Screens.CurrentScene == ScreenService.CommonScene.GameScenePortrait ||
				GALROREL.I.Screens.CurrentScene == ScreenService.CommonScene.GameSceneLandscape )
			{
				if ( GALROREL.I.Session.ConnectedAccount.IsGuest )
				{
					GALROREL.I.Popups.ShowGuestLeaveConfirmPopup( delegate( ConfirmPopup.Result result )
					{
						switch ( result )
						{
							// In the guest popup, Cancel is the answer that reports Success. Ok
							// reports Cancel and then opens the register dialog on the current
							// screen, and Close only reports Cancel.
							case ConfirmPopup.Result.Cancel: 	setResult( Result.Success );																					break;
							case ConfirmPopup.Result.Close: 	setResult( Result.Cancel );																						break;
							case ConfirmPopup.Result.Ok: 		setResult( Result.Cancel );  																					GALROREL.I.Screens.CurrentScreen.ShowRegisterDialog();	break;
						}
					} );
				}
				else
				{
					GALROREL.I.Popups.ShowUserLeaveConfirmPopup( delegate(  ConfirmPopup.Result result )
					{
						switch ( result )
						{
							// Same mapping for registered accounts but without the register
							// dialog: only Cancel reports Success.
							case ConfirmPopup.Result.Cancel: 	setResult( Result.Success );															break;
							case ConfirmPopup.Result.Ok: 		setResult( Result.Cancel );																break;
							case ConfirmPopup.Result.Close: 	setResult( Result.Cancel );																break;
						}
					} );
				}
			}
			else if ( GALROREL.I.Screens.CurrentScene == ScreenService.CommonScene.GameScenePremium )
			{
				GALROREL.I.Popups.ShowPremiumGameLeaveConfirmationPopup( delegate( PremiumGameLeaveConfirmPopup.Result result )
				{
					switch( result )
					{
						// Here the mapping is reversed: Ok reports Success and Close reports
						// Cancel.
						case PremiumGameLeaveConfirmPopup.Result.Ok: 		setResult( Result.Success );												break;
						case PremiumGameLeaveConfirmPopup.Result.Close: 	setResult( Result.Cancel );													break;
					}
				} );
			}
			else
				setResult( Result.Success );
		}

		public override void Terminate() {}

		private void setResult( Result result )
		{
			if ( this.handler != null )
				this.handler( result );
		}
	}
}
