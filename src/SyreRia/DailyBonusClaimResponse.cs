/*
 * Daily bonus claim result: a Claimed flag and the updated User, both unset (false and null) by
 * default.
 */
namespace SyreRia
{
	public class DailyBonusClaimResponse : BaseResponse
	{
		private User client;
		private bool claimed;

		public DailyBonusClaimResponse() : base()
		{
		}

		public bool Claimed
		{
			get
			{
				return claimed;
			}
			set
			{
				claimed = value;
			}
		}

		public User Client
		{
			get
			{
				return client;
			}
			set
			{
				client = value;
			}
		}
	}
}
