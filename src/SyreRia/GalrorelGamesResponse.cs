/*
 * Response listing GalrorelGame entries; success is judged by the base error being null.
 */
namespace SyreRia
{
	public class GalrorelGamesResponse : BaseResponse
	{
		private GalrorelGame[] games;

		public GalrorelGamesResponse() : base()
		{
		}

		public GalrorelGame[] Games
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
