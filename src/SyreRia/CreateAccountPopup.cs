/*
 * Shared base for the registration popups. It holds the serialized form fields, the daily bonus
 * format and the handler, and leaves layout and validation to subclasses. Initialize stores the
 * handler and prefills a non-empty email; subclasses override it and call it first. resolve passes
 * the result with an optional email and password to the handler and hides the popup. Awake clears
 * the terms toggle, so every form starts unagreed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class CreateAccountPopup : AbstractPopup
    {
        public enum Result
        {
            Register,
            Login,
            Close,
            Terms,
            AppStoreBonus
        }

        protected enum ErrorType
        {
            Email,
            PasswordLength,
            PasswordMatch,
            ToggleNotChecked
        }

        public delegate void Handler(Result result, string email, string password);

        /// <summary>
        /// n0 groups thousands with no decimals, e.g. 2500 formats as "2,500 Daily Bonus" with the
        /// current culture's separator.
        /// </summary>
        protected const string DAILY_BONUS_FORMAT = "{0:n0} Daily Bonus";

        [SerializeField]
        protected InputField EmailInput;
        [SerializeField]
        protected InputField PasswordInput;
        [SerializeField]
        protected InputField ConfirmPasswordInput;
        [SerializeField]
        protected Text DailyBonusText;
        [SerializeField]
        protected GameObject TermsAgreeArea;
        [SerializeField]
        protected Toggle TermsAgreeToggle;
        [SerializeField]
        protected Button TermsAndConditionsButton;
        [SerializeField]
        protected Button CreateAccountButton;
        [SerializeField]
        protected Button LoginButton;
        [SerializeField]
        protected GameObject DailyBonusObject;
        [SerializeField]
        protected GameObject CreditsObject;
        [SerializeField]
        protected GameObject EmailError;
        [SerializeField]
        protected GameObject PasswordError;
        [SerializeField]
        protected GameObject PasswordMatchError;
        [SerializeField]
        protected GameObject ExcludeQuebecObject;
        [SerializeField]
        protected GameObject ConfirmPasswordObject;

        /// <summary>
        /// Set by a subclass once the confirm-password field has been revealed, so the reveal
        /// happens only once.
        /// </summary>
        protected bool showConfirmField = false;

        private Handler handler;

        public virtual void Initialize(bool ageVerified, string email, int dailyBonus, Currency softCurrencyType, bool showAppStorePanel,  string bonusCode, Handler handler)
        {
            this.handler = handler;
            if (!string.IsNullOrEmpty(email))
            {
                EmailInput.text = email;
            }
        }

        /// <summary>
        /// With no toggle assigned, the getter reports false and the setter does nothing.
        /// </summary>
        public bool AgreeToTerms
        {
            get
            {
                if (TermsAgreeToggle != null)
                {
                    return TermsAgreeToggle.isOn;
                }

                return false;
            }
            set
            {
                if (TermsAgreeToggle != null)
                {
                    TermsAgreeToggle.isOn = value;
                }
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

        protected override void Awake()
        {
            base.Awake();
            // Resetting here means the terms box is off before any Initialize call.
            AgreeToTerms = false;
        }
    }
}
