/*
 * Confirmation shown after an app store bonus is claimed. It displays the earned tokens and reward
 * points and reports Close or Continue to an optional handler, then hides. The buttons are wired
 * in Awake, so they respond even before Initialize runs.
 */
using UnityEngine.Events;
using UnityEngine.UI;

namespace SyreRia {
    using UnityEngine;

    public class AppStoreBonusClaimedPopup : AbstractPopup {

        public delegate void Handler(Result result);

        public enum Result {
            Close,
            Continue
        }

        [SerializeField]
        private Button closeButton;
        [SerializeField]
        private Button continueButton;
        [SerializeField]
        private EarnView earnView;

        private Handler handler;

        /// <summary>
        /// The handler defaults to null, and then the buttons only hide the popup.
        /// </summary>
        public void Initialize (int tokensEarned, int rpEarned, Handler handler = null) {
            this.handler = handler;

            earnView.SetEarns (tokensEarned, rpEarned);
        }

        private void resolve (Result result) {
            if (handler != null) {
                handler (result);
            }

            Hide ();
        }

        private void onCloseButtonClicked () {
            resolve (Result.Close);
        }

        private void onContinueButtonClicked () {
            resolve (Result.Continue);
        }

        protected override void Awake () {
            base.Awake ();

            closeButton.onClick.AddListener (onCloseButtonClicked);
            continueButton.onClick.AddListener (onContinueButtonClicked);
        }
    }
}
