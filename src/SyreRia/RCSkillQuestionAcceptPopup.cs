/*
 * Asks the user whether to take the skill question. Close and cancel both log "no_thanks" and
 * report Cancel, while continue reports Continue. Initialize stores the optional handler and logs
 * "started", and Start wires the three buttons. setResult calls the handler first and then hides
 * the popup, so the handler runs while the popup is still shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia {
    public class RCSkillQuestionAcceptPopup : RCAbstractPopup {

        public delegate void Handler(RCSkillQuestionAcceptPopup popup, Result result);

        public enum Result {
            Cancel,
            Continue
        }

        [SerializeField]
        private Button closeButton;

        [SerializeField]
        private Button cancelButton;

        [SerializeField]
        private Button continueButton;

        private Handler handler;

        public void Initialize(Handler handler = null) {
            this.handler = handler;
            GALROREL.I.Analytics.TrackEvent("Canada Question", "action", "started");
		}

		private void onCancelButtonClicked() {
            GALROREL.I.Analytics.TrackEvent("Canada Question", "action", "no_thanks");
			setResult (Result.Cancel);
		}

        private void onCloseButtonClicked() {
            GALROREL.I.Analytics.TrackEvent("Canada Question", "action", "no_thanks");
            setResult (Result.Cancel);
        }

		private void onContinueButtonClicked() {
			setResult (Result.Continue);
		}

		/// <summary>
		/// With no handler, the popup just hides.
		/// </summary>
		private void setResult(Result result) {
			if (handler != null) {
				handler (this, result);
			}
			Hide ();
		}

        void Start() {
            closeButton.onClick.AddListener(onCloseButtonClicked);
            cancelButton.onClick.AddListener(onCancelButtonClicked);
            continueButton.onClick.AddListener(onContinueButtonClicked);
        }
            
    }

}
