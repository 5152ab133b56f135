/*
 * Reply to a reward claim, holding the claim, the client user, the order and an item id.
 */
namespace SyreRia
{
	public class RewardClaimResponse : BaseResponse
	{
		private User client;
		private RewardClaim claim;
		private RewardOrder order;
		private string galrorelItemId;

		public Reward Reward
		{
			// Reads through Order, so Order must be set before Reward is read.
			get { return order.Reward; }
		}

		public RewardClaim Claim
		{
			get { return claim; }
			set { claim = value; }
		}
		public User Client
		{
			get { return client; }
			set { client = value; }
		}

		public RewardOrder Order
		{
			get { return order; }
			set { order = value; }
		}

		public string GalrorelItemId
		{
			get { return galrorelItemId; }
			set { galrorelItemId = value; }
		}
	}
}
