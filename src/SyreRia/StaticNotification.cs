namespace SyreRia
{
	public class StaticNotification : BaseEntity
	{
		private int rotationIndex;
		private string message;
		private string image;
		private StaticNotificationClickTarget clickThroughTarget;
		public StaticNotification() {}


		public StaticNotificationClickTarget ClickThroughTarget 
		{
			get					{ return clickThroughTarget; }
			set					{ clickThroughTarget = value; }
		}

		public string Image
		{
			get					{ return image; }
			set					{ image = value; }
		}

		public string Message
		{
			get					{ return message; }
			set					{ message = value; }
		}

		public int RotationIndex
		{
			get					{ return rotationIndex; }
			set					{ rotationIndex = value; }
		}
	}
}
