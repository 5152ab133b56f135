/*
 * Holds threshold notifications and rotating static notifications, with a lookup by rotation
 * index.
 */
using UnityEngine;

namespace SyreRia
{
	public class NotificationSettings
	{
		private	RpThresholdNotification[]	thresholds;

		private StaticNotification[] staticNotifications;
		public NotificationSettings() {}


		public RpThresholdNotification[] Thresholds 
		{
			get						{ return thresholds; }
			set						{ thresholds = value; }
		}

		public StaticNotification[] StaticNotifications 
		{
			get						{ return staticNotifications; }
			set						{ staticNotifications = value; }
		}

		/// <summary>
		/// Returns the first notification whose RotationIndex equals index, or null if none does. A
		/// null staticNotifications array throws in the foreach.
		/// </summary>
		public StaticNotification getNotificationByIndex(int index)
		{
			foreach(StaticNotification notification in staticNotifications)
			{
				if(notification.RotationIndex == index)
				{
					return notification;
				}
			}
			return null;
		}
	}
}
