/*
 * Generic reply for one game of type T, constrained to BaseGame, with its regular and premium-pass
 * per-game user info and jackpot info.
 */
namespace SyreRia
{
	/// <summary>
	/// Unlike ClientGameInfoResponse, this one also holds the game object itself.
	/// </summary>
	public class ClientGameFullInfoResponse<T> : BaseResponse where T : BaseGame
	{
		private T game;
		private UserGameInfo clientGame;
		private UserPremiumPassGameInfo clientPPGame;
		private JackpotInfo jackpotInfo;

		public ClientGameFullInfoResponse() : base()
		{
		}

		public T Game
		{
			get
			{
				return game;
			}

			set
			{
				game = value;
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
