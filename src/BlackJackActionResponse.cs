using SyreRia;

public class BlackJackActionResponse : BaseGameStartResponse
{
	private BJActionResult result;

	public BlackJackActionResponse() : base()
	{
	}

	public BJActionResult Result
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
