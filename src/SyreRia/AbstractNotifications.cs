using System;
using System.Collections.Generic;

namespace SyreRia
{
    /// <summary>
    /// The device's local notifications: scheduled for a time, cancelled before it, cleared once shown.
    /// </summary>
    public abstract class AbstractNotifications
    {
        public abstract void Notify(int id, string title, string message, DateTime when, Dictionary<string, object> info);

        public abstract void CancelNotification(int id);

        public abstract void CancelLocalNotifications();

        public abstract void ClearLocalNotifications();
    }
}
