/*
 * Shows the recent-prizes popup and reports Success when the user chooses to start winning, or
 * Cancel when it is closed, through the optional handler. Start only opens the popup and Terminate
 * does nothing.
 */
namespace SyreRia
{
	public class RecentPrizesWonFlow : AbstractFlow
	{
		public delegate void Handler( Result result );

		public enum Result
		{
			Success,
			Cancel,
			Fail
		}

		private Handler handler;

		// Constructors.
		public RecentPrizesWonFlow( Handler handler = null )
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
			GALROREL.I.Popups.ShowRecentPrizesWonPopup( delegate( RecentPrizesWonPopup.Result result )
			{
				switch ( result )
				{
					case RecentPrizesWonPopup.Result.StartWinning: 	resolve( Result.Success );		break;
					case RecentPrizesWonPopup.Result.Close: 		resolve( Result.Cancel );		break;
				}
			} );
		}

		private void resolve( Result result )
		{
			if ( this.handler != null )
				this.handler( result );
		}
	}
}
