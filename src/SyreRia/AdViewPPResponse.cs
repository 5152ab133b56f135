/*
 * Ad-view response that also carries premium-pass game info beside the inherited awards and user.
 */
namespace SyreRia
{
	public class AdViewPPResponse : AdViewResponse
	{
		private UserPremiumPassGameInfo clientPPGame;

		public AdViewPPResponse() : base()
		{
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
	}
}
