/*
 * Opens the rewards center popup for the reward id and pending-claims flag given at construction.
 * When the popup reports back, it calls the optional handler, which takes no result.
 */
namespace SyreRia
{
	public class RewardCenterFlow : AbstractFlow
	{
		public delegate void Handler();

		private Handler handler;
		private int rewardId;
		private bool showPendingClaims;



		// Constructors.
		public RewardCenterFlow( int rewardId = -1, bool showPendingClaims = false, Handler handler = null )
		{
			this.rewardId = rewardId;
			this.showPendingClaims = showPendingClaims;
			this.handler = handler;
		}

		// Public methods.
		public override void Start( bool restore )
		{
			showRewardCenterPopup( this.rewardId, this.showPendingClaims );
		}

		public override void Terminate() {}

		// Private methods.
		private void showRewardCenterPopup( int rewardId = -1, bool showPendingClaims = false )
		{
			GALROREL.I.Popups.ShowRewardsCenterPopup( rewardId, showPendingClaims, delegate()
			{
				setResult();
			} );
		}

		private void setResult()
		{
			if ( this.handler != null )
				this.handler();
		}
	}
}
