/*
 * Result of starting a game: a long result id, updated user info, regular and premium-pass
 * per-game user info, and jackpot info.
 */
namespace SyreRia
{
	public class BaseGameStartResponse : BaseResponse
	{
		/// <summary>
		/// Held as a long, so ids past int's 2,147,483,647 limit fit. It is 0 until set.
		/// </summary>
		private long resultId;
		private UserUpdateInfo client;
		private UserGameInfo clientGame;
		private UserPremiumPassGameInfo clientPPGame;
		private JackpotInfo jackpotInfo;

		public BaseGameStartResponse() : base()
		{
		}

		public JackpotInfo JackpotInfo
		{
			get
			{
				return jackpotInfo;
			}

			set
			{
				jackpotInfo = value;
			}
		}

		public UserUpdateInfo Client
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

		public UserGameInfo ClientGame
		{
			get
			{
				return clientGame;
			}

			set
			{
				clientGame = value;
			}
		}

		public UserPremiumPassGameInfo ClientPPGame
		{
			get
			{
				return clientPPGame;
			}

			set
			{
				clientPPGame = value;
			}
		}

		public long ResultId
		{
			get
			{
				return resultId;
			}

			set
			{
				resultId = value;
			}
		}
	}
}
