/*
 * Shared base for the account flows: popups for log in, registration, password and email changes,
 * whose callbacks either open another popup or send a server request. Each request shows a spinner
 * and hides it when the reply arrives. It then logs an analytics event with 0 for success and 1
 * for failure, and shows either a success step or an error popup that leads back to the form.
 * Every path ends in flowSuccess, flowFailed, flowCancelled or flowTerminated. These only record
 * the outcome in the shared info field; subclasses override them to call resolve, which hands info
 * to the handler, or to show another popup.
 */
using UnityEngine;
using System;

namespace SyreRia
{
    public abstract class AuthFlow : AbstractScreenFlow
    {
        // =====================
        // visible
        // =====================

        public delegate void Handler(AuthFlowInfo info);

        // =====================
        // hidden
        // =====================

        protected Handler handler;

        /// <summary>
        /// Built up in place as the flow runs: request methods set Type, the flow methods set
        /// Result and Response, and subclasses set SessionRestored. Since it is a struct, resolve
        /// hands the handler a copy.
        /// </summary>
        protected AuthFlowInfo info;

        public AuthFlow(Handler handler)
        {
            this.handler = handler;

            info = new AuthFlowInfo();
        }

        /// <summary>
        /// Marks the flow terminated first, so the following flowCancelled keeps the Terminate
        /// result instead of overwriting it with Cancel. Subclass overrides of flowCancelled still
        /// run: NavBarRegisterFlow resolves with Terminate, and WelcomeFlow skips reshowing its
        /// popup.
        /// </summary>
        public override void Terminate()
        {
            flowTerminated();
            GALROREL.I.Popups.Hide();
            flowCancelled();
        }

        // =====================
        // show popups
        // =====================

        protected void showLogInPopup(string cachedEmail = "")
        {
            // Stays null when there is no connected account or it has no bonus code; the same
            // value goes to the popup and to the redeem guide.
            string bonusCode = null;

            if(GALROREL.I.Session.ConnectedAccount != null && GALROREL.I.Session.ConnectedAccount.BonusCode != null)
            {
                bonusCode = GALROREL.I.Session.ConnectedAccount.BonusCode.Code;
            }

            GALROREL.I.Popups.ShowLogInPopup(cachedEmail, bonusCode, delegate (LogInPopup.Result result, string email, string password) {
                switch (result)
                {
                    case LogInPopup.Result.Close:
                        flowCancelled();
                        break;
                    case LogInPopup.Result.Login:
                        login(email, password);
                        break;
                    // The typed email carries over so the register form opens prefilled.
                    case LogInPopup.Result.Register:
                        showRegisterPopup(email);
                        break;
                    case LogInPopup.Result.ForgotPassword:
                        showForgotPasswordPopup();
                        break;
                    case LogInPopup.Result.AppStoreBonus:
                        showBonusRedeemGuidePopup(bonusCode);
                        break;
                }
            });
        }

        protected void showRegisterPopup(string cachedEmail = "")
        {
            string bonusCode = null;

            if (GALROREL.I.Session.ConnectedAccount != null && GALROREL.I.Session.ConnectedAccount.BonusCode != null)
            {
                bonusCode = GALROREL.I.Session.ConnectedAccount.BonusCode.Code;
            }

            GALROREL.I.Popups.ShowCreateAccountPopup(cachedEmail, bonusCode, delegate (CreateAccountPopup.Result result, string email, string password) {
                switch (result)
                {
                    case CreateAccountPopup.Result.Close:
                        flowCancelled();
                        break;
                    case CreateAccountPopup.Result.Login:
                        showLogInPopup(email);
                        break;
                    case CreateAccountPopup.Result.Register:
                        // The analytics source is welcome_screen when this is a WelcomeFlow and
                        // account_button for every other flow.
                        register(email, password, AuthType.Register, this is WelcomeFlow ? "welcome_screen" : "account_button");
                        break;
                    case CreateAccountPopup.Result.Terms:
                        // The email goes along so the register popup can be reopened with it after
                        // the terms.
                        showTermsAndConditionsFromCreateAccount(email);
                        break;
                    case CreateAccountPopup.Result.AppStoreBonus:
                        showBonusRedeemGuidePopup(bonusCode);
                        break;
                }
            });
        }

