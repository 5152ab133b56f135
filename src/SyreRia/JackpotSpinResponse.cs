/*
 * Result of a jackpot spin: an int index, a double win amount, updated user info, per-game user
 * info and the jackpot info.
 */
namespace SyreRia
{
	public class JackpotSpinResponse : BaseResponse
	{

		private int index;
		/// <summary>
		/// WinAmount is a double, while the ad and food awards in the other replies are ints.
		/// </summary>
		private double winAmount;
		private UserGameInfo clientGame;
		private JackpotInfo jackpotInfo;

		private UserUpdateInfo client;

		public JackpotSpinResponse()
		{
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

		public int Index
		{
			get
			{
				return index;
			}

			set
			{
				index = value;
			}
		}

		public double WinAmount
		{
			get
			{
				return winAmount;
			}

			set
			{
				winAmount = value;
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
