/*
 * Reply to closing an order, with a check id string, a message and three JSON-renamed ints:
 * "success", "order_id" and "check_number". Success is true only when the success integer equals
 * 1.
 */
using Newtonsoft.Json;

namespace SyreRia
{
	public class PapiOrderCloseResponse : BaseFloResponse
	{
		[JsonProperty("success")]
		private int successInt;
		/// <summary>
		/// checkId and message have no JsonProperty, unlike the three snake_case ints.
		/// </summary>
		private string checkId;
		[JsonProperty("order_id")]
		private int orderId;
		[JsonProperty("check_number")]
		private int checkNumber;
		private string message;

		public PapiOrderCloseResponse() : base()
		{
		}

		public string CheckId
		{
			get
			{
				return checkId;
			}

			set
			{
				checkId = value;
			}
		}

		public int CheckNumber
		{
			get
			{
				return checkNumber;
			}

			set
			{
				checkNumber = value;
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

		public int OrderId
		{
			get
			{
				return orderId;
			}

			set
			{
				orderId = value;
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
