/*
 * Keeps a local copy of the connected user's tokens, reward points and credits, changes it on each
 * add or subtract call, and after every change notifies OnBalanceChanged listeners and then the
 * current screen's top toolbar. The constructor hooks session start, which copies the balances
 * from the session account, and session completion, which zeroes them. The class also sends
 * password reset, password change, email change and daily bonus requests to the server and hands
 * each response to an optional handler. The two CheckEnough methods compare a cost with the
 * session account and show a popup when it falls short.
 */
namespace SyreRia {
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class AccountService : AbstractGalrorelService {
        public delegate void BalanceChangeDelegate(Currency currency, float amount);

        public delegate void ChangeEmailDelegate(AccountResponse response);

        public delegate void ChangePasswordDelegate(BooleanResultResponse response);

        public delegate void DailyBonusClaimDelegate(DailyBonusClaimResponse response);

        public delegate void ResetPasswordDelegate(BooleanResultResponse response);

        /// <summary>
        /// Local balances that only Add/Subtract, SyncBalance and session completion change, so
        /// they can differ from the session account between calls to SyncBalance.
        /// </summary>
        protected int currentTokens;
        protected float currentRewardPoints;
        protected float currentCredits;

        /// <summary>
        /// The subscriptions need GALROREL.I.Session to exist when the service is built; they stay
        /// attached for the object's lifetime.
        /// </summary>
        public AccountService() {
            GALROREL.I.Session.OnSessionStart += this.onSessionStart;
            GALROREL.I.Session.OnSessionComplete += this.onSessionClose;
        }

        /// <summary>
        /// Listeners get a signed delta for one currency, or Currency.NONE with -1 when every
        /// balance was reloaded or cleared at once.
        /// </summary>
        public event BalanceChangeDelegate OnBalanceChanged;

        public float CurrentRewardPoints {
            get {
                return this.currentRewardPoints;
            }

            set {
                this.currentRewardPoints = value;
            }
        }

        public int CurrentTokens {
            get {
                return this.currentTokens;
            }

            set {
                this.currentTokens = value;
            }
        }

        public float CurrentCredits {
            get {
                return this.currentCredits;
            }

            set {
                this.currentCredits = value;
            }
        }

        /// <summary>
        /// Falls back to TOKENS when no game is selected.
        /// </summary>
        public Currency CurrentSoftCurrency {
            get {
                if(GALROREL.I.Games.CurrentGame != null) {
                    return GALROREL.I.Games.CurrentGame.SoftCurrency;
                } else {
                    return Currency.TOKENS;
                }
            }
        }

        protected AbstractScreen currentScreen {
            get {
                return GALROREL.I.Screens.CurrentScreen;
            }
        }

        /// <summary>
        /// Null when there is no current screen, which makes updateToolbar skip the visual refresh.
        /// </summary>
        protected TopToolBar topToolBar {
            get {
                return this.currentScreen != null ? this.currentScreen.TopToolBar : null;
            }
        }

        /// <summary>
        /// Reads the session account, not currentTokens: with required 10 and 7 tokens,
        /// missingCount is 3, the popup offers 3 more, and false is returned at once without
        /// waiting for the popup.
        /// </summary>
        public virtual bool CheckEnoughTokens(int required) {
            int missingCount = required-GALROREL.I.Session.ConnectedAccount.Tokens;

            if(missingCount > 0) {
                string mainText = "more Tokens!";
                GALROREL.I.Popups.ShowNotEnoughPopup(missingCount, (result) => {
                    if(result == NotEnoughPopup.Result.Ok) {
                        GALROREL.I.Screens.CurrentScreen.ShowGetMoreTokensDialog(true);
                    }
                }, mainText);

                return false;
            }

            return true;
        }

        /// <summary>
        /// On Ok it opens the get-more dialog on the current screen and then starts the earn flow;
        /// as with tokens, the result is false as soon as the popup is shown.
        /// </summary>
        public virtual bool CheckEnoughCredits(int required) {
            int missingCount = required-GALROREL.I.Session.ConnectedAccount.Credits;

            if(missingCount > 0) {
                string mainText = "more Credits!";
                GALROREL.I.Popups.ShowNotEnoughPopup(missingCount, (result) => {
                    if(result == NotEnoughPopup.Result.Ok) {
                        GALROREL.I.Screens.CurrentScreen.ShowGetMoreTokensDialog(true);
                        GALROREL.I.Flow.StartEarnFlow(true);
                    }
                }, mainText);

                return false;
            }

            return true;
        }

        /// <summary>
        /// The result arrives only through the callback; without a handler the response is dropped.
        /// </summary>
        public void ResetPassword(string email, ResetPasswordDelegate handler = null) {
            Dictionary<string, object> query = new Dictionary<string, object>();
            query.Add("email", email);

            GALROREL.I.Connection.Call<BooleanResultResponse>("/client/auth/password/reset", query, (response) => {
                if(handler != null) {
                    handler(response);
                }
            });
        }

        /// <summary>
        /// Both passwords go through MD5.Hash before being sent, so the server gets only the hashed
        /// values.
        /// </summary>
        public void ChangePassword(string oldPassword, string newPassword, ChangePasswordDelegate handler = null) {
            Dictionary<string, object> query = new Dictionary<string, object>();
            query.Add("oldPassword", MD5.Hash(oldPassword));
            query.Add("newPassword", MD5.Hash(newPassword));


            GALROREL.I.Connection.Call<BooleanResultResponse>("/client/account/password/change", query, (response) => {
                if(handler != null) {
                    handler(response);
                }
            });
        }

        public void ChangeEmail(string email, string password, ChangeEmailDelegate handler = null) {
            Dictionary<string, object> query = new Dictionary<string, object>();
            query.Add("email", email);
            query.Add("password", MD5.Hash(password));


            GALROREL.I.Connection.Call<AccountResponse>("/client/account/email/change", query, (response) => {
                // The session user is replaced before the handler runs, so the handler already
                // sees the new email data.
                if(response.IsSuccess) {
                    GALROREL.I.Session.UpdateConnectedUser(response.Client);					
                }

                if(handler != null) {
                    handler(response);
                }
            });
        }

        public void ClaimDailyBonus(DailyBonusClaimDelegate handler = null) {
            // No query parameters are sent; the server works out the bonus from the session.
            GALROREL.I.Connection.Call<DailyBonusClaimResponse>("/client/account/bonus/daily/claim", null, (response) => {
                if(response.IsSuccess) {
                    GALROREL.I.Session.UpdateConnectedUser(response.Client);
                }

                if(handler != null) {
                    handler(response);
                }
            });
        }

        /// <summary>
        /// Overwrites all three local balances with the session account values, then reports a
        /// whole-balance change with NONE and -1.
        /// </summary>
        public virtual void SyncBalance(BalanceUpdateVisual visual = BalanceUpdateVisual.ShowAnimated, float time = 0.3f) {
            User user = GALROREL.I.Session.ConnectedAccount;
            this.currentTokens = user.Tokens;
            this.currentRewardPoints = user.RewardPoints;
            this.currentCredits = user.Credits;
            dispatchBalanceChange(Currency.NONE, -1);
            updateToolbar(visual, time);
        }

        public void AddTokens(int amount, BalanceUpdateVisual visual = BalanceUpdateVisual.ShowAnimated, float time = 0.3f) {
            // The balance is floored at zero but the event still carries the requested amount:
            // with 5 tokens, AddTokens(-8) leaves 0 and reports -8.
            this.currentTokens = Math.Max(this.currentTokens+amount, 0);
            dispatchBalanceChange(Currency.TOKENS, amount);
            updateToolbar(visual, time);
        }

        /// <summary>
        /// Defaults to Show, so the toolbar refreshes without animation; with 3 tokens, subtracting
        /// 5 leaves 0 and reports -5.
        /// </summary>
        public void SubtractTokens(int amount, BalanceUpdateVisual visual = BalanceUpdateVisual.Show, float time = 0.3f) {
            this.currentTokens = Math.Max(this.currentTokens-amount, 0);
            dispatchBalanceChange(Currency.TOKENS, -amount);
            updateToolbar(visual, time);
        }

        public void AddRewardPoints(float amount, BalanceUpdateVisual visual = BalanceUpdateVisual.ShowAnimated, float time = 0.3f) {
            this.currentRewardPoints = Math.Max(this.currentRewardPoints+amount, 0);
            dispatchBalanceChange(Currency.REWARD_POINTS, amount);
            updateToolbar(visual, time);
        }

        public void SubtractRewardPoints(float amount, BalanceUpdateVisual visual = BalanceUpdateVisual.ShowAnimated, float time = 0.3f) {
            this.currentRewardPoints = Math.Max(this.currentRewardPoints-amount, 0);
            dispatchBalanceChange(Currency.REWARD_POINTS, -amount);
            updateToolbar(visual, time);
        }

        /// <summary>
        /// Credits are stored as float while this takes an int, so whole amounts are added to a
        /// float total.
        /// </summary>
        public void AddCredits(int amount, BalanceUpdateVisual visual = BalanceUpdateVisual.ShowAnimated, float time = 0.3f) {
            this.currentCredits = Math.Max(this.currentCredits+amount, 0);
            dispatchBalanceChange(Currency.CREDITS, amount);
            updateToolbar(visual, time);
        }

        public void SubtractCredits(int amount, BalanceUpdateVisual visual = BalanceUpdateVisual.Show, float time = 0.3f) {
            this.currentCredits = Math.Max(this.currentCredits-amount, 0);
            dispatchBalanceChange(Currency.CREDITS, -amount);
            updateToolbar(visual, time);
        }

        protected void updateToolbar(BalanceUpdateVisual visual = BalanceUpdateVisual.ShowAnimated, float time = 0.3f) {
            // Hidden skips the toolbar entirely; only ShowAnimated animates, any other visible
            // option refreshes instantly over the given time.
            if(this.topToolBar != null && visual != BalanceUpdateVisual.Hidden) {
                bool animated = visual == BalanceUpdateVisual.ShowAnimated;
                this.topToolBar.UpdateUserData(animated, time);
            }
        }

        protected void dispatchBalanceChange(Currency currency, float amount) {
            if(this.OnBalanceChanged != null) {
                this.OnBalanceChanged(currency, amount);
            }
        }

        private void onSessionStart(AuthResponse response) {
            this.SyncBalance();
        }

        /// <summary>
        /// Zeroes balances on logout and refreshes the toolbar without animation so it stops
        /// showing the old user's amounts.
        /// </summary>
        private void onSessionClose() {
            this.currentTokens = 0;
            this.currentRewardPoints = 0;
            this.currentCredits = 0;
            dispatchBalanceChange(Currency.NONE, -1);
            updateToolbar(BalanceUpdateVisual.Show);
        }
    }

}
