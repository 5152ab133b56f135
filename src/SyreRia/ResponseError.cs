namespace SyreRia
{
	public class ResponseError
	{
		private string message;

		public ResponseError()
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

		public override string ToString()
		{
			return message;
		}
	}
}
