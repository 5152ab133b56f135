/*
 * A notification card that shows a message and a remote image, animates in, and tells a handler
 * whether the user pressed view or close. Closing goes through the current screen's
 * NotificationPanel, which animates the card out and deactivates it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
	public class Tooltip : MonoBehaviour
	{
		[SerializeField]
		protected TransitionGroup transitionGroup;

		[SerializeField]
		protected LoadableImage image;

		[SerializeField]
		protected Text infoText;

		[SerializeField]
		protected Button closeButton;
		[SerializeField]
		protected Button viewButton;

		Handler handler;

		public virtual void Show (string message, string imageUrl, Handler handler = null)
		{
			this.handler = handler;

			gameObject.SetActive(true);
			
			infoText.text = message;			
			loadImage(imageUrl);
			
			AnimateIn();
		}
		
		public virtual void Hide ()
		{
			// Hands off to the panel, so the panel hides its current tooltip and updates its own
			// state.
			GALROREL.I.Screens.CurrentScreen.NotificationPanel.HideNotification();
		}

		/// <summary>
		/// Returns null when there is no transition group, and a caller that yields on that null
		/// waits one frame.
		/// </summary>
		public Coroutine AnimateIn()
		{
			if(transitionGroup != null)
			{
				return StartCoroutine(animate(transitionGroup, true));
			}
			return null;
		}

		public Coroutine AnimateOut()
		{
			if(transitionGroup != null)
			{
				return StartCoroutine(animate(transitionGroup, false));
			}
			return null;
		}

		protected virtual IEnumerator animate(TransitionGroup transitionGroup, bool forward)
		{
			bool completed = false;
			// Checks once each frame until the group's completion callback fires.
			transitionGroup.play(forward, delegate() {
				completed = true;
			});
			
			while(!completed)
			{
				yield return null;
			}
		}

		protected void loadImage(string url)
		{
			// Clears the old sprite, so the previous image does not show while the new one loads.
			image.Sprite = null;

			GALROREL.I.Assets.LoadSprite(url, delegate(Sprite sprite) 
			{ 
					if(this != null && sprite != null)
					{
						image.Sprite = sprite;
					}
					});
		}
				
		public void onCloseButtonClicked()
		{
			setResult(false);
		}

		private void onViewButtonClicked()
		{
			setResult(true);
		}

		private void setResult(bool showInfo)
		{
			// The handler runs before the card hides, for both close and view.
			if(handler != null)
				handler(showInfo);

			Hide();
		}
		
		protected virtual void Awake()
		{
			closeButton.onClick.AddListener(onCloseButtonClicked);
			viewButton.onClick.AddListener(onViewButtonClicked);
		}

		public delegate void Handler(bool showInfo);
	}
}
