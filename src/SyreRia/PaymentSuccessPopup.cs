/*
 * Shows a purchased credit amount with a particle animation toward the credit icon, and reports
 * Close or Play to the handler before hiding. Amount formatting and the end-of-frame particle
 * start work as in the login-success popup, but there is no account form.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class PaymentSuccessPopup : AbstractPopup
    {
        public Text amountText;
        public Text buttonText;

        private Handler handler;
        [SerializeField] private GameObject CreditIcon;

        public void Initialize(int amount, Handler handler)
        {
            this.handler = handler;
            amountText.text = TextUtils.FormatValueWithCommas(amount, true);
            // The coroutine is hosted on GALROREL.I and starts the particle move at the end of the
            // frame, passing amount as the third count argument.
            GALROREL.I.StartCoroutine(animateParticles(amount));
        }

        private IEnumerator animateParticles(int earnCredits)
        {
            yield return new WaitForEndOfFrame();
            GALROREL.I.Animations.MoveParticles(0, 0, earnCredits, this.transform, Vector3.zero, Vector3.zero, CreditIcon.transform.position);
        }

        public void OnCloseButtonClicked()
        {
            resolve(Result.Close);
        }
        /// <summary>
        /// The OK button reports Play.
        /// </summary>
        public void OnOkButtonClicked()
        {
            resolve(Result.Play);
        }

        protected void resolve(Result result)
        {
            if (handler != null)
            {
                handler(result);
            }

            Hide();
        }

        public delegate void Handler(Result result);

        public enum Result
        {
            Close,
            Play
        }

    }
}
