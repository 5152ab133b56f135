/*
 * Asks the user to confirm a token reset, showing the initial token amount from settings. Only on
 * Ok does it ask the premium-pass service to reset tokens. Reset is reported only when that
 * request succeeds; a failed request, Cancel or Close all report Cancel to the optional handler.
 */
namespace SyreRia
{
	public class ScoreResetFlow : AbstractFlow
	{
		public delegate void Handler( Result result );

		public enum Result
		{
			Reset,
			Cancel
		}

		private Handler handler;

		// Constructors.
		public ScoreResetFlow( Handler handler = null )
		{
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
			GALROREL.I.Popups.ShowScoreResetPopup( GALROREL.I.Settings.Settings.InitialPPTokens, delegate( ConfirmPopup.Result result )
			{
				switch ( result )
				{
					case ConfirmPopup.Result.Ok:								reset();						break;
					case ConfirmPopup.Result.Cancel: case ConfirmPopup.Result.Close:				resolve( Result.Cancel );		break;
				}
			} );
		}

		private void reset()
		{
			GALROREL.I.PremiumPass.ResetTokens( delegate( PremiumPassGameResponse response )
			{
				if ( response.IsSuccess )
					resolve( Result.Reset );
				else
					resolve( Result.Cancel );
			} );
		}

		private void resolve( Result result )
		{
			if ( this.handler != null )
				this.handler( result );
		}
	}
}
