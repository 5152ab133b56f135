/*
 * Holds two ints for the recent-wins display, an initial count and an interval, both defaulting to
 * 0; Settings exposes it as Rewards.
 */
namespace SyreRia
{
	public class RewardsSettings
	{
		private int recentWinsInitialDisplays;
		private int recentWinsDisplayInterval;
		public RewardsSettings() {}

		public int RecentWinsInitialDisplays
		{
			get							{ return recentWinsInitialDisplays; }
			set							{ recentWinsInitialDisplays = value; }
		}

		public int RecentWinsDisplayInterval
		{
			get							{ return recentWinsDisplayInterval; }
			set							{ recentWinsDisplayInterval = value; }
		}
	}
}
