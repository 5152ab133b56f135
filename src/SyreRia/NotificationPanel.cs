/*
 * Shows three kinds of notification in two tooltips: blue for static notifications, and green for
 * prize claims and reward-point thresholds. Each Show call sets the tooltip's text, image and
 * click handler, makes that tooltip current (animating out a different one that was showing), and
 * schedules HideNotification after the given duration. The handler does something only when the
 * user chose to view, and then starts the matching flow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SyreRia
{
	public class NotificationPanel : BaseMonoBehaviour
	{
		#region Serialized fields	
		[SerializeField]
		private Tooltip greenTooltip;
		[SerializeField]
		private Tooltip blueTooltip;
		#endregion
		#region Private properties
		
		/// <summary>
		/// The tooltip now on screen, or null; hideTooltip clears it once the hide animation has
		/// finished.
		/// </summary>
		Tooltip currentTooltip;
		#endregion
		#region Properties

		public bool IsTooltipShowing { get { return currentTooltip != null; } }
		#endregion
		#region Public methods

		public void ShowNotification (StaticNotification notification, float duration)
		{
			// Food menu notifications are dropped when in-game food ordering is turned off or the
			// food service is unavailable.
			if(notification.ClickThroughTarget == StaticNotificationClickTarget.FOOD_MENU &&
			   (!GALROREL.I.Settings.Settings.Ads.InGameOrderFoodAvailable ||
			 !GALROREL.I.Foods.IsServiceAvailable))
				{
					return;
				}

			// Static images come from the notifications/static folder under the CDN root;
			// threshold images use a thresholds folder instead.
			string staticImageUrl = GALROREL.I.Settings.Settings.Cdn + "/assets/notifications/static/" + notification.Image;

			blueTooltip.Show(notification.Message, staticImageUrl, delegate(bool showInfo)
			{
				if(!showInfo)
					return;
				
				GALROREL.I.Analytics.TrackEvent("Notification Pressed", "type", notification.ClickThroughTarget.ToString(), "message", notification.Message, "id", notification.Id);

				switch(notification.ClickThroughTarget)
				{
				case StaticNotificationClickTarget.APP_STORE:
					GALROREL.I.Flow.StartAppStoreFlow(null);
					GALROREL.I.Analytics.TrackEvent("App Store Screen Shown", "source", "notification");
					break;
				case StaticNotificationClickTarget.CREATE_ACCOUNT:
					GALROREL.I.Flow.StartRegisterFlow();
					break;
				case StaticNotificationClickTarget.EARN_MORE_TOKENS:
					GALROREL.I.Flow.StartEarnFlow(false);
					break;
				case StaticNotificationClickTarget.FOOD_MENU:
					GALROREL.I.Flo.NavigateFood();
					break;
				case StaticNotificationClickTarget.REWARD_CENTER:
					GALROREL.I.Flow.StartRewardCenterFlow();
					break;
				}
			});
			showTooltip(blueTooltip);

			invokeNotificationClose(duration);
		}

		public void ShowNotification(PrizeWinnerNotification notification, float duration)
		{
			var prizeName = notification.PrizeName;
			// The message reads "A guest at (terminal) claimed a/an (prize)", using "an" when
			// isStartingWithVowel holds for the prize name.
			var article = prizeName.isStartingWithVowel() ? "an" : "a";
			var message = string.Format("A guest at {0} claimed {1} {2}", notification.TerminalName, article, prizeName);
			
			greenTooltip.Show(message, notification.PrizeImage, delegate(bool showInfo)
			                  {
				if(!showInfo)
					return;
				
				GALROREL.I.Analytics.TrackEvent("Notification Pressed", "type", "PRIZE_CLAIM", "message", notification.PrizeName, "id", notification.Id);
				
				GALROREL.I.Flow.StartRewardCenterFlow(); 
			});
			showTooltip(greenTooltip);
			
			invokeNotificationClose(duration);
		}

		public void ShowNotification(RpThresholdNotification notification, float duration)
		{
			var imageUrl = GALROREL.I.Settings.Settings.Cdn + "/assets/notifications/thresholds/" + notification.Image;

			greenTooltip.Show(notification.Message, imageUrl, delegate(bool showInfo) 
			                  {
				if(!showInfo)
					return;
				
				GALROREL.I.Flow.StartRewardCenterFlow();
			});
			showTooltip(greenTooltip);
			
			invokeNotificationClose(duration);
		}
		
		public void HideNotification()
		{
			hide();
		}
		#endregion

		#region Private methods
		
		void invokeNotificationClose(float duration)
		{
			// Cancelling first means a newer notification restarts the timer with its own
			// duration, so an older pending hide cannot cut it short.
			CancelInvoke("HideNotification");
			Invoke("HideNotification", duration);
		}

		void showTooltip(Tooltip tooltip)
		{
			// The old tooltip's hide coroutine starts before currentTooltip changes, so its check
			// still matches while it runs up to its first yield.
			if(currentTooltip != null && currentTooltip != tooltip)
			{
				StartCoroutine(hideTooltip(currentTooltip));
			}
			currentTooltip = tooltip;
		}

		private IEnumerator hideTooltip(Tooltip tooltip)
		{
			// Hides only if the tooltip is still current and active; after the animation it clears
			// currentTooltip only if no other tooltip has taken over in the meantime.
			if(tooltip == currentTooltip && currentTooltip.gameObject.activeSelf)
			{
				yield return currentTooltip.AnimateOut();
				
				tooltip.gameObject.SetActive(false);
				if(currentTooltip == tooltip)
					currentTooltip = null;
			}
			
			// Runs on every call, even when nothing was hidden.
			Resources.UnloadUnusedAssets();
		}
		
		private void hide()
		{
			if(currentTooltip != null)
			{
				StartCoroutine(hideTooltip(currentTooltip));
			}
		}
		#endregion
	}
}
