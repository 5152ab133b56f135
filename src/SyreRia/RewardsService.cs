/*
 * Server calls for the rewards catalogue: categories, reward lists, single rewards, claims,
 * orders, raffle entries, recent wins and failed skill questions. Most methods just forward the
 * response to an optional handler. Claiming and a failed skill question also refresh the connected
 * user and the account balance. A successful claim of an on-site prize then goes on to a redeem
 * through Flo, whose result is reported back to the server.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SyreRia
{
	public class RewardsService  : AbstractGalrorelService
	{
        public delegate void CategoriesLoadDelegate(RewardCategoriesResponse response);
        public delegate void RewardsLoadDelegate(RewardsResponse response);
        public delegate void RewardLoadDelegate(RewardResponse response);
        public delegate void RewardOrdersDelegate(RewardOrdersResponse response);
        public delegate void RewardClaimDelegate(RewardClaimResponse response);
        public delegate void EntriesLoadDelegate(RewardEntriesResponse response);
        public delegate void RecentWinsLoadDelegate(RecentWinsResponse response);
        public delegate void SkillQuestionFailDelegate(AccountResponse response);

        /// <summary>
        /// Raised only for successful category loads, before the per-call handler, which runs for
        /// every response.
        /// </summary>
        public CategoriesLoadDelegate OnCategoriesLoaded;

        public RewardsService()
        {

        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public void LoadCategories(CategoriesLoadDelegate handler = null)
        {
            GALROREL.I.Connection.Call<RewardCategoriesResponse>("/client/reward/categories", null, response =>
            {
                if (response.IsSuccess && OnCategoriesLoaded != null)
                {
                    OnCategoriesLoaded(response);
                }

                if (handler != null)
                {
                    handler(response);
                }
            }, true);
        }

        /// <summary>
        /// Featured rewards are the "FEATURED" category; the default count of 10000 asks for up to
        /// that many rewards in page 0.
        /// </summary>
        public void LoadFeaturedRewards(RewardsLoadDelegate handler = null, int page = 0, int count = 10000)
        {
            LoadRewards("FEATURED", handler, page, count);
        }

        public void LoadRewards(string category, RewardsLoadDelegate handler = null, int page = 0, int count = 10000)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("category", category);
            parameters.Add("page", page);
            parameters.Add("count", count);

            GALROREL.I.Connection.Call<RewardsResponse>("/client/rewards", parameters, response =>
            {
                if (handler != null)
                {
                    handler(response);
                }

            }, true);
        }

        public void LoadReward(int rewardId, RewardLoadDelegate handler = null)
        {
            // The reward id goes into the path, and no parameters are sent.
            GALROREL.I.Connection.Call<RewardResponse>("/client/rewards/" + rewardId.ToString(), null, response =>
            {
                if (handler != null)
                {
                    handler(response);
                }
            }, true);
        }

        public void ClaimReward(int rewardId, int entriesCount = 0, RewardMemberInfo memberInfo = null, RewardClaimDelegate handler = null)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("entries", entriesCount);

            // The member info is passed to the call alongside the entries parameter. On success
            // the claim bookkeeping runs before the handler sees the response.
            GALROREL.I.Connection.Call<RewardClaimResponse>("/client/rewards/" + rewardId + "/claim", memberInfo, parameters, (response) =>
            {
                if (response.IsSuccess)
                {
                    processClaimSuccess(response, entriesCount);
                }

                if (handler != null)
                {
                    handler(response);
                }
            }, true);
        }

        public void LoadOrders(RewardOrdersDelegate handler = null)
        {
            GALROREL.I.Connection.Call<RewardOrdersResponse>("/client/reward/orders", null, response =>
            {
                if (handler != null)
                {
                    handler(response);
                }

            }, true);
        }

        public void LoadEntries(EntriesLoadDelegate handler)
        {
            GALROREL.I.Connection.Call<RewardEntriesResponse>("/client/rewards/raffle/entries", null, response =>
            {
                if (handler != null)
                {
                    handler(response);
                }
            }, true);
        }

        public void LoadRecentWins(RecentWinsLoadDelegate handler)
        {
            GALROREL.I.Connection.Call<RecentWinsResponse>("/client/rewards/recent/wins", null, response =>
            {
                if (handler != null)
                {
                    handler(response);
                }

            }, true);
        }

        public void SkillQuestionFail(int rewardId, SkillQuestionFailDelegate handler = null)
        {
            GALROREL.I.Connection.Call<AccountResponse>("/client/rewards/" + rewardId + "/skill/question/fail", null, response =>
            {
                if (response.IsSuccess)
                {
                    // On success the returned client replaces the connected user and the balance
                    // is resynced, both before the handler runs.
                    GALROREL.I.Session.UpdateConnectedUser(response.Client);
                    GALROREL.I.Account.SyncBalance();
                }

                if (handler != null)
                {
                    handler(response);
                }
            }, true);
        }

        private void handleItemRedeem(FloRedeemInfo redeemInfo)
        {
            // Only a successful redeem is reported to the server, with its order, check and
            // check-number ids under the claim id. A failed redeem is only logged, and the empty
            // callback does nothing with the response.
            if (!redeemInfo.Error)
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["orderId"] = redeemInfo.OrderId;
                parameters["checkId"] = redeemInfo.CheckId;
                parameters["fpCheckNumber"] = redeemInfo.FpCheckNumber;

                GALROREL.I.Connection.Call<BooleanResultResponse>("/client/reward/orders/" + redeemInfo.ClaimId + "/redeem", parameters, response =>
                {
                }, true);
            }
            else
            {
                Debug.Log("Redeem Failed " + redeemInfo.ErrorMessage);
            }
        }

        protected void processClaimSuccess(RewardClaimResponse response, int entries)
        {
            Debug.Log(response.Client.Id + " : " + response.Client.RewardPoints);

            // The cost is one reward value when entries is 0, otherwise entries times the value.
            // For example, a value of 50 costs 150 with 3 entries and 50 with 0 entries.
            Reward reward = response.Reward;

            // Update the user's reward points balance.
            float rewardCost = entries == 0 ? reward.Value : entries * reward.Value;
            GALROREL.I.Session.UpdateConnectedUser(response.Client);
            // The connected user is replaced first and the cost is then subtracted from reward
            // points. Analytics gets the cost truncated to int, so 12.5 becomes 12.
            GALROREL.I.Account.SubtractRewardPoints(rewardCost);
            GALROREL.I.Analytics.RPSpent((int)rewardCost, "prize_claim");
            // Notify Flo
            if (reward.OnSitePrize)
            {
                // Only on-site prizes are redeemed, and the redeem result is passed on to
                // handleItemRedeem.
                GALROREL.I.Flo.Redeem(response.GalrorelItemId, response.Claim, redeemInfo =>
                {
                    handleItemRedeem(redeemInfo);
                });
            }


        }

	}
}
