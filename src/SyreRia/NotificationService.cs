using System;
using System.Collections.Generic;

using UnityEngine;

namespace SyreRia
{
  /// <summary>
  /// Provides add/remove notification functionality.
  /// </summary>
  public class NotificationService : AbstractGalrorelService
  {
    #region Private fields
    private AbstractNotifications notifications;
    #endregion


    #region Constructors
    public NotificationService()
    {
      // Every call on this service delegates to this AndroidNotifications instance.
      notifications = new AndroidNotifications();
    }
    #endregion


    #region Public methods
    /// <summary>
    /// Initializes the service properly and cancels local notifications.
    /// </summary>
    public override void Initialize()
    {
      // Pending local notifications are cleared on every initialization, so ones scheduled in an
      // earlier run do not survive it.
      ClearLocalNotifications();
    }

    /// <summary>
    /// Schedules further notification.
    /// </summary>
    public void Notify(int id, string title, string message, DateTime when, Dictionary<string, object> info = null)
    {
      // The id is what CancelNotification later uses to remove this notification.
      notifications.Notify(id, title, message, when, info);
    }

    /// <summary>
    /// Cancels further notification.
    /// </summary>
    /// <param name="id">
    /// Unique local notification identifier.
    /// </param>
    public void CancelNotification(int id)
    {
      notifications.CancelNotification(id);
    }

    /// <summary>
    /// Cancels all local notifications.
    /// </summary>
    public void CancelLocalNotifications()
    {
      notifications.CancelLocalNotifications();
    }

    /// <summary>
    /// Erases all local notifications phisically.
    /// </summary>
    public void ClearLocalNotifications()
    {
      notifications.ClearLocalNotifications();
    }
    #endregion
  }
}
