using System;
using System.Collections.Generic;
using UnityEngine;

namespace SyreRia
{
    /// <summary>
    /// The surveys that earn tokens and reward points: the TypeForm survey on offer, and the completion of a Survata,
    /// TypeForm or TapResearch survey, which the server rewards (on the premium pass in premium mode).
    /// </summary>
    public class SurveyService : AbstractGalrorelService
    {
        public delegate void TypeFormSurveysLoadDelegate(TypeFormSurveyResponse response);
        public delegate void SurvataSurveyCompleteDelegate(SurvataSurveyCompleteResponse response);
        public delegate void TypeFormSurveyCompleteDelegate(TypeFormSurveyCompleteResponse response);
        public delegate void TapResearchSurveyCompleteDelegate(TapResearchSurveyCompleteResponse response);
        public delegate void TapResearchSurveyDelegate(bool success, int tokens, int rewardPoints);

        private const string RewardSource = "survey";

        private const string TapResearchPlacement = "earn-tokens";

        private string postalCode;
        private TRPlacement tapResearchPlacement;

        /// <summary>
        /// The postal code the user gave for the Survata surveys, kept for the session.
        /// </summary>
        public string PostalCode
        {
            get { return postalCode; }
            set { postalCode = value; }
        }

        /// <summary>
        /// Whether the TapResearch SDK has a survey on offer for the session's user.
        /// </summary>
        public bool IsTapResearchAvailable
        {
            get { return tapResearchPlacement != null && tapResearchPlacement.IsSurveyWallAvailable; }
        }

        public override void Initialize()
        {
            GALROREL.I.Session.OnSessionStart += onSessionStarted;
            GALROREL.I.Session.OnSessionComplete += onSessionClosed;
        }

        public void GetTypeFormSurveys(TypeFormSurveysLoadDelegate handler)
        {
            Dictionary<string, object> request = new Dictionary<string, object>();
            request["game"] = GALROREL.I.Games.CurrentGame.Code;

            GALROREL.I.Connection.Call<TypeFormSurveyResponse>("/client/account/survey/typeform", request, (TypeFormSurveyResponse response) => {
                if (handler != null)
                {
                    handler(response);
                }
            }, true);
        }

        /// <summary>
        /// Shows the TapResearch survey wall; the handler hears whether a survey was finished, and its reward: the tokens
        /// it paid within the settings' maximum, and the same share of the maximum reward points.
        /// </summary>
        public void ShowTapResearchSurvey(TapResearchSurveyDelegate handler)
        {
            if (!IsTapResearchAvailable)
            {
                GALROREL.I.Popups.HideSpinnerPopup();
                if (handler != null)
                {
                    handler(false, 0, 0);
                }
                return;
            }

            AdSettings settings = GALROREL.I.Settings.Settings.Ads;
            int tokens = 0;
            int rewardPoints = 0;
            Action<TRReward> onReward = (TRReward reward) => {
                tokens = Mathf.Clamp(reward.RewardAmount, 0, settings.TapResearchMaxTokens);
                rewardPoints = settings.TapResearchMaxTokens > 0 ? settings.TapResearchMaxRewardPoints * tokens / settings.TapResearchMaxTokens : 0;
            };
            Action<TRPlacement> onDismissed = null;
            onDismissed = (TRPlacement placement) => {
                TapResearch.OnReceiveReward -= onReward;
                TapResearch.OnSurveyWallDismissed -= onDismissed;
                GALROREL.I.Popups.HideSpinnerPopup();
                if (handler != null)
                {
                    handler(tokens > 0, tokens, rewardPoints);
                }
            };
            TapResearch.OnReceiveReward += onReward;
            TapResearch.OnSurveyWallDismissed += onDismissed;
            tapResearchPlacement.ShowSurveyWall();
        }