        protected void showForgotPasswordPopup()
        {
            GALROREL.I.Popups.ShowForgotPasswordPopup(delegate (ForgotPasswordPopup.Result result, string email) {
                switch (result)
                {
                    case ForgotPasswordPopup.Result.Submit:
                        resetPassword(email);
                        break;
                    // Closing returns to the log-in popup with no cached email, whichever popup
                    // opened this one.
                    case ForgotPasswordPopup.Result.Close:
                        showLogInPopup();
                        break;
                }
            });
        }

        protected virtual void showChangeEmailPopup()
        {
            GALROREL.I.Popups.ShowChangeEmailPopup(delegate (ChangeEmailPopup.Result result, string email, string password) {
                switch (result)
                {
                    case ChangeEmailPopup.Result.Change:
                        changeEmail(email, password);
                        break;
                    case ChangeEmailPopup.Result.Close:
                        flowCancelled();
                        break;
                    case ChangeEmailPopup.Result.ForgotPassword:
                        showForgotPasswordPopup();
                        break;
                }
            });
        }

        protected virtual void showChangePasswordPopup()
        {
            GALROREL.I.Popups.ShowChangePasswordPopup(delegate (ChangePasswordPopup.Result result, string newPassword, string oldPassword) {
                switch (result)
                {
                    case ChangePasswordPopup.Result.Change:
                        // The popup yields the new password then the old one, while the account
                        // call takes the old one first.
                        changePassword(newPassword, oldPassword);
                        break;
                    case ChangePasswordPopup.Result.Close:
                        flowCancelled();
                        break;
                }
            });
        }

        protected virtual void showBonusRedeemGuidePopup(string code)
        {
            GALROREL.I.Popups.ShowAppStoreBonusRedeemGuidePopup(code, GALROREL.I.Games.CurrentGame.Name, delegate (AppStoreBonusRedeemGuidePopup.Result result)
            {
                switch(result)
                {
                    case AppStoreBonusRedeemGuidePopup.Result.Close:
                        break;
                    case AppStoreBonusRedeemGuidePopup.Result.Okay:
                        break;
                }
            });
        }

        // =====================
        // server requests
        // =====================

        protected void login(string email, string password)
        {
            // Set before the request so the handler sees the operation whatever the outcome.
            info.Type = AuthType.Login;

            showSpinnerPopup("Logging In...");

            GALROREL.I.Session.Login(email, password, delegate (AuthResponse response) {
                hideSpinnerPopup();

                GALROREL.I.Analytics.TrackEvent("Login Attempt", "Error", response.IsSuccess ? 0 : 1);

                if (response.IsSuccess)
                {
                    // The post-login step depends on the game's soft currency: TOKENS go through
                    // the daily bonus check, CREDITS through the credit balance check.
                    switch (GALROREL.I.Account.CurrentSoftCurrency)
                    {
                        case Currency.TOKENS:
                            checkDailyBonus(response);
                            break;
                        case Currency.CREDITS:
                            checkCredits(response);
                            break;
                    }
                }
                else
                {
                    GALROREL.I.Popups.ShowErrorPopup(response.Error.Message, delegate(ErrorPopup.Result result) {
                        // After an error the log-in popup reopens with the email the player typed.
                        showLogInPopup(email);
                    });
                }
            });
        }

        protected void register(string email, string password, AuthType authType, string source = "")
        {
            // authType decides the retry path below, so callers choose it: Register from the
            // register form, WinRegister from the payment success popup.
            info.Type = authType;

            showSpinnerPopup("Registering...");

            GALROREL.I.Session.Register(email, password, delegate (AuthResponse response) {
                hideSpinnerPopup();

                GALROREL.I.Analytics.TrackEvent("Create Account Attempt", "error", response.IsSuccess ? 0 : 1, "source", source);

                if (response.IsSuccess)
                {
                    showCreateAccountComplete(response);
                }
                else
                {
                    GALROREL.I.Popups.ShowErrorPopup(response.Error.Message, delegate (ErrorPopup.Result result) {

                        // Example: a failed Register attempt reopens the register form with no
                        // cached email, while a failed WinRegister attempt goes to flowFailed and
                        // leaves the next step to the subclass.
                        if (info.Type == AuthType.Register)
                        {
                            showRegisterPopup();
                        }
                        else
                        {
                            flowFailed(response);
                        }
                    });
                }
            });
        }

