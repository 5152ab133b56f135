/*
 * Runs a contact-support form that collects an email and a message for a given subject. Initialize
 * shows the subject, reveals the prize-delivery info only for PRIZE_NOT_DELIVERED, and fills in
 * the email when one is given. Send validates the email and then the details, flashing a timed
 * warning for the first failure. On success it logs an analytics event and reports Send with both
 * texts. Close also reports the current texts. Both paths end in setResult, which calls any
 * handler and hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace SyreRia
{
    public class RCContactUsSendPopup : RCAbstractPopup
    {
        [SerializeField]
        private Button closeButton;

        [SerializeField]
        private Button sendButton;

        [SerializeField]
        private Text subjectText;

        [SerializeField]
        private Text prizeDeliveryInfoText;

        [SerializeField]
        private InputField emailInputField;

        [SerializeField]
        private InputField detailInputField;

        [SerializeField]
        private GameObject emailError;

        [SerializeField]
        private GameObject detailError;

        public enum Result
        {
            Close,
            Send
        }

        /// <summary>
        /// Selects which warning showWarning flashes.
        /// </summary>
        protected enum ErrorType
        {
            Email,
            Detail
        }

        public delegate void Handler(
            RCContactUsSendPopup popup,
            Result result,
            string email,
            string details
            );

        private Handler handler;

        private string subject;

        public void Initialize(
            string subject,
            SupportService.SubjectType subjectType,
            string email = null,
            Handler handler = null
            )
        {
            this.handler = handler;
            this.subject = subject;

            subjectText.text = subject;
            prizeDeliveryInfoText.gameObject.SetActive(subjectType == SupportService.SubjectType.PRIZE_NOT_DELIVERED);

            // A null or empty email leaves whatever the field already holds.
            if (!string.IsNullOrEmpty(email))
            {
                emailInputField.text = email;
            }
        }

        private bool validateEmail()
        {
            string email = emailInputField.text;
            // On failure a warning coroutine starts and the method returns at once, leaving the
            // popup open.
            if (email == null || !ValidationHelper.IsEmail(email))
            {
                StartCoroutine(showWarning(ErrorType.Email));
                return false;
            }
            return true;
        }

        private bool validateDetail()
        {
            string details = detailInputField.text;
            // Details shorter than ten characters fail: 9 characters fails and 10 passes. The
            // check only applies when a detail error object is assigned.
            if ((details.Length < 10) && (detailError != null))
            {
                StartCoroutine(showWarning(ErrorType.Detail));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shows the chosen error object, waits, then hides it: 3 seconds for the email and 1.5 for
        /// the details. Each failed send starts a new coroutine, and the first one to finish hides
        /// the object.
        /// </summary>
        protected IEnumerator showWarning(ErrorType error)
        {
            switch (error)
            {
                case ErrorType.Email:
                    emailError.SetActive(true);
                    yield return new WaitForSeconds(3);
                    emailError.SetActive(false);
                    break;

                case ErrorType.Detail:
                    detailError.SetActive(true);
                    yield return new WaitForSeconds(1.5f);
                    detailError.SetActive(false);
                    break;
            }
        }

        private void OnCloseButtonClicked()
        {
            // Close still passes the typed email and details, so the handler receives whatever was
            // entered.
            setResult(Result.Close, emailInputField.text, detailInputField.text);
        }

        private void OnSendButtonClicked()
        {
            // && short-circuits, so the details are checked, and their warning shown, only once
            // the email passes.
            if (validateEmail() && validateDetail())
            {
                // The event records the subject as displayed in subjectText, which Initialize set
                // from the subject argument.
                GALROREL.I.Analytics.TrackEvent("Contact Us Submission", "type", subjectText.text);
                setResult(Result.Send, emailInputField.text, detailInputField.text);
            }
        }

        /// <summary>
        /// The handler runs before Hide; without a handler the popup only hides.
        /// </summary>
        private void setResult(Result result, string email, string details)
        {
            if (handler != null)
            {
                handler(this, result, email, details);
            }

            Hide();
        }

        void Start()
        {
            closeButton.onClick.AddListener(OnCloseButtonClicked);
            sendButton.onClick.AddListener(OnSendButtonClicked);
        }
    }
}
