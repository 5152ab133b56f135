/*
 * Login result holding the connected User, an access token string and two daily-bonus flags. One
 * flag says whether a bonus was awarded, the other whether one is available. All default to null
 * or false.
 */
namespace SyreRia
{
	public class AuthResponse:BaseResponse
	{
		private User connectedAccount;
		private string accessToken;
		private bool dailyBonusAwarded;
		private bool dailyBonusAvailable;
		 
		public AuthResponse():base()
		{
		}

		public User ConnectedAccount
		{
			get
			{
				return connectedAccount;
			}

			set
			{
				connectedAccount = value;
			}
		}

		public string AccessToken
		{
			get
			{
				return accessToken;
			}

			set
			{
				accessToken = value;
			}
		}

		public bool DailyBonusAwarded
		{
			get
			{
				return dailyBonusAwarded;
			}

			set
			{
				dailyBonusAwarded = value;
			}
		}

		public bool DailyBonusAvailable
		{
			get
			{
				return dailyBonusAvailable;
			}

			set
			{
				dailyBonusAvailable = value;
			}
		}
	}
}
