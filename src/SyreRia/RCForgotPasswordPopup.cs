/*
 * Runs a forgot-password popup that asks for an email. Submit validates the field and reports
 * Submit with the email only when it is valid; Close reports at once with a null email. Both paths
 * call the handler, if any, and then hide the popup. Errors show as an error background sprite
 * when IsStore is set in landscape, and otherwise as an error object shown for three seconds.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

namespace SyreRia
{
    public class RCForgotPasswordPopup : RCAbstractPopup
    {
        public enum Result
        {
            Submit,
            Close
        }

        /// <summary>
        /// Unlike the handlers of the other popups, this one does not receive the popup itself.
        /// </summary>
        public delegate void Handler(Result result, string email);

        [SerializeField]
        private InputField emailInput;

        [SerializeField]
        private Button submitButton;

        [SerializeField]
        private Button closeButton;

        [SerializeField]
        private GameObject EmailError;

        /// <summary>
        /// Used only in landscape store mode, where the background sprite marks the error.
        /// </summary>
        [SerializeField]
        [Header("For Landscape Popup")]
        private Image emailInputBackground;

        [SerializeField]
        private Sprite errorInput;

        [SerializeField]
        private Sprite normalInput;

        private Handler handler;
        /// <summary>
        /// Tracks the running warning so that a new warning can stop it first.
        /// </summary>
        private Coroutine warningCoroutine;

        public void Initialize(Handler handler)
        {
            this.handler = handler;
        }

        protected bool validate()
        {
            string email = emailInput.text;
            // A null or badly formed email counts as an error.
            bool hasError = email == null || !ValidationHelper.IsEmail(email);
            setEmailErrorMessageActive(hasError);
            if (hasError)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        protected void resolve(Result result, string email = null)
        {
            if (handler != null)
            {
                handler(result, email);
            }

            // The handler runs before Hide; with no handler the popup only hides.
            Hide();
        }

        private void setEmailErrorMessageActive(bool value)
        {
            if (GALROREL.I.IsStore && GALROREL.I.Screens.CurrentOrientation == ScreenService.Orientation.Landscape)
            {
                emailInputBackground.sprite = value ? errorInput : normalInput;
            }
            else
            {
                // A valid email does nothing in this branch, because the warning hides itself when
                // its coroutine ends.
                if (value) {
                    // Stopping the old coroutine restarts the timer, so after several failed
                    // submits in a row the error stays visible for three seconds after the last
                    // one.
                    if (warningCoroutine != null) StopCoroutine(warningCoroutine);
                    warningCoroutine = StartCoroutine(showWarning());
                }
            }
        }

        protected IEnumerator showWarning()
        {
            EmailError.SetActive(true);
            yield return new WaitForSeconds(3);
            EmailError.SetActive(false);
        }

        private void OnSubmitButtonClicked()
        {
            if (validate())
            {
                resolve(Result.Submit, emailInput.text);
            }
        }

        private void OnCloseButtonClicked()
        {
            resolve(Result.Close);
        }

        void Start()
        {
            submitButton.onClick.AddListener(OnSubmitButtonClicked);
            closeButton.onClick.AddListener(OnCloseButtonClicked);
        }
    }
}
