/*
 * Holds three notification ints: an interval, a duration and MaxRotationIndex. All are plain
 * get/set pairs that default to 0, and the class enforces no range or units.
 */
namespace SyreRia
{
	public class NotificationUpdateSettings
	{
		private int notificationInterval;
		private int maxRotationIndex;

		private int	notificationDuration;
		public NotificationUpdateSettings() {}

		public int NotificationInterval 
		{
			get						{ return notificationInterval;}
			set						{ notificationInterval = value;}
		}

		public int MaxRotationIndex 
		{
			get						{ return maxRotationIndex;}
			set						{ maxRotationIndex = value;}
		}

		public int NotificationDuration 
		{
			get						{ return notificationDuration; }
			set						{ notificationDuration = value; }
		}
	}
}
