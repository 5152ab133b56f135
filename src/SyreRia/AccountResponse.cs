/*
 * Response that adds the account's User object to the base error and request.
 */
namespace SyreRia
{
	public class AccountResponse : BaseResponse
	{
		private User client;

		public AccountResponse() : base()
		{
		}

		public User Client
		{
			set
			{
				client = value;
			}

			get
			{
				return client;
			}
		}
	}
}
