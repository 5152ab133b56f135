/*
 * A BaseEntity carrying a message, an image and an int threshold. NotificationSettings.Thresholds
 * holds an array of them, and nothing here compares the threshold with any balance.
 */
namespace SyreRia
{
	public class RpThresholdNotification : BaseEntity
	{
		private	string	message;
		private	int		threshold;
		private string 	image;
		public RpThresholdNotification(){}

		public string Image 
		{
			get						{ return image; }
			set						{ image = value; }
		}

		public string Message 
		{
			get						{ return message; }
			set						{ message = value; }
		}

		public int Threshold 
		{
			get						{ return threshold;}
			set						{ threshold = value; }
		}
	}
}
