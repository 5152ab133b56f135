/*
 * Open tab status. The JSON "order" object lands in Order, and Success is true only when the
 * integer "success" field is 1, regardless of Order.
 */
using Newtonsoft.Json;

namespace SyreRia
{
	public class TabStatusCheckResponse:BaseFloResponse
	{
		[JsonProperty("success")]
		private int successInt;
		[JsonProperty("order")]
		private OpenTabOrder order;
		
		public TabStatusCheckResponse ()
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

		public OpenTabOrder Order
		{
			get
			{
				return order;
			}

			set
			{
				order = value;
			}
		}
	}
}
