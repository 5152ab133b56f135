/*
 * Reply holding a list of leaderboard entrances together with the client's premium pass game info,
 * each exposed through a read-write property.
 */
using System.Collections.Generic;

namespace SyreRia
{
	public class LeaderboardEntranceResponse : BaseResponse
	{
		private List<LeaderboardEntrance> entrances;
		private UserPremiumPassGameInfo clientPPGame;
		public List<LeaderboardEntrance> Entrances 
		{
			get { return entrances; }
			set { entrances = value; }
		}
		public UserPremiumPassGameInfo ClientPPGame
		{
			get { return clientPPGame; }
			set { clientPPGame = value; }
		}
	}
}
