/*
 * Describes how a reward is fulfilled: a delivery string, an instructions text and the
 * MemberFormFields string array. Each member is a plain get/set pair and starts as null.
 */
namespace SyreRia
{
	public class RewardOrderFulfillment
	{
		private string delivery;
		private string fulfillmentInstructions;
		private string[] memberFormFields;

		public RewardOrderFulfillment() {}


		public string Delivery
		{
			get							{ return delivery; }
			set							{ delivery = value; }
		}

		public string FulfillmentInstructions 
		{
			get							{return fulfillmentInstructions; }
			set							{ fulfillmentInstructions = value; }
		}

		public string[] MemberFormFields
		{
			get							{ return memberFormFields; }
			set							{ memberFormFields = value; }
		}
	}
}
