/*
 * Success is hard-coded to true, whatever the reply contains.
 */
namespace SyreRia
{
	public class EmailSendResponse:BaseFloResponse
	{
		public EmailSendResponse()
		{
		}

		public override bool Success
		{
			get
			{
				return true;
			}
		}
	}
}
