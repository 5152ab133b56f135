/*
 * Reply types for a bonus redemption and for completed surveys. Most of them carry the updated
 * client user plus the tokens and reward points awarded. The two classes ending in PP extend a
 * survey reply with the client's premium pass game info, so code that expects the base reply can
 * accept either one.
 */
namespace SyreRia
{
	public class AppStoreBonusRedeemResponse : BaseResponse
	{
		private User client;
		private int awardedTokens;
		private int awardedRewardPoints;
		
		public User Client
		{
			get { return client; }
			set { client = value; }
		}

		public int AwardedRewardPoints
		{
			get { return awardedRewardPoints; }
			set { awardedRewardPoints = value; }
		}

		public int AwardedTokens
		{
			get { return awardedTokens; }
			set { awardedTokens = value; }
		}
	}

	/// <summary>
	/// Inherits the client, tokens and reward points from the Survata reply and adds premium pass
	/// game info.
	/// </summary>
	public class SurvataSurveyCompletePPResponse : SurvataSurveyCompleteResponse
	{
		private UserPremiumPassGameInfo clientPPGame;

		public UserPremiumPassGameInfo ClientPPGame
		{
			get { return clientPPGame; }
			set { clientPPGame = value; }
		}
	}

	public class SurvataSurveyCompleteResponse : BaseResponse
	{
		private User client;
		private int awardedTokens;
		private int awardedRewardPoints;

		public int AwardedTokens
		{
			get { return awardedTokens; }
			set { awardedTokens = value; }
		}

		public int AwardedRewardPoints
		{
			get { return awardedRewardPoints; }
			set { awardedRewardPoints = value; }
		}

		public User Client 
		{
			get { return client; }
			set { client = value; }
		}
	}

	/// <summary>
	/// Has the same fields as the app store bonus reply but is a separate type.
	/// </summary>
	public class TapResearchSurveyCompleteResponse : BaseResponse
	{
		private User client;
		private int awardedTokens;
		private int awardedRewardPoints;

		public User Client 
		{
			get { return client; }
			set { client = value; }
		}
		
		public int AwardedRewardPoints
		{
			get { return awardedRewardPoints; }
			set { awardedRewardPoints = value; }
		}
		
		public int AwardedTokens
		{
			get { return awardedTokens; }
			set { awardedTokens = value; }
		}
	}

	/// <summary>
	/// Inherits only the client from the TypeForm reply, which has no award fields, and adds
	/// premium pass game info.
	/// </summary>
	public class TypeFormSurveyCompletePPResponse : TypeFormSurveyCompleteResponse
	{
		private UserPremiumPassGameInfo clientPPGame;

		public UserPremiumPassGameInfo ClientPPGame
		{
			get { return clientPPGame; }
			set { clientPPGame = value; }
		}
	}

	public class TypeFormSurveyCompleteResponse : BaseResponse
	{
		private User client;

		public User Client 
		{
			get { return client; }
			set { client = value; }
		}
	}
}
