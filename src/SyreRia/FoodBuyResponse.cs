/*
 * Purchase result under BaseResponse, so success means no error. It holds the updated User plus
 * awarded tokens and reward points, each an int defaulting to 0.
 */
namespace SyreRia
{
	public class FoodBuyResponse : BaseResponse
	{
		private User client;
		private int awardedTokens;
		private int awardedRewardPoints;

		public FoodBuyResponse()
		{
		}

		public int AwardedTokens
		{
			get
			{
				return awardedTokens;
			}

			set
			{
				awardedTokens = value;
			}
		}

		public int AwardedRewardPoints
		{
			get
			{
				return awardedRewardPoints;
			}

			set
			{
				awardedRewardPoints = value;
			}
		}

		public User Client
		{
			get
			{
				return client;
			}

			set
			{
				client = value;
			}
		}
	}
}
