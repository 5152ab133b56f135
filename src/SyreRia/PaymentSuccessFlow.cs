/*
 * Shows the credit payment success popup, from which the player can register, log in or close.
 * Registrations use WinRegister, so a failed one goes to flowFailed rather than back to the
 * register form.
 */
using UnityEngine;

namespace SyreRia
{
    public class PaymentSuccessFlow : AuthFlow
    {
        private int productValue;

        private bool terminated = false;

        public PaymentSuccessFlow(int productValue, Handler handler) : base(handler)
        {
            this.productValue = productValue;
        }

        public override void Start(bool restore)
        {
            terminated = false;
            showPopup();
        }

        protected void showPopup()
        {
            GALROREL.I.Popups.ShowCreditLoginPaymentSuccessPopup(productValue, delegate(PaymentLoginSuccessPopup.Result result, string email, string password) {
                switch (result)
                {
                    case PaymentLoginSuccessPopup.Result.Register:
                        register(email, password, AuthType.WinRegister, "payment_success");
                        break;
                    case PaymentLoginSuccessPopup.Result.Login:
                        showLogInPopup();
                        break;
                    case PaymentLoginSuccessPopup.Result.Close:
                        flowCancelled();
                        break;
                }
            });
        }

        protected override void flowCancelled()
        {
            base.flowCancelled();

            // A cancel resolves unless the terminated flag is set, and Start clears that flag.
            if (!terminated)
            {
                resolve();
            }
        }
    }
}
