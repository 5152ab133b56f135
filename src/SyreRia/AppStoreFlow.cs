/*
 * Guides a player through promoting the store app and redeeming its bonus, as a chain of popups
 * whose callbacks either open the next popup or end the flow. The promo popup is the hub. Sending
 * an email leads to the bonus-claim popup, and a redeemed code leads to the claimed popup. Each
 * server error shows an alert and returns to the promo popup. The flow ends only through
 * setResult, which passes a Result to the handler given at construction.
 */
using System;

namespace SyreRia
{
    public class AppStoreFlow : AbstractFlow
    {
        public delegate void Handler(Result result);
        public enum Result
        {
            Success, Fail, Cancel
        }

        private Handler handler;
        /// <summary>
        /// Prefill for the promo popup; stays null for guests or when no session exists.
        /// </summary>
        private string email;

        public AppStoreFlow(Handler handler)
        {
            this.handler = handler;
            if (GALROREL.I.Session.HasSession && !GALROREL.I.Session.ConnectedAccount.IsGuest)
            {
                email = GALROREL.I.Session.ConnectedAccount.Email;
            }
        }

        /// <summary>
        /// The restore flag is ignored, so the flow always opens at the promo popup.
        /// </summary>
        public override void Start(bool restore)
        {
            showPromoPopup();
        }

        public override void Terminate()
        {
            
        }

        // =======================
        // START - Popup Handling
        // =======================

        private void showPromoPopup()
        {
            AppStoreInfo info = GALROREL.I.AppStore.GetStoreInfo();
            // The popup reports the email as the player left it, which may differ from the
            // prefilled one; that newEmail is the one sent.
            GALROREL.I.Popups.ShowAppStorePromoPopup(info, email, delegate(AppStorePromoPopup.Result result, string newEmail) {
                switch (result)
                {
                    case AppStorePromoPopup.Result.Close:
                        setResult(Result.Cancel);
                        break;
                    case AppStorePromoPopup.Result.Send:
                        GALROREL.I.Analytics.TrackEvent("App Store Email Sent");
                        sendEmail(newEmail);
                        break;
                    // A player who already has the app skips the email step and goes straight to
                    // entering a code.
                    case AppStorePromoPopup.Result.AppAlreadyInstalled:
                        showBonusClaimPopup();
                        break;
                }
            });
        }

        private void showEmailSendCompletePopup(string email)
        {
            string gameImageUrl = GALROREL.I.Games.GameLogoUrl;
            GALROREL.I.Popups.ShowAppStoreEmailSendCompletePopup(GALROREL.I.Games.IosStoreVersionExists, GALROREL.I.Games.PlayStoreVersionExists, gameImageUrl, email, delegate(AppStoreEmailSendCompletePopup.Result result)
            {
                switch (result)
                {
                    case AppStoreEmailSendCompletePopup.Result.Close:
                        setResult(Result.Success);
                        break;
                }
            });
        }

        /// <summary>
        /// State defaults to None, and every call shown uses the default.
        /// </summary>
        private void showBonusClaimPopup(AppStoreClaimBonusPopup.State state = AppStoreClaimBonusPopup.State.None)
        {
            GALROREL.I.Popups.ShowAppStoreClaimBonusPopup(state, delegate (AppStoreClaimBonusPopup.Result result, string code)
            {
                switch (result)
                {
                    case AppStoreClaimBonusPopup.Result.Submit:
                        submitCode(code);
                        break;
                    // Closing and reporting the app as not installed both go back to the promo
                    // popup rather than ending the flow.
                    case AppStoreClaimBonusPopup.Result.Close:
                        showPromoPopup();
                        break;
                    case AppStoreClaimBonusPopup.Result.ContinuePlaying:
                        setResult(Result.Cancel);
                        break;
                    case AppStoreClaimBonusPopup.Result.AppNotInstalled:
                        showPromoPopup();
                        break;
                }
            });
        }

        private void showBonusClaimedPopup(int tokens, int rewardPoints)
        {
            GALROREL.I.Popups.ShowAppStoreBonusClaimedPopup(tokens, rewardPoints, delegate(AppStoreBonusClaimedPopup.Result result)
            {
                switch (result)
                {
                    // Both buttons end the flow as a success.
                    case AppStoreBonusClaimedPopup.Result.Close:
                        setResult(Result.Success);
                        break;
                    case AppStoreBonusClaimedPopup.Result.Continue:
                        setResult(Result.Success);
                        break;
                }
            });
        }

        // =======================
        // END - Popup Handling
        // =======================

        // =======================
        // START - Action Handling
        // =======================

        private void submitCode(string code)
        {
            GALROREL.I.AppStore.RedeemBonus(code, delegate (AppStoreBonusRedeemResponse response)
            {
                // On success the awarded tokens and reward points from the response are shown; on
                // failure the server's error message is shown, and dismissing it returns to the
                // promo popup.
                if(response.IsSuccess)
                {
                    showBonusClaimedPopup(response.AwardedTokens, response.AwardedRewardPoints);
                }
                else
                {
                    GALROREL.I.Popups.ShowAlertPopup(response.Error.Message, delegate
                    {
                        showPromoPopup();
                    });
                }
            });
        }

        private void sendEmail(string email)
        {
            GALROREL.I.AppStore.SendGameEmail(email, delegate (AccountResponse response)
            {
                // A sent email moves on to the claim popup, where the code is entered; a failed
                // send returns to the promo popup after the alert.
                if (response.IsSuccess)
                {
                    showBonusClaimPopup();
                }
                else
                {
                    GALROREL.I.Popups.ShowAlertPopup(response.Error.Message, delegate
                    {
                        showPromoPopup();
                    });
                }
            });
        }

        // =======================
        // END - Action Handling
        // =======================

        private void setResult(Result result)
        {
            // Without a handler the result is dropped and the flow simply stops.
            if (handler != null)
            {
                handler(result);
            }
        }
    }
}
