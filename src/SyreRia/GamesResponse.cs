/*
 * Generic reply holding an array of games, each of type T deriving from BaseGame.
 */
namespace SyreRia
{
	public class GamesResponse<T> : BaseResponse where T : BaseGame
	{
		private T[] games;

		public GamesResponse() : base()
		{
		}

		public T[] Games
		{
			get
			{
				return games;
			}

			set
			{
				games = value;
			}
		}
	}
}
