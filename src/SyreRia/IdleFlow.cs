/*
 * Shows the idle warning popup and, once it reports back, refreshes the session's idle state
 * before calling the optional handler, which takes no result.
 */
namespace SyreRia
{
	public class IdleFlow : AbstractFlow
	{
		public delegate void Handler();

		private Handler handler;


		// Constructors.
		public IdleFlow( Handler handler = null )
		{
			this.handler = handler;
		}

		// Public methods.
		public override void Start( bool restore )
		{
			showIdlePopup();
		}

		public override void Terminate() {}

		// Private methods.
		private void showIdlePopup()
		{
			GALROREL.I.Analytics.TrackEvent( "Idle Popup Shown" );
			GALROREL.I.Popups.ShowIdleWarningPopup( delegate()
			{
				GALROREL.I.Session.UpdateSessionIdle();
				resolve();
			} );
		}

		private void resolve()
		{
			if ( this.handler != null )
				this.handler();
		}
	}
}
