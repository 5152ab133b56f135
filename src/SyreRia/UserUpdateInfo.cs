/*
 * Carries the balance snapshot that User.UpdateUser copies into a user.
 */
using Newtonsoft.Json;

namespace SyreRia
{
	public class UserUpdateInfo
	{

		private int		tokens;
		private int		credits;
		private int		rewardPoints;
		/// <summary>
		/// Not read by User.UpdateUser, which copies only tokens, credits and rewardPoints.
		/// </summary>
		private float  	jackpotAmount;

		public UserUpdateInfo() {}

		public int Tokens 
		{
			get						{ return tokens; }
			set						{ tokens = value; }
		}

		public int Credits 
		{
			get						{ return credits; }
			set						{ credits = value; }
		}

		public int RewardPoints 
		{
			get						{ return rewardPoints; }
			set						{ rewardPoints = value; }
		}

		public float JackpotAmount 
		{
			get						{ return jackpotAmount; }
			set						{ jackpotAmount = value; }
		}
	}
}
