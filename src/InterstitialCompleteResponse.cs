/// <summary>
/// Response for a finished interstitial. It adds updated user info and per-game user info to the
/// base error and request state.
/// </summary>
public class InterstitialCompleteResponse : SyreRia.BaseResponse
{
	private SyreRia.UserUpdateInfo client;
	private UserGameInfo clientGame;

	public InterstitialCompleteResponse ()
	{
	}

	public SyreRia.UserUpdateInfo Client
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
}
