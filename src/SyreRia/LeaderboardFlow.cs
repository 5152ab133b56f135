/*
 * Loads three leaderboards in turn (world, terminal, venue) behind one spinner. It then hands
 * them, with the given entrances, score and submit flag, to the current screen's leaderboard
 * panel. The panel's choice comes back as Play, Skip or Submit. Only Submit carries the entered
 * nickname; the others pass an empty string.
 */
namespace SyreRia
{
	using System.Collections.Generic;

	public class LeaderboardFlow : AbstractFlow
	{
		public delegate void Handler( Result result, string nickname );

		public enum Result
		{
			Play,
			Skip,
			Submit
		}

		private Handler handler;
		private bool submit;
		private List<LeaderboardData> globalLeaders;
		private List<LeaderboardData> venueLeaders;
		private List<LeaderboardData> terminalLeaders;
		private List<LeaderboardEntrance> entrances;
		private int score;


		// Constructors.
		public LeaderboardFlow( bool submit, int score = 0, List<LeaderboardEntrance> entrances = null, Handler handler = null )
		{
			this.submit = submit;
			this.handler = handler;
			this.entrances = entrances;
			this.score = score;
		}

		// Public methods.
		public override void Start( bool restore )
		{
			loadLeaderboards();
		}

		public override void Terminate() {}

		// Private methods.
		private void showLeaderboard()
		{
			GALROREL.I.Screens.CurrentScreen.LeaderboardPanel.Initialize( entrances, globalLeaders, venueLeaders, terminalLeaders, GALROREL.I.PremiumPass.Entrances, submit, score, delegate( LeaderboardPanel.Result result, string nickName )
			{
				switch ( result )
				{
					case LeaderboardPanel.Result.Play:				resolve( Result.Play );					break;
					case LeaderboardPanel.Result.Skip:				resolve( Result.Skip );					break;
					case LeaderboardPanel.Result.Submit:			resolve( Result.Submit, nickName );		break;
				}
			} );
		}

		private void loadLeaderboards()
		{
			GALROREL.I.Popups.ShowSpinnerPopup( "Getting Leaderboard..." );
			GALROREL.I.PremiumPass.GetLeaderboard( delegate( LeaderboardResponse worldResponse )
			{
				// Each request starts only after the previous one succeeds. A failure at any of
				// the three steps restarts from the world request, with no retry limit or delay,
				// and the spinner is hidden only after all three succeed.
				if ( worldResponse.IsSuccess )
				{
					GALROREL.I.PremiumPass.GetTerminalLeaderboard( delegate( LeaderboardResponse terminalResponse )
					{
						if ( terminalResponse.IsSuccess )
						{
							GALROREL.I.PremiumPass.GetVenueLeaderboard( delegate( LeaderboardResponse venueResponse )
							{
								if ( venueResponse.IsSuccess )
								{
									// The fields are assigned only once all three requests of one
									// attempt succeed, so the panel never gets a mix of lists from
									// different attempts.
									globalLeaders = worldResponse.Leaderboard;
									terminalLeaders = terminalResponse.Leaderboard;
									venueLeaders = venueResponse.Leaderboard;

									GALROREL.I.Popups.HideSpinnerPopup();

									showLeaderboard();
								}
								else
									loadLeaderboards();
							} );
						}
						else
							loadLeaderboards();
					} );
				}
				else
					loadLeaderboards();
			} );
		}

		private void resolve( Result result, string nickname = "" )
		{
			if ( this.handler != null )
				this.handler( result, nickname );
		}
	}
}
