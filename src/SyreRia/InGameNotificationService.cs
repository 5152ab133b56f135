using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace SyreRia
{
  /// <summary>
  /// Provides local notifications to an in-game user.
  /// Such notifications can be static or balance-related (these are referred to as RP threshold ones).
  /// A <see cref="NotificationPanel"/> on a current <see cref="IBaseScreen"/> is used to display notifications.
  /// </summary>
  public class InGameNotificationService : AbstractGalrorelService
  {
    #region Private fields
    /// <summary>
    /// Thresholds not yet reached, in ascending order, so the head is always the next one that can
    /// fire. It stays null until a session starts.
    /// </summary>
    private Queue<RpThresholdNotification> thresholds;

    /// <summary>
    /// Only one update loop runs at a time. startNotificationUpdates stops the previous coroutine
    /// before storing a new one.
    /// </summary>
    private Coroutine notificationUpdateCoroutine;
    /// <summary>
    /// While true, the timer keeps waiting but stops counting, so an interval is measured in
    /// unpaused seconds only.
    /// </summary>
    private bool notificationsPaused;
    /// <summary>
    /// This field survives restarts of the update loop, so a restart continues the rotation where
    /// it left off instead of starting from slot zero.
    /// </summary>
    private int rotationIndex;
    #endregion


    #region Delegates
    public delegate void NotificationsLoadDelegate(NotificationsResponse response);
    #endregion


    #region Constructors
    public InGameNotificationService() { }
    #endregion


    #region Public properties
    /// <summary>
    ///   Gets the current screen's <see cref="NotificationPanel"/>. Used to show/hide a notification.
    /// </summary>
    /// <value> The <see cref="NotificationPanel"/> that is used to show messages. </value>
    private NotificationPanel notificationPanel
    {
      // Resolved on every access, so it always refers to whichever screen is current at the time
      // of the call.
      get { return GALROREL.I.Screens.CurrentScreen.NotificationPanel; }
    }
    #endregion


    #region Public methods
    /// <summary>
    ///   Initializes the services and subscribes to respective events.
    /// </summary>
    public override void Initialize()
    {
      GALROREL.I.Session.OnSessionStart += onSessionStarted;
      GALROREL.I.Session.OnSessionComplete += onSessionClosed;
      GALROREL.I.Account.OnBalanceChanged += onAccountBalanceChanged;
      GALROREL.I.Maintenance.OnMaintenanceModeStart += onMaintenanceModeStarted;
    }

    /// <summary>
    ///   Stops further notification updates.
    /// </summary>
    public void PauseNotifications()
    {
      pauseNotificationUpdates();
    }

    /// <summary>
    ///   Resumes notification updates.
    /// </summary>
    public void ResumeNotifications()
    {
      resumeNotificationUpdates();
    }
    #endregion


    #region Private methods
    /// <summary>
    ///   Initializes the notification service.
    /// </summary>
    /// <param name="user">
    ///   The <see cref="User"/> that is used to determine general notifications.
    /// </param>
    private void initializeNotifications(User user)
    {
      // Copied so that sorting never reorders the list held in settings.
      List<RpThresholdNotification> thresholds_copy = new List<RpThresholdNotification>(GALROREL.I.Settings.NotificationSettings.Thresholds);
      thresholds_copy.Sort((RpThresholdNotification x, RpThresholdNotification y) =>
      {
        // Ascending by Threshold, so the queue head is always the smallest remaining threshold.
        return x.Threshold - y.Threshold;
      });
      thresholds = new Queue<RpThresholdNotification>(thresholds_copy);

      // Thresholds the user had already passed at login are dropped so they never fire. With
      // thresholds 100, 500 and 1000 and 600 points, only 1000 stays queued.
      while (thresholds.Count > 0 && user.RewardPoints >= thresholds.Peek().Threshold)
      {
        thresholds.Dequeue();
      }
    }

    /// <summary>
    ///   Gets the available reward notifications from the server.
    /// </summary>
    /// <param name="handler">
    ///   The <see cref="NotificationsLoadDelegate"/> that describes the callback to be invoked after a response is recieved.
    /// </param>
    private void GetNotifications(NotificationsLoadDelegate handler = null)
    {
      GALROREL.I.Connection.Call<NotificationsResponse>(
        "/client/notifications",
        null,
        (NotificationsResponse response) =>
        {
          if (handler != null)
          {
            handler.Invoke(response);
          }
        },
        false);
    }

    /// <summary>
    ///   Checks if the specified <see cref="Currency"/> has impact on notifications.
    /// </summary>
    /// <param name="currency">
    ///   The target <see cref="Currency"/>.
    /// </param>
    private void checkThresholdNotification(Currency currency)
    {
      if (currency != Currency.REWARD_POINTS)
      {
        return;
      }

      RpThresholdNotification reachedThreshold = null;
      // Every threshold passed by this gain is dequeued, but only the highest one is shown. A jump
      // from 90 to 600 points passes 100 and 500 and shows only the 500 notification.
      while (thresholds.Count > 0 && GALROREL.I.Account.CurrentRewardPoints >= thresholds.Peek().Threshold)
      {
        reachedThreshold = thresholds.Dequeue();
      }

      if (reachedThreshold != null)
      {
        NotificationUpdateSettings update_settings = GALROREL.I.Settings.Settings.Notifications;
        // Falls back to 10 seconds when no settings exist or the configured duration is not
        // positive.
        showRpThresholdNotification(reachedThreshold, update_settings != null && update_settings.NotificationDuration > 0 ? update_settings.NotificationDuration : 10);

        // Restarts the rotation loop, so the next periodic notification waits a full interval
        // after this one.
        startNotificationUpdates();
      }
    }

    /// <summary>
    ///   Displays the specified static notification on the screen.
    /// </summary>
    /// <param name="notification">
    ///   The <see cref="StaticNotification"/> that must be displayed.
    /// </param>
    /// <param name="duration">
    ///   How long the message must be visible, in seconds.
    /// </param>
    private void showStaticNotification(StaticNotification notification, float duration)
    {
      GALROREL.I.Screens.CurrentScreen.NotificationPanel.ShowNotification(notification, duration);
    }

    /// <summary>
    ///   Displays a random reward notification.
    /// </summary>
    /// <param name="duration">
    ///   How long the message must be visible, in seconds.
    /// </param>
    private void showRewardNotification(float duration)
    {
      GetNotifications((NotificationsResponse response) =>
      {
        // A failed or empty response shows nothing for this slot.
        if (response.IsSuccess && response.Notifications != null && response.Notifications.Length > 0)
        {
          // Random.Range with int arguments excludes the upper bound, so the index always stays
          // inside the array.
          GALROREL.I.Screens.CurrentScreen.NotificationPanel.ShowNotification(
            response.Notifications[UnityEngine.Random.Range(0, response.Notifications.Length)],
            duration);
        }
      });
    }

    /// <summary>
    ///   Displays the specified RP threshold notification on the screen.
    /// </summary>
    /// <param name="notification">
    ///   The <see cref="RpThresholdNotification"/> that must be displayed.
    /// </param>
    /// <param name="duration">
    ///   How long the message must be visible, in seconds.
    /// </param>
    private void showRpThresholdNotification(RpThresholdNotification notification, float duration)
    {
      GALROREL.I.Screens.CurrentScreen.NotificationPanel.ShowNotification(notification, duration);
    }

    /// <summary>
    ///   Starts timer-based notification updates.
    /// </summary>
    private void startNotificationUpdates()
    {
      // Premium users get no periodic rotation. Threshold notifications are still shown by the
      // caller before this check.
      if (GALROREL.I.IsPremium)
      {
        return;
      }

      NotificationUpdateSettings update_settings = GALROREL.I.Settings.Settings.Notifications;
      // A missing settings object or a non-positive interval disables periodic updates entirely.
      if (update_settings != null && update_settings.NotificationInterval > 0)
      {
        if (notificationUpdateCoroutine != null)
        {
          GALROREL.I.StopCoroutine(notificationUpdateCoroutine);
        }

        notificationUpdateCoroutine = GALROREL.I.StartCoroutine(updateNotifications(
          update_settings.NotificationInterval,
          update_settings.MaxRotationIndex,
          GALROREL.I.Settings.NotificationSettings,
          update_settings.NotificationDuration > 0 ? update_settings.NotificationDuration : 10));
      }
    }

    /// <summary>
    ///   Stops timer-based notification updates.
    /// </summary>
    private void stopNotificationUpdates()
    {
      if (notificationUpdateCoroutine != null)
      {
        GALROREL.I.StopCoroutine(notificationUpdateCoroutine);
      }
    }

    /// <summary>
    ///   Pauses updates of the notifications if a user activity is registered.
    /// </summary>
    private void pauseNotificationUpdates()
    {
      // Pausing only takes effect while a loop exists, and repeated calls do nothing. A visible
      // notification is hidden so it does not stay up during the pause.
      if (notificationUpdateCoroutine != null && !notificationsPaused)
      {
        notificationsPaused = true;

        if (notificationPanel.IsTooltipShowing)
        {
          notificationPanel.HideNotification();
        }
      }
    }

    /// <summary>
    ///   Resumes updates of the notifications if there is none user activity more than specified period.
    /// </summary>
    private void resumeNotificationUpdates()
    {
      // Resuming lets the timer count again from where it stopped; it does not restart the
      // interval.
      if (notificationUpdateCoroutine != null && notificationsPaused)
      {
        notificationsPaused = false;
      }
    }
    #endregion


    #region Coroutines
    /// <summary>
    ///   Initializes a timer that calls a method to update notifications on expiration.
    /// </summary>
    /// <param name="updateInterval">
    ///   Duration of the timer.
    /// </param>
    /// <param name="maxRotationIndex">
    ///   Reset notification rotation index.
    /// </param>
    /// <param name="settings">
    ///   A setting params for notification seq
    /// </param>
    /// <param name="duration">
    ///   One notification duration in interval.
    /// </param>
    private IEnumerator updateNotifications(float updateInterval, int maxRotationIndex, NotificationSettings settings, float duration)
    {
      while (true)
      {
        // Blocks until the timer coroutine finishes; seconds spent paused do not count toward the
        // interval.
        yield return GALROREL.I.StartCoroutine(notificationUpdateTimer(updateInterval));

        // A null result means this slot has no static notification, so a random server
        // notification is requested instead.
        StaticNotification notification = settings.getNotificationByIndex(rotationIndex);

        if (notification != null)
        {
          showStaticNotification(notification, duration);
        }
        else
        {
          showRewardNotification(duration);
        }

        /// Reset the counter
        if (++rotationIndex > maxRotationIndex)
        {
          // Indices run from 0 to maxRotationIndex inclusive. With a maximum of 2 the sequence is
          // 0, 1, 2, 0.
          rotationIndex = 0;
        }
      }
    }

    /// <summary>
    ///   Notification update timer.
    /// </summary>
    /// <param name="updateInterval">
    ///   Time of notification display.
    /// </param>
    private IEnumerator notificationUpdateTimer(float updateInterval)
    {
      float t = 0;
      // Counts in whole-second steps, so a fractional interval rounds up. An interval of 2.5 ends
      // after 3 counted seconds.
      while (t < updateInterval)
      {
        yield return new WaitForSeconds(1);
        if (!notificationsPaused)
        {
          t += 1;
        }
      }
    }
    #endregion


    #region Event handlers
    /// <summary>
    ///   Handles a session start event.
    /// </summary>
    /// <param name="response">
    ///   An <see cref="AuthResponse"/> instance describing a response received from the server.
    /// </param>
    private void onSessionStarted(AuthResponse response)
    {
      // These handlers are attached per session and removed again in onSessionClosed.
      GALROREL.I.Popups.PopupShowEvent += onPopupShown;
      GALROREL.I.Popups.PopupHideEvent += onPopupHide;

      // The threshold queue is built from the connected account's points before the update loop
      // starts.
      initializeNotifications(response.ConnectedAccount);
      startNotificationUpdates();
    }

    /// <summary>
    ///   Handles a session close event.
    /// </summary>
    private void onSessionClosed()
    {
      GALROREL.I.Popups.PopupShowEvent -= onPopupShown;
      GALROREL.I.Popups.PopupHideEvent -= onPopupHide;
      stopNotificationUpdates();
    }

    /// <summary>
    ///   Handles a maintenance mode start event.
    /// </summary>
    private void onMaintenanceModeStarted()
    {
      stopNotificationUpdates();
    }

    /// <summary>
    ///   Handles a player's account balance change event.
    /// </summary>
    /// <param name="currency">
    ///   A <see cref="Currency"/> that was updated.
    /// </param>
    /// <param name="amount">
    ///   An amount to be changed with.
    /// </param>
    private void onAccountBalanceChanged(Currency currency, float amount)
    {
      // Only gains can cross a threshold; spends and zero changes are ignored.
      if (amount > 0.0f)
      {
        checkThresholdNotification(currency);
      }
    }

    /// <summary>
    ///   Handles a popup show event.
    /// </summary>
    private void onPopupShown()
    {
      // The notification is hidden here even when no loop is running. pauseNotificationUpdates
      // only hides while a loop exists.
      if (notificationPanel.IsTooltipShowing)
      {
        notificationPanel.HideNotification();
      }

      pauseNotificationUpdates();
    }

    /// <summary>
    ///   Handles a popup hide event.
    /// </summary>
    private void onPopupHide()
    {
      resumeNotificationUpdates();
    }
    #endregion
  }
}
