/*
 * Base class for the claim-complete popups. Initialize passes the order's reward to the detail
 * popup and keeps the app store info, the response and the handler for subclasses. Subclasses
 * report a button through setResult.
 */
using SyreRia;
using UnityEngine;

public class RCPrizeClaimCompletePopup : RCRewardDetailPopup {
	public enum Result {
		Close,
		Cancel,
		Continue,
		ClaimStatus,
		AppStoreInfo,
		ContactUs
	}
	public delegate void Handler (RCPrizeClaimCompletePopup popup, Result result);

	protected RewardClaimResponse rewardClaimResponse;
	protected AppStoreInfo appStoreInfo;

	private Handler handler;

	public virtual void Initialize (AppStoreInfo appStoreInfo, RewardClaimResponse rewardClaimResponse, Handler handler = null) {
		Initialize(rewardClaimResponse.Order.Reward, true);
		this.appStoreInfo = appStoreInfo;
		this.rewardClaimResponse = rewardClaimResponse;
		this.handler = handler;
	}

	/// <summary>
	/// The handler, if any, is invoked before Hide is called, so it receives the popup while it is
	/// still the current one.
	/// </summary>
	protected void setResult(Result result) {
		if (handler != null) {
			handler(this, result);
		}
		Hide();
	}
}
