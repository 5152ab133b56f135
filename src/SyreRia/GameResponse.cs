/*
 * Generic reply holding one game of type T, restricted to BaseGame subclasses, along with its
 * jackpot info.
 */
namespace SyreRia
{
	public class GameResponse<T> : BaseResponse where T : BaseGame
	{

		private T game;
		private JackpotInfo jackpotInfo;

		public GameResponse() : base()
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
