/*
 * Drives one reward claim from the first popup through the server request to the result popup.
 * Start opens a popup chosen by drawing type, store and orientation. Each popup or sub-flow that
 * satisfies a requirement sets a flag or value and calls claim again, which re-runs checkClaim
 * from the top in the order funds, account, member info, skill question. The flags, memberInfo and
 * entries persist across these re-entries, so steps already satisfied are skipped. Some exits
 * report Success or Cancel to the handler, while others leave it uncalled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace SyreRia
{
	
	public class RCRewardClaimFlow : RCAbstractFlow
	{
		/// <summary>
		/// These are the outcomes of checkClaim, and claim maps each one to the popup or flow that
		/// can satisfy it.
		/// </summary>
		public enum CheckClaimResult
		{
			Success,
			NoFunds,
			NonAuthorized,
			RequireMemberFullInfo,
			RequireMemberNameInfo,
			SkillQuestion
		}
		
		public delegate void Handler(Result result);
		
		public enum Result {
			Success,
			Cancel
		}
		
		private RewardCenterPopup rewardCenter;
		private Reward reward;
		private bool memberInfoFilled;
		private bool skillQuestionsCompleted;
		private RewardMemberInfo memberInfo;
		/// <summary>
		/// Holds the number of drawing entries chosen in the prize drawing popup; it stays 0 for
		/// ordinary rewards, which are priced as a single claim at reward.Value.
		/// </summary>
		private int entries;
		private Handler handler;
		
		public RCRewardClaimFlow(RewardCenterPopup rewardCenter, Reward reward, Handler handler = null)
		{
			this.rewardCenter = rewardCenter;
			this.reward = reward;
			this.handler = handler;
			memberInfo = new RewardMemberInfo();
		}
		
		public override void Start()
		{
			showRewardPopup();
		}
		
		private void showRewardPopup()
		{
			
			// This is also where Back and Cancel from later popups return, so it can be shown
			// several times in one flow.
			if (reward.PrizeDrawing) {
				// RP CENTER 5.0 - PRIZE DRAWING POPUP
				showPerEntryRewardPopup();
			} else if (GALROREL.I.IsStore && GALROREL.I.Screens.CurrentOrientation == ScreenService.Orientation.Landscape) {
				// RP CENTER 5.0 - POP UP TWO
				showLandscapeRewardPopup();
			} else {
				// RP CENTER 5.0 - POP UP THREE
				showSimpleRewardPopup();
			}
		}
		
		private void showPerEntryRewardPopup()
		{
			rewardCenter.ShowPrizeDrawingRewardClaimPopup(reward, delegate(RCPrizeDrawingRewardClaimPopup popup, RCPrizeDrawingRewardClaimPopup.Result result) {
			    switch (result) {
					case RCPrizeDrawingRewardClaimPopup.Result.Enter:
						// Entries must be stored before claim runs, because checkClaim and the
						// claim request both use it to price the attempt.
						entries = popup.Entries;
						claim();
						break;
					case RCPrizeDrawingRewardClaimPopup.Result.Close:
						setResult(Result.Cancel);
						break;
					case RCPrizeDrawingRewardClaimPopup.Result.Terms:
						// The flow reports Cancel before the terms open; the terms flow's callback
						// reopens the rewards center on this reward instead of resuming this flow.
						setResult(Result.Cancel);
						showTermsPopup();
						break;
				} 
			});
		}
		
		private void showSimpleRewardPopup()
		{
			rewardCenter.ShowRewardClaimPopup(reward, delegate(RCRewardClaimPopup popup, RCRewardClaimPopup.Result result) {
				switch (result) {
					case RCRewardClaimPopup.Result.Claim:
						claim();
						break;
					case RCRewardClaimPopup.Result.Close:
						setResult(Result.Cancel);
						break;
				} 
			});
		}
		
		private void showLandscapeRewardPopup()
		{
			// When the reward needs a full name but no address, the name popup serves as the claim
			// popup, for example with the fields full_name and email. If an address is listed, the
			// simple popup is used and claim brings up the full form later.
			List<string> fields = new List<string>(reward.OfferFulfillment.MemberFormFields);
			bool fullNameField = fields.Contains("full_name");
			bool addressField = fields.Contains("address");
			bool phoneField = fields.Contains("phone");
			
			if (!addressField && fullNameField) {
				// Only show name popup if the reward only requires full name.
				rewardCenter.ShowMemberNameInfoPopup(reward, delegate(RCMemberNameInfoPopup popup, RCMemberNameInfoPopup.Result result, string name) {
					switch (result) {
						case RCMemberNameInfoPopup.Result.Claim:
							memberInfo.name = name;
							memberInfoFilled = true;
							claim();
							break;
						case RCMemberNameInfoPopup.Result.Close:
							setResult(Result.Cancel);
							break;
					}
				});
			} else {
				showSimpleRewardPopup();
			}
		}
		
		private void showMemberInfoPopup(bool requireFullName, bool requireAddress, bool requirePhone, RewardMemberInfo info)
		{
			rewardCenter.ShowMemberInfoPopup(reward, requireFullName, requireAddress, requirePhone, info, GALROREL.I.Session.ConnectedAccount, delegate(RCMemberInfoPopup popup, RCMemberInfoPopup.Result result, RewardMemberInfo memberInfo) {
				switch (result) {
					case RCMemberInfoPopup.Result.Claim:
						// Replaces the flow's memberInfo with the object the popup returned, and
						// claim then sends it with the request.
						this.memberInfo = memberInfo;
						memberInfoFilled = true;
						claim();
						break;
					case RCMemberInfoPopup.Result.Back:
						showRewardPopup();
						break;
					case RCMemberInfoPopup.Result.Close:
						setResult(Result.Cancel);
						break;
				}
			});
		}
		
		private void showMemberNameInfoPopup()
		{
			rewardCenter.ShowMemberNameInfoPopup(reward, delegate(RCMemberNameInfoPopup popup, RCMemberNameInfoPopup.Result result, string name) {
				switch (result) {
					case RCMemberNameInfoPopup.Result.Claim:
						memberInfo.name = name;
						memberInfoFilled = true;
						claim();
						break;
					case RCMemberNameInfoPopup.Result.Close:
						setResult(Result.Cancel);
						break;
				}
			});
		}
		
		private void showClaimCompletePopup(RewardClaimResponse response)
		{
			AppStoreInfo info = null;
			// Store info is fetched only when a store version exists and the account can redeem a
			// bonus code; otherwise the popup receives null.
			if (GALROREL.I.Games.StoreVersionExists && GALROREL.I.Session.ConnectedAccount.CanRedeemBonusCode) {
				info = GALROREL.I.AppStore.GetStoreInfo();
			}
			
			rewardCenter.ShowClaimCompletePopup(info, response, delegate(RCPrizeClaimCompletePopup popup, RCPrizeClaimCompletePopup.Result result) {
				// Continue and Close both count as Success and only Cancel reports Cancel; the
				// remaining results leave the flow's handler uncalled.
				switch (result) {
					case RCPrizeClaimCompletePopup.Result.Continue:
						setResult(Result.Success);
						break;
					case RCPrizeClaimCompletePopup.Result.Cancel:
						setResult(Result.Cancel);
						break;
					case RCPrizeClaimCompletePopup.Result.Close:
						setResult(Result.Success);
						break;
					case RCPrizeClaimCompletePopup.Result.ClaimStatus:
						showClaimStatusPopup();
						break;
					case RCPrizeClaimCompletePopup.Result.ContactUs:
						rewardCenter.StartContactUsFlow(null);
						break;
					case RCPrizeClaimCompletePopup.Result.AppStoreInfo:
						GALROREL.I.Flow.StartAppStoreFlow(null);
						break;
				}
			});
		}
		
		private void showClaimStatusPopup()
		{
			rewardCenter.ShowPrizeClaimStatusPopup(delegate(RCPrizeClaimStatusPopup popup, RCPrizeClaimStatusPopup.Result result) {
				switch (result) {
					case RCPrizeClaimStatusPopup.Result.Close:
						break;
					case RCPrizeClaimStatusPopup.Result.ContactUs:
						rewardCenter.StartContactUsFlow(null);
						break;
				}
			});
		}
		
		private void showNeedMoreTokensPopup(float tokens)
		{
			rewardCenter.ShowNeedMoreTokensPopup(tokens, delegate(RCNeedTokensPopup popup, RCNeedTokensPopup.Result result) {
				switch (result) {
					case RCNeedTokensPopup.Result.Close:
					// Both return to the reward popup so the player can try again or change the
					// entry count.
					case RCNeedTokensPopup.Result.Cancel:
						showRewardPopup();
						break;
					case RCNeedTokensPopup.Result.OpenFoods:
						GALROREL.I.Analytics.TrackEvent("Order Food Clicked",
						                           new object[] { "source", "not_enough_rp" });
						// start Foods only if Rewards Center was being open
						if (GALROREL.I.Popups.IsRewardsCenterShown){
							GALROREL.I.Popups.Hide(true);
						}
						
						if (GALROREL.I.Foods.IsServiceAvailable) {
							GALROREL.I.Foods.ShowFoods();
						}
						break;
				}
			});
		}
		
		private void showAuthorizationPopup()
		{ 
			rewardCenter.StartCreateAccountFlow(reward, delegate(RCAuthFlow.Result result) {
				switch (result) {
					// After sign-in, claim re-runs every check, starting again with funds.
					case RCAuthFlow.Result.Success:
						claim();
						break;
					case RCAuthFlow.Result.Cancel:
						showRewardPopup();
						break;
				}
			});
		}
		
		private void showSkillQuestionPopup()
		{
			rewardCenter.StartSkillQuestionFlow(reward, delegate(RCSkillQuestionFlow.Result result) {
				switch (result) {
					case RCSkillQuestionFlow.Result.Success:
						skillQuestionsCompleted = true;
						claim();
						break;
					case RCSkillQuestionFlow.Result.Cancel:
						showRewardPopup();
						break;
				}
			});
		}
		
		private void showTermsPopup()
		{ 
			// start Terms and Conditions popup flow
			GALROREL.I.Flow.StartTermsAndConditionsFlow(delegate() {
				// reset popup
				GALROREL.I.Popups.ShowRewardsCenterPopup(reward.Id, false, null);
			});
		}
		
		private void showErrorPopup(string message, RCAlertPopup.Handler handler)
		{
			rewardCenter.ShowSorryPopup(message, handler, "Got It!");
		}
		
		private CheckClaimResult checkClaim()
		{
			// A drawing costs entries times the per-entry value, so 3 entries at 500 need 1500; 0
			// entries means one claim at reward.Value.
			float reqRewardPoints = entries == 0 ? reward.Value : entries * reward.Value; // RP CENTER 5.0 - REQUIRED POINTS
			
			if (!hasFunds(reqRewardPoints)) {
				return CheckClaimResult.NoFunds;
			}
			
			if (!isAuthorized()) {	
				return CheckClaimResult.NonAuthorized;
			}
			
			List<string> fields = new List<string>(reward.OfferFulfillment.MemberFormFields);
			bool addressField = fields.Contains("address");
			// Member info is requested only while memberInfoFilled is false, and a failed claim
			// clears it. A form that lists an address gets the full form, and any other
			// requirement goes the name route.
			if (!memberInfoFilled && isRequireUserInfo()) {
				if (addressField) {
					return CheckClaimResult.RequireMemberFullInfo;
				} else {
					if (GALROREL.I.Screens.CurrentOrientation == ScreenService.Orientation.Landscape) {
						return CheckClaimResult.RequireMemberNameInfo;
					} else {
						return CheckClaimResult.RequireMemberNameInfo;
					}
				}
			}
			
			// The skill question is checked last, so it comes up only after funds, account and
			// member info are settled.
			if (!skillQuestionsCompleted && GALROREL.I.Settings.Settings.CanadianLawApplicable) {
				return CheckClaimResult.SkillQuestion;
			}
			
			return CheckClaimResult.Success;
		}
		
		private void claim()
		{
			switch (checkClaim()) {
				case CheckClaimResult.Success:
					rewardCenter.ShowSpinnerPopup("Loading...");
					
					// The spinner shown above is hidden when the server answers. On failure,
					// memberInfoFilled is reset so the next attempt asks for member info again.
					var callback = new RewardsService.RewardClaimDelegate(delegate(RewardClaimResponse response) {
						rewardCenter.HideSpinnerPopup();
						
						if (response.IsSuccess) {
							showClaimCompletePopup(response);
							trackClaimEvent(true);
						} else {
							trackClaimEvent(false);
							string displayMessage = "We apologize for any inconvenience" + Environment.NewLine
								+ "but there is a problem with this reward." + Environment.NewLine
									+ Environment.NewLine + "A message has automatically been sent" + Environment.NewLine
									+ "to our customer service";
							
							showErrorPopup(displayMessage, delegate() {
								showRewardPopup();
							});
							memberInfoFilled = false;
						}

					});
					
					// On-site prizes are checked for availability first; the claim is sent only
					// when that check succeeds, and otherwise an alert is shown.
					if (reward.OnSitePrize) {
						GALROREL.I.Flo.CheckOnSitePrizeAvailable(reward.Id, delegate(bool success) {
							if (!success) {
								GALROREL.I.Popups.ShowAlertPopup("We are sorry but the item " +
								                            "you have chosen is not available right now. Please try " +
								                            "claiming another item or ask your server if you continue " +
								                            "to experience any problems.",
								                            null, "OK");
							} else {
								rewardCenter.Claim(reward, entries, memberInfo, callback);
							}
						});
					} else {
						rewardCenter.Claim(reward, entries, memberInfo, callback);
					}
					break;
				case CheckClaimResult.NoFunds:
					float reqRewardPoints = entries == 0 ? reward.Value : entries * reward.Value;
					// Passes the shortfall, so 1500 required with 1200 points gives 300.
					showNeedMoreTokensPopup(reqRewardPoints - GALROREL.I.Session.ConnectedAccount.RewardPoints);
					trackClaimEvent(false);
					break;
				case CheckClaimResult.NonAuthorized:
					showAuthorizationPopup();
					break;
				case CheckClaimResult.RequireMemberFullInfo:
					List<string> fullInfoFields = new List<string>(reward.OfferFulfillment.MemberFormFields);
					bool fullNameField = fullInfoFields.Contains("full_name");
					bool addressField = fullInfoFields.Contains("address");
					bool phoneField = fullInfoFields.Contains("phone");
					showMemberInfoPopup(fullNameField, addressField, phoneField, memberInfo);
					break;
				case CheckClaimResult.RequireMemberNameInfo:
					List<string> nameInfoFields = new List<string>(reward.OfferFulfillment.MemberFormFields);
					bool requireFullName = nameInfoFields.Contains("full_name");
					bool requireAddress = nameInfoFields.Contains("address");
					bool requirePhone = nameInfoFields.Contains("phone");
					// In landscape only the name is collected; in portrait the full form opens
					// with the required-field flags.
					if (GALROREL.I.Screens.CurrentOrientation == ScreenService.Orientation.Landscape) {
						showMemberNameInfoPopup();
					} else {
						showMemberInfoPopup(requireFullName, requireAddress, requirePhone, memberInfo);
					}
					break;
				case CheckClaimResult.SkillQuestion:
					showSkillQuestionPopup();
					break;
			}
		}
		
		private void cancelClaim()
		{
			rewardCenter.CancelClaim(reward);
		}
		
		private bool hasFunds(float value)
		{
			return GALROREL.I.Account.CurrentRewardPoints >= value;
		}
		
		private bool isAuthorized()
		{
			return GALROREL.I.Session.HasSession && !GALROREL.I.Session.ConnectedAccount.IsGuest;
		}
		
		private void trackClaimEvent(bool success)
		{ 
			GALROREL.I.Analytics.TrackEvent("Reward Claim Attempt", new object[] {
			                           "reward_id", reward.Id,
			                           "reward_name", reward.Name,
			                           "reward_category", reward.Category,
			                           "amount", (entries == 0 ? reward.Value : entries * reward.Value),
			                           "success", success });
		}
		
		/// <summary>
		/// Returns true when any field other than id and email is listed: id and email alone give
		/// false, email and phone give true, and an empty list gives false.
		/// </summary>
		private bool isRequireUserInfo()
		{
			string[] fields = reward.OfferFulfillment.MemberFormFields;
			foreach (string field in fields) {
				if (field != "id" && field != "email") {
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// With a null handler, every result goes unreported.
		/// </summary>
		private void setResult(Result result)
		{
			if (handler != null) {
				handler(result);
			}
		}
	}
	
}