        public void ProcessSurvataSurveyComplete(SurvataSurveyCompleteDelegate handler)
        {
            if (GALROREL.I.IsPremium)
            {
                GALROREL.I.Connection.Call<SurvataSurveyCompletePPResponse>("/client/games/premium/pass/survey/survata/complete", premiumRequest(), (SurvataSurveyCompletePPResponse response) => {
                    if (response.IsSuccess)
                    {
                        GALROREL.I.Games.UpdateUserPPGame(response.ClientPPGame);
                    }
                    survataSurveyCompleted(response, handler);
                }, true);
            }
            else
            {
                GALROREL.I.Connection.Call<SurvataSurveyCompleteResponse>("/client/account/survey/survata/complete", null, (SurvataSurveyCompleteResponse response) => {
                    survataSurveyCompleted(response, handler);
                }, true);
            }
        }

        public void ProcessTypeFormSurveyComplete(TypeFormSurvey survey, TypeFormSurveyCompleteDelegate handler)
        {
            if (GALROREL.I.IsPremium)
            {
                Dictionary<string, object> request = premiumRequest();
                request["id"] = survey.Id;
                request["hash"] = survey.Hash;

                GALROREL.I.Connection.Call<TypeFormSurveyCompletePPResponse>("/client/games/premium/pass/survey/typeform/complete", request, (TypeFormSurveyCompletePPResponse response) => {
                    if (response.IsSuccess)
                    {
                        GALROREL.I.Games.UpdateUserPPGame(response.ClientPPGame);
                    }
                    typeFormSurveyCompleted(survey, response, handler);
                }, true);
            }
            else
            {
                Dictionary<string, object> request = new Dictionary<string, object>();
                request["id"] = survey.Id;
                request["hash"] = survey.Hash;

                GALROREL.I.Connection.Call<TypeFormSurveyCompleteResponse>("/client/account/survey/typeform/complete", request, (TypeFormSurveyCompleteResponse response) => {
                    typeFormSurveyCompleted(survey, response, handler);
                }, true);
            }
        }

        public void ProcessTapResearchSurveyComplete(int tokens, int rewardPoints, TapResearchSurveyCompleteDelegate handler)
        {
            Dictionary<string, object> request = new Dictionary<string, object>();
            request["tokens"] = tokens;
            request["rewardPoints"] = rewardPoints;

            GALROREL.I.Connection.Call<TapResearchSurveyCompleteResponse>("/client/account/survey/tapresearch/complete", request, (TapResearchSurveyCompleteResponse response) => {
                if (response.IsSuccess)
                {
                    rewarded(response.Client, response.AwardedTokens, response.AwardedRewardPoints);
                }
                if (handler != null)
                {
                    handler(response);
                }
            }, true);
        }

        private Dictionary<string, object> premiumRequest()
        {
            Dictionary<string, object> request = new Dictionary<string, object>();
            request["game"] = GALROREL.I.Games.CurrentGame.Code;
            return request;
        }

        private void survataSurveyCompleted(SurvataSurveyCompleteResponse response, SurvataSurveyCompleteDelegate handler)
        {
            if (response.IsSuccess)
            {
                rewarded(response.Client, response.AwardedTokens, response.AwardedRewardPoints);
            }
            if (handler != null)
            {
                handler(response);
            }
        }

        private void typeFormSurveyCompleted(TypeFormSurvey survey, TypeFormSurveyCompleteResponse response, TypeFormSurveyCompleteDelegate handler)
        {
            if (response.IsSuccess)
            {
                rewarded(response.Client, survey.CompleteTokens, survey.CompleteRewardPoints);
            }
            if (handler != null)
            {
                handler(response);
            }
        }

        private void rewarded(User client, int tokens, int rewardPoints)
        {
            GALROREL.I.Session.UpdateConnectedUser(client);
            GALROREL.I.Account.SyncBalance(BalanceUpdateVisual.ShowAnimated, 0.3f);
            GALROREL.I.Analytics.TokensGained(tokens, RewardSource);
            GALROREL.I.Analytics.RPGained(rewardPoints, RewardSource);
        }

        private void onSessionStarted(AuthResponse response)
        {
            TapResearch.SetUniqueUserIdentifier(GALROREL.I.Session.ConnectedAccount.Id.ToString());
            TapResearch.InitPlacement(TapResearchPlacement, (TRPlacement placement) => {
                tapResearchPlacement = placement;
            });
        }

        private void onSessionClosed()
        {
            postalCode = null;
            tapResearchPlacement = null;
        }
    }
}
