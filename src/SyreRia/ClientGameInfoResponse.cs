/*
 * Per-game user info, premium-pass info and jackpot info for one game type. T only constrains the
 * class to BaseGame. No member stores a T, so the game itself is not carried.
 */
namespace SyreRia
{
	public class ClientGameInfoResponse<T> : BaseResponse where T : BaseGame
	{
		private UserGameInfo clientGame;
		private UserPremiumPassGameInfo clientPPGame;
		private JackpotInfo jackpotInfo;

		public ClientGameInfoResponse() : base()
		{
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
	}
}
