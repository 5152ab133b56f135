/*
 * Popup for entering an app store bonus code. It reports Submit with the entered code, or Close,
 * AppNotInstalled or ContinuePlaying with a null code, to an optional handler and then hides.
 * Initialize takes a starting state. A failed submit shows an inline error and leaves the popup
 * open.
 */
using UnityEngine.Events;
using UnityEngine.UI;

namespace SyreRia {
    using UnityEngine;

    public class AppStoreClaimBonusPopup : AbstractPopup {

        public delegate void Handler(Result result, string code);

        public enum Result {
            Submit,
            Close,
            AppNotInstalled,
            ContinuePlaying
        }

        public enum State {
            InvalidCode,
            AlreadyClaimed,
            None
        }

        #region inspector fields
        [SerializeField] private InputField codeInputField;
        [SerializeField] private Button closeButton;
        [SerializeField] private Button submitButton;
        [SerializeField] private Button appNotInstalledButton;
        [SerializeField] private Button continueButton;

        [SerializeField] private GameObject codeInputFieldErrorObj;
        [SerializeField] private GameObject claimedContentObj;
        [SerializeField] private GameObject codeInputContentObj;
        #endregion

        #region private fields
        private Handler handler;
        #endregion

        /// <summary>
        /// Only InvalidCode changes the view on opening; AlreadyClaimed and None leave the layout
        /// as set in the scene.
        /// </summary>
        public void Initialize(State state = State.None, Handler handler = null) {
            this.handler = handler;

            showState (state);
        }

        #region private methods
        private void showState (State state) {
            switch (state) {
                case State.InvalidCode:
                    showErrorState ();
                    break;
                case State.AlreadyClaimed:
                    break;
            }
        }

        /// <summary>
        /// The code defaults to null, so every result other than Submit passes null.
        /// </summary>
        private void resolve (Result result, string code = null) {
            if (handler != null) {
                handler (result, code);
            }

            Hide ();
        }

        /// <summary>
        /// Only null and empty are rejected, so a code made of spaces counts as valid and is passed
        /// on untrimmed.
        /// </summary>
        private bool isCodeValid (string code) {
            return (!string.IsNullOrEmpty (code));
        }
        #endregion

        #region button callbacks
        private void onCloseButtonClicked () {
            resolve (Result.Close);
        }

        /// <summary>
        /// The raw input text is sent. On an empty field the error object is shown and the popup
        /// stays open.
        /// </summary>
        private void onSubmitButtonClicked () {
            if (isCodeValid (codeInputField.text)) {
                resolve (Result.Submit, codeInputField.text);
            } else {
                showErrorState ();
            }
        }

        private void onAppNotInstalledButtonClicked () {
            resolve(Result.AppNotInstalled);
        }

        private void onContinueButtonClicked () {
            resolve(Result.ContinuePlaying);
        }
        #endregion

        #region visual methods
        private void showErrorState () {
            codeInputFieldErrorObj.SetActive (true);
        }

        private void showAlreadyClaimedState () {
            claimedContentObj.SetActive (true);
            codeInputContentObj.SetActive (false);
        }
        #endregion

        /// <summary>
        /// Listeners are added in Awake, so the buttons respond as soon as the popup exists.
        /// </summary>
        protected override void Awake () {
            base.Awake ();

            closeButton.onClick.AddListener (onCloseButtonClicked);
            submitButton.onClick.AddListener (onSubmitButtonClicked);
            appNotInstalledButton.onClick.AddListener (onAppNotInstalledButtonClicked);
            continueButton.onClick.AddListener (onContinueButtonClicked);
        }
    }
}