        protected void changePassword(string newPassword, string oldPassword)
        {
            info.Type = AuthType.ChangePassword;

            showSpinnerPopup("Changing...");

            GALROREL.I.Account.ChangePassword(oldPassword, newPassword, delegate (BooleanResultResponse response) {
                hideSpinnerPopup();

                GALROREL.I.Analytics.TrackEvent("Change Password Attempt", "Error", response.IsSuccess ? 0 : 1);

                if (response.IsSuccess)
                {
                    showPasswordChangeSuccess(response);
                }
                else
                {
                    GALROREL.I.Popups.ShowErrorPopup(response.Error.Message, delegate(ErrorPopup.Result result) {
                        showChangePasswordPopup();
                    });
                }
            });
        }

        protected void resetPassword(string email)
        {
            info.Type = AuthType.ResetPassword;

            showSpinnerPopup("Resetting...");

            GALROREL.I.Account.ResetPassword(email, delegate (BooleanResultResponse response) {
                hideSpinnerPopup();

                GALROREL.I.Analytics.TrackEvent("Reset Password Attempt", "Error", response.IsSuccess ? 0 : 1);

                if (response.IsSuccess)
                {
                    showPasswordResetSuccess(response);
                }
                else
                {
                    GALROREL.I.Popups.ShowErrorPopup(response.Error.Message, delegate(ErrorPopup.Result result) {
                        showForgotPasswordPopup();
                    });
                }
            });
        }

        protected void changeEmail(string email, string password)
        {
            info.Type = AuthType.ChangeEmail;

            showSpinnerPopup("Changing...");

            GALROREL.I.Account.ChangeEmail(email, password, delegate (AccountResponse response) {
                hideSpinnerPopup();

                GALROREL.I.Analytics.TrackEvent("Change Email Attempt", "Error", response.IsSuccess ? 0 : 1);

                if (response.IsSuccess)
                {
                    showEmailChangeSuccess(response);
                }
                else
                {
                    GALROREL.I.Popups.ShowErrorPopup(response.Error.Message, delegate(ErrorPopup.Result result) {
                        showChangeEmailPopup();
                    });
                }
            });
        }

        // =====================
        // server requests / session
        // =====================

        protected void startExistingSession(string accessToken, SessionService.SessionStartDelegate handler = null)
        {
            // Unlike the other requests, this one leaves info.Type untouched; callers record reuse
            // through SessionRestored.
            showSpinnerPopup("Connecting...");

            GALROREL.I.Session.StartSession(accessToken, delegate (AuthResponse response) {
                hideSpinnerPopup();

                // The caller's handler runs before the outcome branch, so its analytics or retry
                // start before flowSuccess or flowFailed.
                if(handler != null)
                {
                    handler(response);
                }

                if (response.IsSuccess)
                {
                    // A reused session offers the daily bonus only when the store flag is set and
                    // the server reports the bonus available; otherwise the flow succeeds at once.
                    if (GALROREL.I.IsStore && response.DailyBonusAvailable)
                    {
                        showBonusClaimPopup(response);
                    }
                    else
                    {
                        flowSuccess(response);
                    }
                }
                else
                {
                    flowFailed(response);
                }
            });
        }

        protected void startAnonymousSession(SessionService.SessionStartDelegate handler = null)
        {
            // Anonymous sessions are recorded with the Guest type.
            info.Type = AuthType.Guest;

            showSpinnerPopup("Connecting...");

            GALROREL.I.Session.StartSession(delegate (AuthResponse response) {
                hideSpinnerPopup();

                if (handler != null)
                {
                    handler(response);
                }

                if (response.IsSuccess)
                {
                    flowSuccess(response);
                }
                else
                {
                    flowFailed(response);
                }
            });
        }

