/*
 * Holds the token and reward-point amounts tied to a bonus code; Settings exposes it as AppBonus.
 */
namespace SyreRia
{
	public class BonusCodeSettings
	{
		private int tokens;
		private int rewardPoints;
		public BonusCodeSettings() {}

		public int RewardPoints
		{
			get							{ return rewardPoints; }
			set							{ rewardPoints = value; }
		}

		public int Tokens
		{
			get							{ return tokens; }
			set							{ tokens = value; }
		}
	}
}
