/*
 * A login dialog that collects email and password and shows the daily bonus, app version and an
 * optional app-store bonus panel. Each button reports a Result with the relevant fields to the
 * callback through resolve, which then hides the popup. Login goes through validate first; a
 * failed check shows the matching error marker for three seconds.
 */
namespace SyreRia
{
    using UnityEngine;
    using UnityEngine.UI;

    using System.Collections;

    public class LogInPopup : AbstractPopup
    {
        /// <summary>
        /// The n0 format adds group separators with no decimals, so 5000 becomes "5,000 Daily
        /// Bonus" in an English culture.
        /// </summary>
        private const string DAILY_BONUS_FORMAT = "{0:n0} Daily Bonus";

        #region Inspector Fields
        [SerializeField]
        private InputField EmailInput = null;
        [SerializeField]
        private InputField PasswordInput = null;

        [SerializeField]
        private Text DailyBonusText = null;
        [SerializeField]
        private Text VersionText = null;

        [SerializeField]
        private Button LoginButton = null;
        [SerializeField]
        private Button CreateAccountButton = null;

        [SerializeField]
        private AppStoreBonusPanel AppStoreBonusPanel;

        [SerializeField]
        private GameObject DailyBonusObject;
        [SerializeField]
        private GameObject EmailError;
        [SerializeField]
        private GameObject PasswordError;
        #endregion

        public enum Result
        {
            Login,
            Register,
            Close,
            ForgotPassword,
            AppStoreBonus
        }

        protected enum ErrorType
        {
            Email,
            Password
        }

        public delegate void Handler(Result result, string email, string password);
        
        private Handler handler = null;

        #region Public Methods

        public void Initialize(string email, int dailyBonus, Currency softCurrencyType, bool showAppStorePanel, string bonusCode, Handler handler)
        {
            this.handler = handler;
            
            DailyBonusText.text = string.Format(DAILY_BONUS_FORMAT, dailyBonus);
            VersionText.text = GALROREL.I.Analytics.GetVersion();

            // With no email, the input keeps its current text.
            if (!string.IsNullOrEmpty(email))
            {
                EmailInput.text = email;
            }

            // The bonus line is hidden when the soft currency is CREDITS.
            if (softCurrencyType == Currency.CREDITS)
            {
                DailyBonusObject.SetActive(false);
            }

            // The panel is optional; the null check allows it to be left unassigned.
            if (showAppStorePanel && AppStoreBonusPanel != null)
            {
                AppStoreBonusPanel.gameObject.SetActive(true);
                AppStoreBonusPanel.Initialize(bonusCode, onAppStoreBonusButtonClicked);
            }
        }

        public void OnLogInButtonClicked()
        {
            if (validate())
            {
                resolve(Result.Login, EmailInput.text, PasswordInput.text);
            }
        }

        public void OnCreateAccountButtonClicked()
        {
            // Register and ForgotPassword pass the typed email without validating it, and send no
            // password.
            resolve(Result.Register, EmailInput.text);
        }

        public void OnForgotPasswordButtonClicked()
        {
            resolve(Result.ForgotPassword, EmailInput.text);
        }

        public void OnCloseButtonClicked()
        {
            resolve(Result.Close);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Omitted fields reach the callback as null, for example both fields on Close and
        /// AppStoreBonus.
        /// </summary>
        protected void resolve(Result result, string email = null, string password = null)
        {
            if (handler != null)
            {
                handler.Invoke(result, email, password);
            }

            Hide();
        }

        private void onAppStoreBonusButtonClicked()
        {
            resolve(Result.AppStoreBonus);
        }

        /// <summary>
        /// Email is checked first, so each attempt shows at most one warning. The password needs at
        /// least 3 characters, so "ab" fails.
        /// </summary>
        protected bool validate()
        {
            string email = EmailInput.text;
            string password = PasswordInput.text;

            if (email == null || !ValidationHelper.IsEmail(email))
            {
                StartCoroutine(showWarning(ErrorType.Email));
                return false;
            }
            if (password == null || password.Length < 3)
            {
                StartCoroutine(showWarning(ErrorType.Password));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each failed attempt starts its own coroutine, so an earlier one can hide the marker less
        /// than three seconds after a later failure.
        /// </summary>
        protected IEnumerator showWarning(ErrorType error)
        {
            if (error == ErrorType.Email)
            {
                EmailError.SetActive(true);
                yield return new WaitForSeconds(3.0f);
                EmailError.SetActive(false);
            }
            else
            {
                PasswordError.SetActive(true);
                yield return new WaitForSeconds(3.0f);
                PasswordError.SetActive(false);
            }
        }

        protected override void Awake()
        {
            base.Awake();
        }

        #endregion
    }
}
