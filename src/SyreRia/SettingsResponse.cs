/*
 * Reply bundling general settings and notification settings, each exposed through a plain
 * read-write property.
 */
namespace SyreRia
{
	public class SettingsResponse : BaseResponse
	{
		private Settings settings;
        private NotificationSettings notifications;

		public Settings Settings
		{
			get { return settings; }
			set { settings = value; }
		}
        public NotificationSettings Notifications
        {
            get { return notifications; }
            set { notifications = value; }
        }
    }
}
