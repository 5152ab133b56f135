/*
 * Reply carrying the client's premium pass game info in one property.
 */
namespace SyreRia
{
	public class PremiumPassGameResponse : BaseResponse
	{
		private UserPremiumPassGameInfo clientGame;
		public UserPremiumPassGameInfo ClientGame 
		{
			get { return clientGame; }
			set { clientGame = value; }
		}
	}
}
