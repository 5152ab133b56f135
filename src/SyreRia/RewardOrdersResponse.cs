/*
 * Reply carrying an array of reward orders in one property.
 */
namespace SyreRia
{
	public class RewardOrdersResponse : BaseResponse
	{
		private RewardOrder[] orders;

		public RewardOrder[] Orders 
		{
			get { return orders; }
			set { orders = value; }
		}
	}
}
