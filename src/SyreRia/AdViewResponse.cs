/*
 * Response to an ad view, holding the user plus three awarded amounts: tokens, reward points and
 * credits. Each is an int that stays 0 until set.
 */
namespace SyreRia
{
	public class AdViewResponse : BaseResponse
	{

		private User client;
		private int awardedTokens;
		private int awardedRewardPoints;
		/// <summary>
		/// Credits appear only here, not in the food-buy response's pair of awards.
		/// </summary>
		private int awardedCredits;

		public AdViewResponse() : base()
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

		public int AwardedCredits
		{
			get
			{
				return awardedCredits;
			}

			set
			{
				awardedCredits = value;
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
