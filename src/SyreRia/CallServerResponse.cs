/*
 * Reply carrying one message string beside the inherited Success flag.
 */
namespace SyreRia
{
	public class CallServerResponse : BaseFloResponse
	{
		private string message;

		public CallServerResponse ()
		{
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
	}
}
