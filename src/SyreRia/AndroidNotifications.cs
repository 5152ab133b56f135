// Stand-in for Android's local notifications (the OS side is not here): it keeps what is scheduled, for when, in a file
// under Application.persistentDataPath (the OS keeps them while the app is closed), and prints what is scheduled,
// cancelled and cleared.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SyreRia
{
    public class AndroidNotifications : AbstractNotifications
    {
        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "notifications.txt"); } }

        public override void Notify(int id, string title, string message, DateTime when, Dictionary<string, object> info)
        {
            Dictionary<int, DateTime> scheduled = load();
            scheduled[id] = when;
            save(scheduled);
            Debug.Log(string.Format("Notification {0} scheduled at {1}: {2} - {3}", id, when, title, message));
        }

        public override void CancelNotification(int id)
        {
            Dictionary<int, DateTime> scheduled = load();
            if (scheduled.Remove(id))
            {
                save(scheduled);
                Debug.Log(string.Format("Notification {0} cancelled", id));
            }
        }

        /// <summary>
        /// Cancels the ones still to come.
        /// </summary>
        public override void CancelLocalNotifications()
        {
            foreach (int id in load().Where(n => n.Value > DateTime.Now).Select(n => n.Key).ToList())
            {
                CancelNotification(id);
            }
        }

        /// <summary>
        /// Clears the ones already shown.
        /// </summary>
        public override void ClearLocalNotifications()
        {
            Dictionary<int, DateTime> scheduled = load();
            foreach (int id in scheduled.Where(n => n.Value <= DateTime.Now).Select(n => n.Key).ToList())
            {
                scheduled.Remove(id);
                Debug.Log(string.Format("Notification {0} cleared", id));
            }
            save(scheduled);
        }

        private static Dictionary<int, DateTime> load()
        {
            if (!File.Exists(FilePath))
            {
                return new Dictionary<int, DateTime>();
            }
            return File.ReadAllLines(FilePath).Select(line => line.Split(' '))
                .ToDictionary(p => int.Parse(p[0], CultureInfo.InvariantCulture), p => new DateTime(long.Parse(p[1], CultureInfo.InvariantCulture)));
        }

        private static void save(Dictionary<int, DateTime> scheduled)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, scheduled.Select(n => n.Key.ToString(CultureInfo.InvariantCulture) + " " + n.Value.Ticks.ToString(CultureInfo.InvariantCulture)));
        }
    }
}
