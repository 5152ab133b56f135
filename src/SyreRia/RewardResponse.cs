/*
 * Reply carrying a single reward and an item id string, each through a plain read-write property.
 */
namespace SyreRia
{
	public class RewardResponse : BaseResponse
	{
		private Reward reward;
		private string galrorelItemId;

		public Reward Reward 
		{
			get { return reward; }
			set { reward = value; }
		}

		public string GalrorelItemId
		{
			get { return galrorelItemId; }
			set { galrorelItemId = value; }
		}
	}
}
