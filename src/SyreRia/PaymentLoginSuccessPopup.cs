/*
 * Shows a purchased credit amount, plays a particle animation toward the credit icon, and offers
 * close, login or account creation. Creating an account first checks the email, the password
 * length and the password confirmation. A failed check shows its error object for three seconds
 * and leaves the popup open. The chosen result goes to the handler given to Initialize before the
 * popup hides, with the email and password included only for Register.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class PaymentLoginSuccessPopup : AbstractPopup
    {
        public Text amountText;

        private Handler handler;

        [SerializeField] private InputField EmailInput;
        [SerializeField] private InputField PasswordInput;
        [SerializeField] private InputField ConfirmPasswordInput;
        [SerializeField] private GameObject EmailError;
        [SerializeField] private GameObject PasswordError;
        [SerializeField] private GameObject PasswordMatchError;
        [SerializeField] private GameObject CreditIcon;

        /// <summary>
        /// email and password are null for Close and Login and hold the typed values for Register.
        /// </summary>
        public delegate void Handler(Result result, string email, string password);

        public enum Result
        {
            Close,
            Login,
            Register
        }

        protected enum ErrorType
        {
            Email,
            PasswordLength,
            PasswordMatch
        }

        public void Initialize(int amount, Handler handler)
        {
            this.handler = handler;
            amountText.text = TextUtils.FormatValueWithCommas(amount, true);
            // The coroutine runs on GALROREL.I rather than on this popup.
            GALROREL.I.StartCoroutine(animateParticles(amount));
        }

        private IEnumerator animateParticles(int earnCredits)
        {
            // Waits until the end of the current frame before reading CreditIcon's position and
            // starting the particle move.
            yield return new WaitForEndOfFrame();
            GALROREL.I.Animations.MoveParticles(0, 0, earnCredits, this.transform, Vector3.zero, Vector3.zero, CreditIcon.transform.position);
        }

        /// <summary>
        /// The checks run in order and stop at the first failure, so each attempt shows one
        /// warning. Example: password "ab" fails the length check (2 &lt; 3) even when the
        /// confirmation matches, while "abc" confirmed as "abd" reaches the match check and fails
        /// there.
        /// </summary>
        private bool validate()
        {
            var email = EmailInput.text;
            var password = PasswordInput.text;
            var confirmPassword = ConfirmPasswordInput.text;

            if (email == null || !ValidationHelper.IsEmail(email))
            {
                StartCoroutine(showWarning(ErrorType.Email));
                return false;
            }
            if (password == null || password.Length < 3)
            {
                StartCoroutine(showWarning(ErrorType.PasswordLength));
                return false;
            }
            if (confirmPassword != password)
            {
                StartCoroutine(showWarning(ErrorType.PasswordMatch));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shows the error object for one failure type, waits three seconds of scaled time, then
        /// hides it. Any type other than Email or PasswordLength shows the mismatch error.
        /// </summary>
        private IEnumerator showWarning(ErrorType error)
        {
            if (error == ErrorType.Email)
            {
                EmailError.SetActive(true);
                yield return new WaitForSeconds(3);
                EmailError.SetActive(false);
            }
            else if (error == ErrorType.PasswordLength)
            {
                PasswordError.SetActive(true);
                yield return new WaitForSeconds(3);
                PasswordError.SetActive(false);
            }
            else
            {
                PasswordMatchError.SetActive(true);
                yield return new WaitForSeconds(3);
                PasswordMatchError.SetActive(false);
            }
        }

        public void OnCloseButtonClicked()
        {
            resolve(Result.Close, null, null);
        }

        /// <summary>
        /// Login skips validation and passes no credentials.
        /// </summary>
        public void onLoginButtonClicked()
        {
            resolve(Result.Login, null, null);
        }

        public void onCreateAccountButtonClicked()
        {
            if (validate())
            {
                resolve(Result.Register, EmailInput.text, PasswordInput.text);
            }
        }

        protected void resolve(Result result, string email = null, string password = null)
        {
            if (handler != null)
            {
                handler(result, email, password);
            }

            Hide();
        }
    }
}
