/*
 * Airport variant of the registration form. On top of the shared setup, it shows the terms and
 * Quebec exclusion areas only when age is not yet verified, and enables the create button at once
 * only when it is. The confirm-password field starts hidden, and Update reveals it the first time
 * the password field gains focus. Creating an account runs validate, which checks email, then
 * password length, then the match. The first failure starts a coroutine that shows the matching
 * error marker for three seconds. Every button ends in the base resolve, which notifies the
 * handler and hides the popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class CreateAccountAirportPopup : CreateAccountPopup
    {
        public override void Initialize(bool ageVerified, string email, int dailyBonus, Currency softCurrencyType, bool showAppStorePanel, string bonusCode , Handler handler)
        {
            base.Initialize(ageVerified, email, dailyBonus, softCurrencyType, showAppStorePanel, bonusCode, handler);

            TermsAgreeArea.SetActive(!ageVerified);
            ExcludeQuebecObject.SetActive(!ageVerified);

            // Unverified users start with a disabled button. OnTermsAgreeToggleChanged enables it
            // once the terms toggle is on, and AgreeToTerms starts false from Awake.
            CreateAccountButton.interactable = ageVerified;

            ConfirmPasswordObject.SetActive(false);

            DailyBonusText.text = string.Format(DAILY_BONUS_FORMAT, dailyBonus);
            // Only TOKENS and CREDITS change visibility; any other currency leaves both objects as
            // the prefab set them.
            switch (softCurrencyType)
            {
                case Currency.TOKENS:
                    DailyBonusObject.SetActive(true);
                    CreditsObject.SetActive(false);
                    break;
                case Currency.CREDITS:
                    CreditsObject.SetActive(true);
                    DailyBonusObject.SetActive(false);
                    break;
            }
        }

        protected bool validate()
        {
            var email = EmailInput.text;
            var password = PasswordInput.text;
            var confirm = ConfirmPasswordInput.text;

            if (email == null || !ValidationHelper.IsEmail(email))
            {
                StartCoroutine(showWarning(ErrorType.Email));
                return false;
            }
            // A password needs at least 3 characters: "ab" fails, "abc" passes.
            if (password == null || password.Length < 3)
            {
                StartCoroutine(showWarning(ErrorType.PasswordLength));
                return false;
            }
            if (confirm != password)
            {
                StartCoroutine(showWarning(ErrorType.PasswordMatch));
                return false;
            }

            return true;
        }

        protected IEnumerator showWarning(ErrorType error)
        {
            switch (error)
            {
                case (ErrorType.Email):
                    EmailError.SetActive(true);
                    yield return new WaitForSeconds(3f);
                    EmailError.SetActive(false);
                    break;
                case (ErrorType.PasswordLength):
                    PasswordError.SetActive(true);
                    yield return new WaitForSeconds(3f);
                    PasswordError.SetActive(false);
                    break;
                case (ErrorType.PasswordMatch):
                    PasswordMatchError.SetActive(true);
                    yield return new WaitForSeconds(3f);
                    PasswordMatchError.SetActive(false);
                    break;
            }
        }

        private void Update()
        {
            // showConfirmField makes this a one-time reveal; the field is not hidden again when
            // focus leaves.
            if (PasswordInput.isFocused && !showConfirmField)
            {
                showConfirmField = true;
                ConfirmPasswordObject.SetActive(true);
            }
        }

        public void OnLogInButtonClicked()
        {
            resolve(Result.Login, EmailInput.text);
        }

        public void OnCreateAccountButtonClicked()
        {
            if (validate())
            {
                resolve(Result.Register, EmailInput.text, PasswordInput.text);
            }
        }

        public void OnTermsAgreeToggleChanged()
        {
            CreateAccountButton.interactable = AgreeToTerms;
        }

        public void OnTermsAndConditionsButtonClicked()
        {
            resolve(Result.Terms, EmailInput.text);
        }

        public void OnCloseButtonClicked()
        {
            resolve(Result.Close);
        }
    }
}
