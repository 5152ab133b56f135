/*
 * Handles the app-store bonus: reporting what a store install would earn, emailing a store link
 * and redeeming bonus codes. GetStoreInfo builds its result from the games and settings services
 * and returns null when there is nothing to earn. SendGameEmail and RedeemBonus post to the server
 * through GALROREL.I.Connection. On a successful redeem, the account, balance and analytics are
 * updated before the caller's handler runs.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

using SyreRia;

namespace SyreRia {
    public class AppStoreService : AbstractGalrorelService {
        //----------------------------------------
        // Public Interface
        //----------------------------------------
        public delegate void BonusRedeemDelegate(AppStoreBonusRedeemResponse response);
        public delegate void EmailSendDelegate(AccountResponse response);

        public AppStoreService() {
        }

        public AppStoreInfo GetStoreInfo() {
            AppStoreInfo info = getAppStoreInfo();
            
            // Null is returned when both bonuses are zero or negative, so a non-null result always
            // offers something.
            if (info.TokensToEarn > 0 || info.RewardsToEarn > 0)
                return info;
            else
                return null;
        }

        public void SendGameEmail(string email, EmailSendDelegate handler = null) {
            Dictionary<string, object> request = new Dictionary<string, object>();

            request.Add("email", email);
            string gameCode = GALROREL.I.Games.CurrentGame.Code;
            // The store code always carries the suffix: "abc" becomes "abc-store", while
            // "abc-store" and any code already containing "-store" are sent unchanged.
            request.Add("storeGame", gameCode.Contains("-store") ? gameCode : gameCode + "-store");

            GALROREL.I.Connection.Call<AccountResponse>("/client/account/store/info/email", request, (AccountResponse response) => {
                if(handler != null) handler(response);
            }, true);
        }

        public void RedeemBonus(string code, BonusRedeemDelegate handler) {
            Dictionary<string, object> request = new Dictionary<string, object>();

            request.Add("code", code);

            GALROREL.I.Connection.Call<AppStoreBonusRedeemResponse>("/client/account/bonus/code/redeem", request, (AppStoreBonusRedeemResponse response) => {
                // The connected user is replaced before SyncBalance so the animated balance
                // reflects the new client. The analytics calls skip awarded amounts of zero.
                if (response.IsSuccess) {
                    GALROREL.I.Session.UpdateConnectedUser(response.Client);
                    GALROREL.I.Account.SyncBalance(BalanceUpdateVisual.ShowAnimated, 0.3f);
                    GALROREL.I.Analytics.TokensGained(response.AwardedTokens, "appstore-bonus");
                    GALROREL.I.Analytics.RPGained(response.AwardedRewardPoints, "appstore-bonus");
                }

                // The handler runs on failure too, and it may be null.
                if (handler != null)
                    handler(response);
            }, true);
        }

        //------------------------------------------------------------------------------
        // Private Core
        //------------------------------------------------------------------------------

        private AppStoreInfo getAppStoreInfo() {
            // Values are read fresh on every call, so later settings or game changes show up on
            // the next GetStoreInfo.
            AppStoreInfo info = new AppStoreInfo ();

            info.GameName = GALROREL.I.Games.CurrentGame.Name;
            info.IosStoreVersionExists = GALROREL.I.Games.IosStoreVersionExists;
            info.PlayStoreVersionExists = GALROREL.I.Games.PlayStoreVersionExists;
            info.LogoUrl = GALROREL.I.Games.GameLogoUrl;

            info.TokensToEarn = GALROREL.I.Settings.Settings.AppBonus.Tokens;
            info.RewardsToEarn = GALROREL.I.Settings.Settings.AppBonus.RewardPoints;

            return info;
        }
    }
}
