/*
 * Lists the user's prize claims. Initialize keeps the handler and starts loading the orders, with
 * a spinner that Update rotates while it is active. When the response arrives, up to 20 status
 * items are created under contentRoot. An empty result shows the empty message, and a failure logs
 * the error and shows an apology text. Awake loads the item prefab from Resources when none is
 * assigned, and each button reports Close or ContactUs.
 */
using System.Collections.Generic;
using SyreRia;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia {
	public class RCPrizeClaimStatusPopup : RCAbstractPopup {
		public enum Result {
			Close,
			ContactUs
		}
		public delegate void Handler (RCPrizeClaimStatusPopup popup, Result result);

		[SerializeField] private Transform contentRoot;
		[SerializeField] private Button closeButton;
		[SerializeField] private Button contactUsButton;
		[SerializeField] private Button claimSomePrizesButton;
		[SerializeField] private Image loaderImage;
		[SerializeField] private GameObject emptyClaimsMessage;
		[SerializeField] private RCRewardStatusItem rewardItemPrefab;

		[SerializeField]
		private Text error;

		private Handler handler;

		public void Initialize (Handler handler = null) {
			this.handler = handler;

			loadRewards ();
		}

		private void loadRewards () {
			showSpinner ();
			GALROREL.I.Rewards.LoadOrders (delegate(RewardOrdersResponse response){
				// The callback does nothing if the popup was destroyed before the response
				// arrived.
				if (this != null) {
					hideSpinner ();
					if (response.IsSuccess) {
						if (response.Orders.Length > 0) {
							showItems (response.Orders, 20);
						} else {
							showEmptyClaimsMessage ();
						}
					} else {
						Debug.LogError (response.Error.Message);
						// The error text is optional; without it, the failure is only logged.
						if (error != null) {
							error.gameObject.SetActive (true);
							error.text = "We apologize for this inconvenience but we're unable to load\nyour prize claims at this time. Please try again later.";
						}
					}
				}
			});
		}

		private void showItems (RewardOrder[] orders, int limit) {
			List <RewardOrder> claims = new List<RewardOrder>(orders);
			// For example, 35 orders give RemoveRange(20, 15), which keeps the first 20 in
			// response order.
			if (claims.Count > limit) {
				claims.RemoveRange(limit, claims.Count-limit);
			}
			foreach (RewardOrder order in claims) {
				createRewardItem (order);
			}
		}

		private void showEmptyClaimsMessage () {
			emptyClaimsMessage.SetActive(true);
		}

		private void showSpinner () {
			loaderImage.gameObject.SetActive(true);
		}

		private void hideSpinner () {
			loaderImage.gameObject.SetActive(false);
		}

		private void createRewardItem (RewardOrder order) {
			RCRewardStatusItem rewardItem = Instantiate<RCRewardStatusItem> (rewardItemPrefab);
			rewardItem.transform.SetParent (contentRoot, false);
			rewardItem.Initialize (order);
		}

		private void initializePrefabs() {
			if (rewardItemPrefab == null) {
				rewardItemPrefab = Resources.Load<RCRewardStatusItem> ("Prefabs/RewardCenter/RCRewardStatusItem");
			}
		}

		private void OnContactUsButtonClicked () {
			setResult (Result.ContactUs);
		}

		private void OnClaimSomePrizesButtonClicked () {
			// Claim Some Prizes reports Close, the same as the close button.
			setResult (Result.Close);
		}

		private void OnCloseButtonClicked () {
			setResult (Result.Close);
		}

		private void setResult(Result result) {
			if (handler != null) {
				handler(this, result);
			}
			Hide ();
		}

		/// <summary>
		/// Awake runs before Start, so the prefab fallback is resolved before the buttons are
		/// wired.
		/// </summary>
		private void Awake () {
			initializePrefabs ();
		}

		private void Start () {
			contactUsButton.onClick.AddListener (OnContactUsButtonClicked);
			claimSomePrizesButton.onClick.AddListener (OnClaimSomePrizesButtonClicked);
			closeButton.onClick.AddListener (OnCloseButtonClicked);
		}

		private void Update () {
			if (loaderImage.IsActive ()) {
				// The angle comes from the total Time.time rather than being added to each frame,
				// and turns 400 degrees per second about the z axis.
				loaderImage.transform.eulerAngles = Vector3.forward*Time.time*400;
			}
		}
	}
}
