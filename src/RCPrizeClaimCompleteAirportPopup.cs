/*
 * Shows the airport version of the claim-complete screen. Initialize first lets the base class
 * store the claim response, app store info and handler. It then writes the order id as the claim
 * code and sets the title and description from the reward category. If app store info is present,
 * it also builds a promo panel inside the container. Every button, including the promo panel's
 * button, ends in setResult with its own Result value. setResult notifies the handler and hides
 * the popup. The email-based texts read the connected account's email from GALROREL.I.Session.
 */
using UnityEngine;
using UnityEngine.UI;
using SyreRia;

public class RCPrizeClaimCompleteAirportPopup : RCPrizeClaimCompletePopup {
	private const string PrizeDrawingTextFormat = "You Have Submitted {0} Entry";

	[SerializeField] private Text title;
	[SerializeField] private Text description;
	[SerializeField] private Text claimCodeText;
	[SerializeField] private Button continueButton;
	[SerializeField] private Button cancelButton;
	[SerializeField] private Button closeButton;
	[SerializeField] private Button checkStatusButton;
	[SerializeField] private GameObject checkMessage;
	[SerializeField] private GameObject claim;
	[SerializeField] private Transform appStorePanelContainer;

	/// <summary>
	/// The base call must come first: createAppStorePanel reads the appStoreInfo field set there,
	/// not this method's parameter.
	/// </summary>
	public override void Initialize (AppStoreInfo appStoreInfo, RewardClaimResponse rewardClaimResponse, Handler handler = null) {
		base.Initialize (appStoreInfo, rewardClaimResponse, handler);
		claimCodeText.text = rewardClaimResponse.Order.Id.ToString ();
		setAirportCompleteText (rewardClaimResponse.Order.Reward);

		if (appStoreInfo != null) {
			createAppStorePanel ();
		}
	}

	private void createAppStorePanel () {
		// The container is only switched on when it is hidden, so the spawned panel is visible
		// either way.
		if (!appStorePanelContainer.gameObject.activeSelf) {
			appStorePanelContainer.gameObject.SetActive (true);
		}
		// The prefab is loaded from Resources on every call, and the copy is parented with
		// worldPositionStays false so it takes the container's local layout.
		AppStorePromoPanel resource = Resources.Load<AppStorePromoPanel> ("Prefabs/UI/AppStorePanel");
		AppStorePromoPanel panel = Instantiate (resource);
		panel.transform.SetParent (appStorePanelContainer, false);
		// The panel's button is routed to onAppStoreInfoButtonClicked, which reports
		// Result.AppStoreInfo.
		panel.Initialize (appStoreInfo, onAppStoreInfoButtonClicked);
	}

	private void setAirportCompleteText (Reward reward) {
		// Categories are matched by exact string, and an unmatched category leaves the texts as
		// the prefab had them. Food & Beverage hides the description and claim objects, and
		// Donations hides checkMessage and claim. The other cases insert the account email at {0}.
		switch (reward.Category) {
		case "Food & Beverage":
			title.color = Color.black;
			// The sentence is made bold first and then set to size 30 by the string extensions.
			string titleText = "Your prize will be delivered to your \n seat within 10 minutes.".TextWithBoldType ();
			title.text = titleText.TextWithFontSize (30);
			description.gameObject.SetActive (false);
			claim.SetActive (false);

			break;
		case "Gift Cards": 
			title.text = "Your inbox just got a little bit happier.";
			string giftCardsDescription = "Your prize will be delivered to you via email at {0}. If you do not see the email, please check your junk or spam folders.";
			description.text = string.Format (giftCardsDescription, GALROREL.I.Session.ConnectedAccount.Email);
			break;
		case "Donations": 
			title.text = "Thank you for your generous donation!";
			description.text = "You are making the world a better place while having fun at the same time by\n play" +
					"ing on the GameAir platform.";
			checkMessage.SetActive(false);
			claim.SetActive(false);

			break;
		case "Discounts": 
			title.text = "Your inbox just got a little bit happier.";
			string discountsDescription = "Your prize will be delivered to you via email at {0}. If you do not see the email, please check your junk or spam folders.";
			description.text = string.Format (discountsDescription, GALROREL.I.Session.ConnectedAccount.Email);
			break;
		case "Products": 
			title.text = "Your just got a box of awesome!";
			string productsDescription = "In order to complete your prize we must verify your age and residence. An email has been sent to {0} in with instructions on how to submit your ID for verification.";
			description.text = string.Format (productsDescription, GALROREL.I.Session.ConnectedAccount.Email);
			break;
		case "Prize Drawings": 
			title.text = "You will receive an email notification if you’re the lucky winner!";
			string prizeDrawingsDescription = "The email will be sent to {0}. If you do not see the email, please check your junk or spam folders.";
			description.text = string.Format (prizeDrawingsDescription, GALROREL.I.Session.ConnectedAccount.Email);

			break;
		}
	}

	/// <summary>
	/// A null or empty url is skipped. The callback checks this != null because a destroyed Unity
	/// object compares equal to null, so a popup closed before the sprite arrives is left alone, as
	/// is a null sprite.
	/// </summary>
	protected void loadImage (Image image, string url) {
		if (string.IsNullOrEmpty(url)) {
			return;
		}

		GALROREL.I.Assets.LoadSprite(url, delegate(Sprite sprite){
			if (this != null && sprite != null) {
				image.sprite = sprite;
			}
		}, false, false);
	}

	private void onCheckStatusButtonClicked () {
		setResult (Result.ClaimStatus);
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

	private void onAppStoreInfoButtonClicked () {
		setResult (Result.AppStoreInfo);
	}

	/// <summary>
	/// Listeners are attached in Start, so all four buttons must be assigned in the inspector.
	/// </summary>
	private void Start () {
		continueButton.onClick.AddListener (onContinueButtonClicked);
		cancelButton.onClick.AddListener (onCancelButtonClicked);
		closeButton.onClick.AddListener (onCloseButtonClicked);
		checkStatusButton.onClick.AddListener (onCheckStatusButtonClicked);
	}
}
