/*
 * Reply to adding an order, holding check info from JSON "data", earned tokens, a message and the
 * integer "success" field. Success is true only when that integer is 1, so 0 or an absent field
 * gives false.
 */
using Newtonsoft.Json;

namespace SyreRia
{
	public class PapiOrderAddResponse : BaseFloResponse
	{
		[JsonProperty("data")]
		private PapiCheckInfo checkInfo;
		private int earnedTokens;
		private string message;
		[JsonProperty("success")]
		private int successInt;

		public PapiOrderAddResponse() : base()
		{
		}

		public PapiCheckInfo CheckInfo
		{
			get
			{
				return checkInfo;
			}

			set
			{
				checkInfo = value;
			}
		}

		public int EarnedTokens
		{
			get
			{
				return earnedTokens;
			}

			set
			{
				earnedTokens = value;
			}
		}

		public string Message
		{
			get
			{
				return message;
			}

			set
			{
				message = value;
			}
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
