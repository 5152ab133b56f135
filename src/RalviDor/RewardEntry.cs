/*
 * Pairs a reward id with an entries count; both ints default to 0 when not set.
 */
namespace RalviDor
{
	public class RewardEntry
	{
		private int rewardId;
		private int	entries;
		public RewardEntry() {}


		public int Entries
		{
			get{ return entries;}
			set{ entries = value;}
		}

		public int RewardId
		{
			get{ return rewardId;}
			set{ rewardId = value;}
		}
	}
}
