/*
 * Maps the numeric JSON "success" field onto Success. Only 1 reads as true, so 0 or a missing
 * field means failure.
 */
using Newtonsoft.Json;

namespace SyreRia
{
	public class AddToCheckResponse:BaseFloResponse
	{
		[JsonProperty("success")]
		private int successInt;
		
		public AddToCheckResponse ()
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
