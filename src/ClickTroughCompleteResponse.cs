/// <summary>
/// Response carrying the updated user info, plus the base error and request fields.
/// </summary>
public class ClickTroughCompleteResponse : SyreRia.BaseResponse
{
	private SyreRia.UserUpdateInfo client;

	public ClickTroughCompleteResponse ()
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
}
