using SyreRia;

public class BlackJackGameResponse : BaseGameStartResponse
{
	private BJResult result;

	public BlackJackGameResponse() : base()
	{
	}

	public BJResult Result
	{
		get
		{
			return result;
		}

		set
		{
			result = value;
		}
	}
}
