namespace SyreRia
{
	/// <summary>
	/// Wraps a single JackpotInfo. Errors arrive through BaseResponse.Error.
	/// </summary>
	public class JackpotInfoResponse : BaseResponse
	{

		private JackpotInfo jackpot;

		public JackpotInfoResponse() : base()
		{
		}

		public JackpotInfo Jackpot
		{
			get
			{
				return jackpot;
			}

			set
			{
				jackpot = value;
			}
		}
	}
}
