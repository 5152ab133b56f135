/*
 * Shows the store version of the claim-complete screen. It writes the order id as the claim code,
 * then sets the title and description from the reward category. The email categories end with a
 * blue "Prize Claim Status" link text after the account email sentence. Donations and Products
 * turn off the check-status button. In Start, continue and close are required, while cancel and
 * check status are wired only when assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using SyreRia;

public class RCPrizeClaimCompleteStorePopup : RCPrizeClaimCompletePopup {
	private const string PRIZE_DRAWING_FORMAT = "You Have Submitted {0} Entry";

	[SerializeField] private Text title;
	[SerializeField] private Text description;
	[SerializeField] private Text claimCodeText;
	[SerializeField] private Button continueButton;
	[SerializeField] private Button cancelButton;
	[SerializeField] private Button closeButton;
	[SerializeField] private Button checkStatusButton;
	[SerializeField] private GameObject checkMessage;
	[SerializeField] private GameObject claim;

	public override void Initialize (AppStoreInfo appStoreInfo, RewardClaimResponse rewardClaimResponse, Handler handler = null) {
		base.Initialize (appStoreInfo, rewardClaimResponse, handler);
		claimCodeText.text = rewardClaimResponse.Order.Id.ToString ();
		// This runs after the base call, so the stored handler is in place before any button can
		// report.
		setStoreCompleteText (rewardClaimResponse.Order.Reward);
	}

	private void setStoreCompleteText (Reward reward) {
		// Categories are matched by exact string, and an unmatched one keeps the prefab's texts
		// and buttons.
		switch (reward.Category) {
		case "Gift Cards": 
			title.text = "Your inbox just got a little bit happier.";
			string giftCardsDescription = "Your prize will be delivered to you via email at {0}. If you do not see the email, please check your spam folder.You can check on the status of your prize claim or contact us at any time on the";
			// The parts join as the formatted sentence, a space, the colored "Prize Claim Status"
			// and " page.", so the text ends "...any time on the Prize Claim Status page."
			description.text = string.Format (giftCardsDescription, GALROREL.I.Session.ConnectedAccount.Email) + " " + "Prize Claim Status".TextWithColor (Color.blue) + " page.";
			break;
		case "Donations": 
			title.text = "Thank you for your generous donation!";
			description.text = "You are making the world a better place while having fun at the\n same time by playing on the GameAir platform.";
			// Disabling the Button component stops it reacting to clicks while its GameObject
			// stays active.
			checkStatusButton.enabled = false;
			break;
		case "Discounts": 
			title.text = "Your inbox just got a little bit happier.";
			string discountsDescription = "Your prize will be delivered to you via email at {0}. If you do not see the email, please check your spam folder.You can check on the status of your prize claim or contact us at any time on the";
			description.text = string.Format (discountsDescription, GALROREL.I.Session.ConnectedAccount.Email) + " " + "Prize Claim Status".TextWithColor (Color.blue) + " page.";
			break;
		case "Products": 
			title.text = "Your just got a box of awesome!";
			string productsDescription = "In order to complete your prize we must verify your age and residence. An email has been sent to {0} in with instructions on how to submit\n your ID for verification.";
			description.text = string.Format (productsDescription, GALROREL.I.Session.ConnectedAccount.Email);
			// As with Donations, the button stays visible but no longer reacts to clicks.
			checkStatusButton.enabled = false;
			break;
		case "Prize Drawings": 
			title.text = "You will receive an email notification if you’re the lucky winner!";
			string prizeDrawingsDescription = "Your prize will be delivered to you via email at {0}. If you do not see the email please check your spam folder.You can check on the status of your prize claim or contact us at any time on the";
			description.text = string.Format (prizeDrawingsDescription, GALROREL.I.Session.ConnectedAccount.Email) + " " + "Prize Claim Status".TextWithColor (Color.blue) + " page.";
			break;
		}
	}

	/// <summary>
	/// Each click handler maps to one Result and goes through setResult, which notifies the handler
	/// and then hides the popup.
	/// </summary>
	public void onCheckStatusButtonClicked () {
		setResult (Result.ClaimStatus);
	}

	public void onContactUsButtonClicked () {
		setResult (Result.ContactUs);
	}

	private void onContinueButtonClicked () {
		setResult (Result.Continue);
	}

	private void onCancelButtonClicked () {
		setResult (Result.Cancel);
	}

	private void onCloseButtonClicked () {
		setResult (Result.Close);
	}

	private void Start () {
		continueButton.onClick.AddListener (onContinueButtonClicked);
		closeButton.onClick.AddListener (onCloseButtonClicked);
		// Cancel and check status are null-checked, so a prefab may leave them unassigned.
		// Continue and close have no check and must be set.
		if (cancelButton != null) {
			cancelButton.onClick.AddListener (onCancelButtonClicked);
		}
		if (checkStatusButton != null) {
			checkStatusButton.onClick.AddListener (onCheckStatusButtonClicked);
		}
	}
}
