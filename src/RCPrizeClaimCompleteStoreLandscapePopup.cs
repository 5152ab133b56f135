/*
 * Shows the landscape store version of the claim-complete screen. After base Initialize, the
 * reward category decides which description view is shown. That view gets a title, the order id as
 * claim code, the account email, and callbacks that report ClaimStatus or ContactUs. Continue and
 * close are wired in Start, and every click ends in setResult, which notifies the handler and
 * hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using SyreRia;

public class RCPrizeClaimCompleteStoreLandscapePopup : RCPrizeClaimCompletePopup {
	[SerializeField] private Button continueButton;
	[SerializeField] private Button closeButton;
	[SerializeField] private Transform infoContentRoot;
	[SerializeField] private RCRewardInfoView prizeDrawingInfoView;
	[SerializeField] private GameObject prizeDrawingDateText;
	[SerializeField] private RCPrizeClaimCompleteDescriptionView descriptionObject;
	[SerializeField] private RCPrizeClaimCompleteDescriptionView shipToHomeDescriptionObject;

	public override void Initialize (AppStoreInfo appStoreInfo, RewardClaimResponse rewardClaimResponse, Handler handler = null) {
		base.Initialize (appStoreInfo, rewardClaimResponse, handler);
		// This must follow the base call, because the text setup reads the rewardClaimResponse
		// field that the base stores.
		setStoreLandscapeCompleteText (rewardClaimResponse.Order.Reward);
	}

	private void onContinueButtonClicked () {
		setResult (Result.Continue);
	}

	private void onCloseButtonClicked () {
		setResult (Result.Close);
	}

	/// <summary>
	/// Public so it can be passed as an Action to the description views.
	/// </summary>
	public void onCheckStatusButtonClicked () {
		setResult (Result.ClaimStatus);
	}

	public void onContactUsButtonClicked () {
		setResult (Result.ContactUs);
	}

	private void setStoreLandscapeCompleteText (Reward reward) {
		// Discounts and Gift Cards share the email view, and Products uses the ship-to-home view.
		// Prize Drawings also shows the info view and date text. An unmatched category leaves
		// every view as the prefab had it.
		switch (reward.Category) {
		case "Discounts":
		case "Gift Cards":
			descriptionObject.gameObject.SetActive (true);
			descriptionObject.SetView ("Your inbox just got a little bit happier ^_^", rewardClaimResponse.Order.Id.ToString (),
				GALROREL.I.Session.ConnectedAccount.Email, onCheckStatusButtonClicked, onContactUsButtonClicked);
			shipToHomeDescriptionObject.gameObject.SetActive (false);
			break;
		case "Products": 
			descriptionObject.gameObject.SetActive (false);
			shipToHomeDescriptionObject.gameObject.SetActive (true);
			shipToHomeDescriptionObject.SetView ("A box of AWESOME is being prepared to ship to you!", rewardClaimResponse.Order.Id.ToString (),
				GALROREL.I.Session.ConnectedAccount.Email, onCheckStatusButtonClicked, onContactUsButtonClicked);
			break;
		case "Prize Drawings": 
			prizeDrawingInfoView.gameObject.SetActive (true);
			prizeDrawingInfoView.Initialize (reward, true);
			prizeDrawingDateText.SetActive (true);
			// This hides the second child of infoContentRoot, so that root needs at least two
			// children.
			infoContentRoot.GetChild (1).gameObject.SetActive (false);
			descriptionObject.gameObject.SetActive (true);
			descriptionObject.SetView ("You will receive an email notification if you’re the lucky winner!", rewardClaimResponse.Order.Id.ToString (),
				GALROREL.I.Session.ConnectedAccount.Email, onCheckStatusButtonClicked, onContactUsButtonClicked);
			shipToHomeDescriptionObject.gameObject.SetActive (false);
			break;
		}
	}

	/// <summary>
	/// Continue and close must be assigned; the other two results come only through the description
	/// views.
	/// </summary>
	private void Start () {
		continueButton.onClick.AddListener (onContinueButtonClicked);
		closeButton.onClick.AddListener (onCloseButtonClicked);
	}
}
