/*
 * Shows the account popup for a registered player, or the log-in popup for a guest, and routes
 * each choice to the shared AuthFlow popups. Cancels and successes resolve at once, and a failure
 * resolves after its error popup is dismissed.
 */
using UnityEngine;

namespace SyreRia
{
    public class ProfileFlow : AuthFlow
    {
        public ProfileFlow(Handler handler = null) : base(handler)
        {
            
        }

        public override void Start(bool restore)
        {
            // ConnectedAccount is read without a null check, so a session must exist before Start.
            if (GALROREL.I.Session.ConnectedAccount.IsGuest)
            {
                showLogInPopup();
            }
            else
            {
                string bonusCode = null;

                if (GALROREL.I.Session.ConnectedAccount.BonusCode != null)
                {
                    bonusCode = GALROREL.I.Session.ConnectedAccount.BonusCode.Code;
                }

                GALROREL.I.Popups.ShowAccountPopup(bonusCode, delegate (AccountPopup.Result result) {
                    switch (result)
                    {
                        case AccountPopup.Result.ChangeEmail:
                            showChangeEmailPopup();
                            break;
                        case AccountPopup.Result.ChangePassword:
                            showChangePasswordPopup();
                            break;
                        case AccountPopup.Result.ClaimPrizeStatus:
                            showRewardsCenterPopup();
                            break;
                        case AccountPopup.Result.LogOut:
                            logOut();
                            break;
                        case AccountPopup.Result.Close:
                            flowCancelled();
                            break;
                        case AccountPopup.Result.AppStoreBonus:
                            showBonusRedeemGuidePopup(bonusCode);
                            break;
                    }
                });
            }
        }

        protected virtual void logOut()
        {
            info.Type = AuthType.LogOut;

            GALROREL.I.Session.Logout();

            // Logging out counts as a success with no response, so info.Response ends up null.
            flowSuccess(null);
        }

        protected virtual void showRewardsCenterPopup()
        {
            info.Type = AuthType.None;

            // The handler is told first, with Type None and Result left as it was, and only then
            // does the reward center flow start.
            resolve();

            GALROREL.I.Flow.StartRewardCenterFlow();
        }

        protected override void flowCancelled()
        {
            base.flowCancelled();
            resolve();
        }

        protected override void flowFailed(BaseResponse response)
        {
            base.flowFailed(response);

            GALROREL.I.Popups.ShowErrorPopup(response.Error.Message, delegate (ErrorPopup.Result result) {
                resolve();
            });
        }

        protected override void flowSuccess(BaseResponse response)
        {
            base.flowSuccess(response);
            resolve();
        }
    }
}
