/*
 * Turns the JSON integer "success" into Success. Exactly 1 means true; any other value, including
 * a missing 0, means false.
 */
using Newtonsoft.Json;

namespace SyreRia
{
	public class CloseCheckResponse : BaseFloResponse
	{
		[JsonProperty("success")]
		private int successInt;

		public CloseCheckResponse() : base()
		{
		}

		public int SuccessInt
		{
			get
			{
				return successInt;
			}

			set
			{
				successInt = value;
			}
		}

		public override bool Success
		{
			get
			{
				return SuccessInt == 1;
			}
		}
	}
}
