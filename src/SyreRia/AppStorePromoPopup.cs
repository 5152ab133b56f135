/*
 * Promotes a game in the app stores by showing the reward, the store logos and the icon, and
 * collects an email address. Send resolves only when the input passes ValidationHelper.IsEmail.
 * Close and AppAlreadyInstalled resolve at once with a null email. Each resolve calls the optional
 * handler and then hides.
 */
using UnityEngine.Events;
using UnityEngine.UI;

namespace SyreRia {
    using UnityEngine;

    public class AppStorePromoPopup : AbstractPopup {

        public delegate void Handler(Result result, string email);

        public enum Result {
            Send,
            Close,
            AppAlreadyInstalled
        }

        #region inspector fields
        [SerializeField] private Image iconImage;
        [SerializeField] private InputField emailInputField;
        [SerializeField] private Button closeButton;
        [SerializeField] private Button sendButton;
        [SerializeField] private Button appInstalledButton;
        [SerializeField] private EarnView earnView;
        [SerializeField] private GameObject appStoreLogo;
        [SerializeField] private GameObject playStoreLogo;
        [SerializeField] private GameObject emailInputErrorObj;
        [SerializeField] private GameObject currencySeparator;
        #endregion

        #region private fields
        private Handler handler;
        private string email;
        #endregion

        /// <summary>
        /// A non-empty email pre-fills the input. The separator between the two currency amounts is
        /// hidden when either amount is zero, for example 50 tokens and 0 rewards.
        /// </summary>
        public void Initialize (AppStoreInfo appStoreInfo, string email = null, Handler handler = null) {
            this.email = email;
            this.handler = handler;

            if (!string.IsNullOrEmpty (email)) {
                emailInputField.text = email;
            }

            if (appStoreInfo.TokensToEarn == 0 || appStoreInfo.RewardsToEarn == 0) {
                currencySeparator.SetActive (false);
            }

            earnView.SetEarns (appStoreInfo.TokensToEarn, appStoreInfo.RewardsToEarn);

            setAppStoreInfo (appStoreInfo);
        }

        private void setAppStoreInfo (AppStoreInfo appStoreInfo) {
            loadImage (iconImage, appStoreInfo.LogoUrl);

            appStoreLogo.SetActive (appStoreInfo.IosStoreVersionExists);
            playStoreLogo.SetActive (appStoreInfo.PlayStoreVersionExists);
        }

        /// <summary>
        /// Skips null or empty URLs. The this check keeps a late callback from touching a destroyed
        /// popup.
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

		/// <summary>
		/// Same as the Image overload but for a LoadableImage, with a different last flag passed to
		/// LoadSprite.
		/// </summary>
		private void loadImage(LoadableImage image, string url) {
			if (string.IsNullOrEmpty(url)) {
				return;
			}

			GALROREL.I.Assets.LoadSprite(url, (Sprite sprite) => {
				if (this != null && sprite != null) {
					image.Sprite = sprite;
				}
			},false,true);
		}

        private void resolve(Result result, string email = null) {
            if (handler != null) {
                handler (result, email);
            }

            Hide ();
        }

        /// <summary>
        /// On an invalid address the error object is shown and stays active, and the popup remains
        /// open for another try.
        /// </summary>
        private bool checkFields () {
            if (!ValidationHelper.IsEmail (emailInputField.text)) {
                emailInputErrorObj.SetActive (true);
                return false;
            }

            return true;
        }

        #region button callbacks
        private void onCloseButtonClicked () {
            resolve (Result.Close);
        }

        /// <summary>
        /// The handler gets the input's current text, not the email passed to Initialize.
        /// </summary>
        private void onSendButtonClicked () {
            if (checkFields ()) {
                resolve (Result.Send, emailInputField.text);
            }
        }

        private void onAppInstalledButtonClicked () {
            resolve (Result.AppAlreadyInstalled);
        }
        #endregion

        protected override void Awake () {
            base.Awake ();

            closeButton.onClick.AddListener (onCloseButtonClicked);
            sendButton.onClick.AddListener (onSendButtonClicked);
            appInstalledButton.onClick.AddListener (onAppInstalledButtonClicked);
        }
    }
}
