/*
 * Confirmation that a download email was sent. It fills the message with the address, shows the
 * store logos that apply and loads the app icon from a URL. Either button reports Close before the
 * popup hides.
 */
using UnityEngine.Events;
using UnityEngine.UI;

namespace SyreRia {
	using UnityEngine;

	public class AppStoreEmailSendCompletePopup : AbstractPopup {
		
		public delegate void Handler(Result result);

		public enum Result {
			Close
		}
			
		[SerializeField] private Image iconImage;
		[SerializeField] private Text emailText;
		[SerializeField] private Button closeButton;
		[SerializeField] private Button thanksButton;
		[SerializeField] private GameObject appStoreLogo;
		[SerializeField] private GameObject playStoreLogo;

		private Handler handler;
		private string email;
		private string appLogoUrl;
		/// <summary>
		/// Format template in which {0} takes the email; a null email leaves a blank there, as in
		/// "sent to  with links".
		/// </summary>
		private string description = "An email has been sent to {0} with links to download the game!";

		public void Initialize(bool iosStoreVersionExists, bool playStoreVersionExists, string appLogoUrl, string email = null,Handler handler = null) {
			this.email = email;
			this.appLogoUrl = appLogoUrl;
			this.handler = handler;

			emailText.text = string.Format(description, email);

			setAppStoreInfo (iosStoreVersionExists, playStoreVersionExists);
		}
			
		private void setAppStoreInfo(bool iosStoreVersionExists,bool playStoreVersionExists){
			loadImage (iconImage,appLogoUrl);

			appStoreLogo.SetActive (iosStoreVersionExists);
			playStoreLogo.SetActive (playStoreVersionExists);
		}

		/// <summary>
		/// A null or empty url leaves the current sprite. The callback may arrive after the popup
		/// is destroyed; Unity's overloaded null check on this then skips the assignment, as the
		/// code also does for a null sprite.
		/// </summary>
		private void loadImage(Image image, string url) {
			if (string.IsNullOrEmpty(url)) {
				return;
			}

			GALROREL.I.Assets.LoadSprite(url, (Sprite sprite) => {
				if (this != null && sprite != null) {
					image.sprite = sprite;
				}
			},false,false);
		}

		private void resolve(Result result) {
			if (handler != null) {
				handler(result);
			}

			Hide();
		}

		#region button callbacks
		private void onCloseButtonClicked () {
			resolve (Result.Close);
		}

		/// <summary>
		/// Gives the same result as the close button, so the handler cannot tell the two apart.
		/// </summary>
		private void onThanksButtonClicked () {
			resolve (Result.Close);
		}
		#endregion

		protected override void Awake () {
			base.Awake ();

			closeButton.onClick.AddListener (onCloseButtonClicked);
			thanksButton.onClick.AddListener (onThanksButtonClicked);
		}
	}
}
