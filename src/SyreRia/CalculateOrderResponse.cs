/*
 * Reads the JSON "data" object into CheckInfo. Success is true only when the private int success
 * equals 1, so 0 reads as failure.
 */
using Newtonsoft.Json;

namespace SyreRia
{
	public class CalculateOrderResponse:BaseFloResponse
	{
		[JsonProperty("data")]
		private CheckInfo checkInfo;
		private int success;

		public CalculateOrderResponse ():base()
		{
		}

		public CheckInfo CheckInfo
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

		public override bool Success
		{
			get
			{
				return success == 1;
			}
		}
	}
}
