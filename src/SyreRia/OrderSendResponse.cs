/*
 * Outcome of sending an order, given as one of five MessageType values plus a ShimmyMessage.
 * Message reads Shimmy.Message, so Shimmy must be set first.
 */
namespace SyreRia
{
	public class OrderSendResponse
	{
		public enum MessageType
		{
			InsertCard, PaymentSuccess, PendingToOpenTab, Fail, ConnectionFail
		}

		private MessageType result;
		private ShimmyMessage shimmy;

		public OrderSendResponse()
		{
		}

		public ShimmyMessage Shimmy
		{
			get
			{
				return shimmy;
			}

			set
			{
				shimmy = value;
			}
		}

		public MessageType Result
		{
			get
			{
				return result;
			}

			set
			{
				result = value;
			}
		}

		public string Message
		{
			get
			{
				return Shimmy.Message;
			}
		}
	}
}
