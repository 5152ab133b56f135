/*
 * Fetches the venue's games behind a spinner and, if any come back, lets the user pick one to
 * open. An empty list or a failed request reports Fail, and closing the picker reports Cancel.
 */
namespace SyreRia
{
	public class GameSwitchFlow : AbstractFlow
	{
		public delegate void Handler( Result result );

		public enum Result
		{
			Cancel,
			Fail,
			Success
		}

		private Handler handler;

		// Constructors.
		public GameSwitchFlow( Handler handler = null )
		{
			this.handler = handler;
		}

		// Public methods.
		public override void Start( bool restore )
		{
			getGames();
		}

		public override void Terminate() {}

		// Private methods.
		private void getGames()
		{
			GALROREL.I.Popups.ShowSpinnerPopup( "Loading..." );
			GALROREL.I.Flo.GetVenueGames( delegate( GalrorelGamesResponse response )
			{
				GALROREL.I.Popups.HideSpinnerPopup();

				if ( response.IsSuccess && response.Games.Length > 0 )
					showPopup( response.Games );
				else
					resolve( Result.Fail );
			} );
		}

		private void showPopup( GalrorelGame[] games )
		{
			GALROREL.I.Popups.ShowGameSwitchPopup( games, delegate( GameSwitchPopup.Result result, GalrorelGame game )
			{
				switch ( result )
				{
					// Success is reported before the chosen game is opened, so the handler runs
					// before OpenGame is called.
					case GameSwitchPopup.Result.OpenGame:		resolve( Result.Success );		openGame( game );					break;
					case GameSwitchPopup.Result.Close:			resolve( Result.Cancel );											break;
				}
			} );
		}

		private void openGame( GalrorelGame game )
		{
			GALROREL.I.Flo.OpenGame( game );
		}

		private void resolve( Result result )
		{
			if ( this.handler != null )
				this.handler( result );
		}
	}
}
