/*
 * Reply holding reward entries, with a lookup by reward id.
 */
namespace SyreRia
{
	using RalviDor;
	
	public class RewardEntriesResponse : BaseResponse
	{
		private RewardEntry[] entries;
		
		public RewardEntry[] Entries 
		{
			get { return entries; }
			set { entries = value; }
		}

		public RewardEntry GetEntryForRewardId(int rewardId)
		{
			// Does a linear scan and returns the first match, or null if none matches. Entries
			// must be non-null.
			foreach (RewardEntry entry in Entries)
			{
				if (entry.RewardId == rewardId)
				{
					return entry;
				}
			}

			return null;
		}
	}
}
