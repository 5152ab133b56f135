/*
 * Extends the auth flow for a first reward-point win: a won-prizes popup leads to account
 * creation, login, the rewards center, or closing. Registration, login and their success or
 * failure go through base-class hooks, which this class overrides to resolve the flow or to show
 * an error and return to the create-account popup. The terminated flag, reset on each Start, stops
 * a cancel from resolving a flow that its termination already resolved.
 */
namespace SyreRia
{
	using System;

	public class WinRegisterFlow : AuthFlow
	{
		private int softCurrency;
		private int rewardPoints;
		private bool terminated;

		// Constructors.
		public WinRegisterFlow( int softCurrency, int rewardPoints, Handler handler ) : base( handler )
		{
			this.softCurrency = softCurrency;
			this.rewardPoints = rewardPoints;
		}

		// Public methods.
		public override void Start( bool restore )
		{
			terminated = false;

			showPopup();
		}

		// Protected methods.
		protected void showPopup()
		{
			GALROREL.I.Analytics.TrackEvent( "First RP Win Shown" );
			GALROREL.I.Popups.ShowWonPrizesPopup( ( WonPrizesPopup.Result result ) =>
			{
				switch ( result )
				{
					case WonPrizesPopup.Result.CreateAccount:
						this.showCreateAccountPopup();
						break;

					case WonPrizesPopup.Result.Close:
						this.flowCancelled();
						break;

					case WonPrizesPopup.Result.VisitRewardsCenter:
						this.showRewardsCenterPopup();
						break;
				}
			} );
		}

		protected void showCreateAccountPopup()
		{
			GALROREL.I.Popups.ShowWinRegisterPopup( this.softCurrency, this.rewardPoints, delegate( WinRegisterPopup.Result result, string email, string password )
			{
				switch ( result )
				{
					case WinRegisterPopup.Result.Register:
						this.register( email, password, AuthType.WinRegister, "first_rp_win" );
						break;

					case WinRegisterPopup.Result.Login:
						this.showLogInPopup( string.Empty );
						break;

					case WinRegisterPopup.Result.Close:
						this.flowCancelled();
						break;
				}
			} );
		}

		private void showRewardsCenterPopup()
		{
			// The flow resolves with auth type None, and only then starts the rewards center flow
			// with id -1 and no pending claims.
			this.info.Type = AuthType.None;
			this.resolve();

			GALROREL.I.Flow.StartRewardCenterFlow( -1, false );
		}

		// Override methods.
		protected override void flowTerminated()
		{
			base.flowTerminated();

			this.terminated = true;
		}

		protected override void flowCancelled()
		{
			base.flowCancelled();

			// Register flow was already resolved by it's termination, don't resolve it twice
			if ( this.terminated == false )
				this.resolve();
		}

		protected override void flowFailed( BaseResponse response )
		{
			base.flowFailed( response );

			// After the base failure handling, the error message is shown. Any answer to the error
			// popup reopens the create-account popup, so the flow stays open for another attempt.
			GALROREL.I.Popups.ShowErrorPopup( response.Error.Message, delegate( ErrorPopup.Result result )
			{
				this.showCreateAccountPopup();
			} );
		}

		protected override void flowSuccess( BaseResponse response )
		{
			base.flowSuccess( response );

			this.resolve();
		}
	}
}