        protected void showSpinnerPopup(string message)
        {
            GALROREL.I.Popups.ShowSpinnerPopup(message);
        }

        protected void hideSpinnerPopup()
        {
            GALROREL.I.Popups.HideSpinnerPopup();
        }

        protected void showCreateAccountComplete(AuthResponse response)
        {
            // Stays null unless a store version exists and the account can redeem a bonus code; in
            // that case the popup receives null.
            AppStoreInfo storeInfo = null;

            if(GALROREL.I.Games.StoreVersionExists && GALROREL.I.Session.ConnectedAccount.CanRedeemBonusCode)
            {
                storeInfo = GALROREL.I.AppStore.GetStoreInfo();
            }

            GALROREL.I.Popups.ShowCreateAccountCompletePopup(storeInfo, delegate (CreateAccountCompletePopup.Result result)
            {
                if(result == CreateAccountCompletePopup.Result.AppStoreInfo)
                {
                    // The app store flow's result is ignored, so registration counts as a success
                    // whatever happens there.
                    GALROREL.I.Flow.StartAppStoreFlow(delegate (AppStoreFlow.Result appStoreFlowResult)
                    {
                        flowSuccess(response);
                    });

                    GALROREL.I.Analytics.TrackEvent("App Store Screen Shown", "source", "create_account");
                }
                else
                {
                    flowSuccess(response);
                }
            });
        }

        protected void showEmailChangeSuccess(AccountResponse response)
        {
            GALROREL.I.Popups.ShowAlertPopup("Okay! Your email has been changed.", delegate() {
                flowSuccess(response);
            });
        }

        protected void showSessionExistsError()
        {
            GALROREL.I.Popups.ShowAlertPopup("This account logged in on another device and has been disconnected.", delegate ()
            {
                // The pending flag is cleared before cancelling so the session error is not shown
                // again.
                GALROREL.I.Screens.PendingSessionExistsError = false;
                flowCancelled();
            });
        }

        protected void showPasswordChangeSuccess(BooleanResultResponse response)
        {
            GALROREL.I.Popups.ShowAlertPopup("Okay! Your password has been changed.", delegate () {
                flowSuccess(response);
            });
        }

        protected void showPasswordResetSuccess(BooleanResultResponse response)
        {
            // A successful reset ends in flowCancelled rather than flowSuccess, with Response
            // cleared.
            GALROREL.I.Popups.ShowAlertPopup("Please check your email for instructions on\nhow to reset your password.", delegate () {
                flowCancelled();
            });
        }

        // =====================
        // T&Cs
        // =====================

        protected void showTermsAndConditions()
        {
            info.Type = AuthType.Terms;

            GALROREL.I.Flow.StartTermsAndConditionsFlow(delegate() {
                // Replacing info with a fresh value drops the Terms type and any SessionRestored
                // flag before the cancel is recorded.
                info = new AuthFlowInfo();
                flowCancelled();
            });
        }

        protected void showTermsAndConditionsFromCreateAccount(string cachedEmail = "")
        {
            info.Type = AuthType.Terms;

            GALROREL.I.Flow.StartTermsAndConditionsFlow(delegate ()
            {
                // Returns to the register form with the cached email instead of cancelling.
                showRegisterPopup(cachedEmail);
            });
        }

        // =====================
        // post login checks
        // =====================

