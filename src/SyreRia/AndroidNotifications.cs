// Stand-in for Android's local notifications (the OS side is not here): it keeps what is scheduled, for when, and prints
// what is scheduled, cancelled and cleared.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SyreRia
{
    public class AndroidNotifications : AbstractNotifications
    {
        private Dictionary<int, DateTime> scheduled = new Dictionary<int, DateTime>();

        public override void Notify(int id, string title, string message, DateTime when, Dictionary<string, object> info)
        {
            scheduled[id] = when;
            Debug.Log(string.Format("Notification {0} scheduled at {1}: {2} - {3}", id, when, title, message));
        }

        public override void CancelNotification(int id)
        {
            if (scheduled.Remove(id))
            {
                Debug.Log(string.Format("Notification {0} cancelled", id));
            }
        }

        /// <summary>
        /// Cancels the ones still to come.
        /// </summary>
        public override void CancelLocalNotifications()
        {
            foreach (int id in scheduled.Where(n => n.Value > DateTime.Now).Select(n => n.Key).ToList())
            {
                CancelNotification(id);
            }
        }

        /// <summary>
        /// Clears the ones already shown.
        /// </summary>
        public override void ClearLocalNotifications()
        {
            foreach (int id in scheduled.Where(n => n.Value <= DateTime.Now).Select(n => n.Key).ToList())
            {
                scheduled.Remove(id);
                Debug.Log(string.Format("Notification {0} cleared", id));
            }
        }
    }
}
