/*
 * Response holding an array of PrizeWinnerNotification entries, null until set. IsSuccess comes
 * from the base Error check.
 */
namespace SyreRia
{
	public class NotificationsResponse : BaseResponse
	{
		private PrizeWinnerNotification[] notifications;

		public NotificationsResponse() : base()
		{
		}

		public PrizeWinnerNotification[] Notifications
		{
			get
			{
				return notifications;
			}

			set
			{
				notifications = value;
			}
		}
	}
}