        protected void showBonusClaimPopup(AuthResponse response)
        {
            // Whatever the daily bonus popup reports, the bonus is claimed.
            GALROREL.I.Popups.ShowDailyBonusPopup(delegate (DailyBonusPopup.Result result) {
                GALROREL.I.Popups.ShowSpinnerPopup("Claiming bonus");

                GALROREL.I.Account.ClaimDailyBonus(delegate(DailyBonusClaimResponse claimResponse)
                {
                    GALROREL.I.Popups.HideSpinnerPopup();

                    // The balance is synced and the gains tracked only when the claim succeeded
                    // and the server says it was claimed; flowSuccess follows either way, so the
                    // login stays a success.
                    if (claimResponse.IsSuccess && claimResponse.Claimed)
                    {
                        GALROREL.I.Account.SyncBalance(BalanceUpdateVisual.ShowAnimated, 0.3f);
                        GALROREL.I.Analytics.TokensGained(GALROREL.I.Settings.Settings.DailyBonusTokens, "daily_bonus");
                        GALROREL.I.Analytics.RPGained((int)GALROREL.I.Settings.Settings.DailyBonusRewardPoints, "daily_bonus");
                    }

                    flowSuccess(response);
                });
            });
        }

        protected void checkDailyBonus(AuthResponse response)
        {
            if (response.DailyBonusAvailable)
            {
                showBonusClaimPopup(response);
            }
            else
            {
                // With no bonus waiting, the claimed popup is shown. As in
                // showCreateAccountComplete, storeInfo stays null unless a store version exists
                // and the account can redeem a code.
                AppStoreInfo storeInfo = null;

                if (GALROREL.I.Games.StoreVersionExists && GALROREL.I.Session.ConnectedAccount.CanRedeemBonusCode)
                {
                    storeInfo = GALROREL.I.AppStore.GetStoreInfo();
                }

                GALROREL.I.Popups.ShowDailyBonusClaimedPopup(storeInfo, delegate(DailyBonusClaimedPopup.Result result)
                {
                    if(result == DailyBonusClaimedPopup.Result.AppStoreInfo)
                    {
                        GALROREL.I.Flow.StartAppStoreFlow(delegate (AppStoreFlow.Result appStoreFlowResult)
                        {
                            // Both branches sync the balance with the same animation before
                            // succeeding, and the app store result is ignored.
                            GALROREL.I.Account.SyncBalance(BalanceUpdateVisual.ShowAnimated, 0.3f);
                            flowSuccess(response);
                        });

                        GALROREL.I.Analytics.TrackEvent("App Store Screen Shown", "source", "daily_bonus");
                    }
                    else
                    {
                        GALROREL.I.Account.SyncBalance(BalanceUpdateVisual.ShowAnimated, 0.3f);
                        flowSuccess(response);
                    }
                });
            }
        }

        protected void checkCredits(AuthResponse response)
        {
            // Example: 0 credits shows the earn-credits popup and 5 credits shows the login
            // success popup. Both end in flowSuccess whatever the popup reports, including any
            // product chosen.
            if(GALROREL.I.Session.ConnectedAccount.Credits > 0)
            {
                GALROREL.I.Popups.ShowLoginSuccessPopup(delegate ()
                {
                    flowSuccess(response);
                });
            }
            else
            {
                GALROREL.I.Popups.ShowEarnCreditsPopup(delegate (EarnCreditsPopup.Result result, IapProduct product)
                {
                    flowSuccess(response);
                });
            }
        }

        // =====================
        // flow handling
        // =====================

        protected void resolve()
        {
            // With no handler, resolve does nothing, though info has still been updated.
            if (handler != null)
            {
                handler(info);
            }
        }

        protected virtual void flowTerminated()
        {
            // Terminate takes precedence over a later cancel; see flowCancelled.
            info.Result = AuthFlowResult.Terminate;
            info.Response = null;
        }

        protected virtual void flowCancelled()
        {
            // A terminated flow keeps its Terminate result, and only other states become Cancel.
            if(!info.IsTerminated)
            {
                info.Result = AuthFlowResult.Cancel;
                info.Response = null;
            }
        }

        /// <summary>
        /// The base versions only record the outcome and none calls resolve, so for an outcome a
        /// subclass does not override, the handler is not called.
        /// </summary>
        protected virtual void flowSuccess(BaseResponse response)
        {
            info.Result = AuthFlowResult.Success;
            info.Response = response;
        }

        protected virtual void flowFailed(BaseResponse response)
        {
            info.Result = AuthFlowResult.Fail;
            info.Response = response;
        }
    }
}
