/*
 * Reply carrying an array of recent winning rewards.
 */
using RalviDor;

namespace SyreRia
{
	public class RecentWinsResponse : BaseResponse
	{
		private RecentWinReward[] wins;

		public RecentWinReward[] Wins
		{
			get { return wins; }
			set { wins = value; }
		}
	}
}
