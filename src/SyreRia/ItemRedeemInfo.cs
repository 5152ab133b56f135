/*
 * Plain holder for a redeemed item's check id string, order id and check number. It is not a
 * response type, and no field carries a JsonProperty name.
 */
using Newtonsoft.Json;

namespace SyreRia
{
	public class ItemRedeemInfo
	{
		private string checkId;
		private int orderId;
		private int checkNumber;

		public ItemRedeemInfo ()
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
	}
}
