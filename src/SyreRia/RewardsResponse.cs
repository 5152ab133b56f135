/*
 * Reply holding an array of rewards and a separate total count.
 */
namespace SyreRia
{
	public class RewardsResponse : BaseResponse
	{
		private Reward[] rewards;
		private int total;

		public Reward[] Rewards
		{
			get { return rewards; }
			set { rewards = value; }
		}
		public int Total
		{
			get { return total;	}
			set { total = value; }
		}
	}
}
