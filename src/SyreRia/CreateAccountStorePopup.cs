/*
 * Portrait store variant of the registration form. It matches the landscape one except that it
 * leaves the daily bonus text as the prefab sets it. When showAppStorePanel is true and the panel
 * is assigned, it turns on the app store bonus panel with the bonus code and routes its button to
 * AppStoreBonus. validate checks email, password length, password match and the terms toggle in
 * that order, and the first failure starts a coroutine that shows that marker for three seconds.
 * Every button ends in the base resolve, which notifies the handler and hides the popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class CreateAccountStorePopup : CreateAccountPopup
    {
        [SerializeField] private GameObject ToggleError;
        [SerializeField] private AppStoreBonusPanel AppStoreBonusPanel;

        public override void Initialize(bool ageVerified, string email, int dailyBonus, Currency softCurrencyType,
            bool showAppStorePanel, string bonusCode, Handler handler)
        {
            base.Initialize(ageVerified, email, dailyBonus, softCurrencyType, showAppStorePanel, bonusCode, handler);

            // Both conditions are needed; an unassigned panel is skipped and the popup works
            // without it.
            if (showAppStorePanel && this.AppStoreBonusPanel != null)
            {
                this.AppStoreBonusPanel.gameObject.SetActive(true);
                this.AppStoreBonusPanel.Initialize(bonusCode, onAppStoreBonusButtonClicked);
            }
        }

        private bool validate()
        {
            var email = EmailInput.text;
            var password = PasswordInput.text;
            var confirm = ConfirmPasswordInput.text;

            // The email check runs first; ValidationHelper.IsEmail decides the format, and a null
            // text fails before it is called.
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

            // The confirm field must equal the password exactly, so an empty confirm fails against
            // any valid password.
            if (confirm != password)
            {
                StartCoroutine(showWarning(ErrorType.PasswordMatch));
                return false;
            }

            // Terms must be agreed at submit time. Awake leaves the toggle off, so the toggle
            // error shows until the user checks it.
            if (!TermsAgreeToggle.isOn)
            {
                StartCoroutine(showWarning(ErrorType.ToggleNotChecked));
                return false;
            }

            return true;
        }

        private IEnumerator showWarning(ErrorType error)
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
                case (ErrorType.ToggleNotChecked):
                    ToggleError.SetActive(true);
                    yield return new WaitForSeconds(3f);
                    ToggleError.SetActive(false);
                    break;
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

        public void OnTermsAndConditionsButtonClicked()
        {
            resolve(Result.Terms, EmailInput.text);
        }

        public void OnCloseButtonClicked()
        {
            resolve(Result.Close);
        }

        private void onAppStoreBonusButtonClicked()
        {
            resolve(Result.AppStoreBonus);
        }
    }
}
