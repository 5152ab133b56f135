/*
 * Reply carrying a list of leaderboard rows through one read-write property.
 */
using System.Collections.Generic;

namespace SyreRia
{
	public class LeaderboardResponse : BaseResponse
	{
		private List<LeaderboardData> leaderboard;

		public List<LeaderboardData> Leaderboard 
		{
			get { return leaderboard; }
			set { leaderboard = value; }
		}
	}
}
