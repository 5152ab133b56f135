/*
 * Reply carrying an array of promotional rewards in one property.
 */
namespace SyreRia
{
	public class PromoRewardsResponse : BaseResponse
	{
		private Reward[] rewards;

		public Reward[] Rewards 
		{
			get { return rewards;	}
			set { rewards = value; }
		}
	}
}
