/*
 * Adapts the reward center popup to a landscape layout. It uses its own main page and sorry-popup
 * prefabs, shows the reward point balance in a text field, and adds a bottom menu panel with
 * prize-claim and contact-us buttons. Start wires the buttons and fills the balance,
 * onBalanceChanged keeps the balance current, and Update closes the panel when a press lands
 * outside its two action buttons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
	public class RewardCenterLandscapePopup : RewardCenterPopup
	{
		// Prefabs.
		[SerializeField] private RCMainPageLandscape mainPageLandscapePrefab;
		[SerializeField] private RCAlertPopup sorryPopupPrefab;

		// Properties.
		[SerializeField] private Text currentRp;

		[Header("Bottom Menu")]
		[SerializeField] private Button openMenuButton;
		[SerializeField] private Button closeMenuButton;
		[SerializeField] private Button prizeClaimsButton;
		[SerializeField] private Button contactUsButton;
		/// <summary>
		/// Panel that the open button shows; the close button, either menu action and Update hide
		/// it.
		/// </summary>
		[SerializeField] private GameObject menuOpened;

		/// <summary>
		/// Looked up on first use by getCamera and kept afterwards.
		/// </summary>
		private Canvas canvas;

		public RewardCenterLandscapePopup()
		{
		}

		public void Start()
		{
			base.Start();

			// Set balance.
			currentRp.text = string.Format("{0:n0}", (int)GALROREL.I.Account.CurrentRewardPoints);

			openMenuButton.onClick.AddListener(onOpenMenuButtonClicked);
			closeMenuButton.onClick.AddListener(onCloseMenuButtonClicked);
			prizeClaimsButton.onClick.AddListener(onPrizeClaimsButtonClicked);
			contactUsButton.onClick.AddListener(onContactUsButtonClicked);
		}

		public override void ShowMainPage()
		{
			RCMainPageLandscape page = Object.Instantiate(mainPageLandscapePrefab);
			page.SetRC(this);
			// The callback starts the terms flow and returns false for Terms, and returns true for
			// every other result.
			page.Initialize(GALROREL.I.Application.IsIos, delegate(RCMainPageLandscape.Result result)
			{
				switch (result)
				{
				case RCMainPageLandscape.Result.Terms:
					GALROREL.I.Flow.StartTermsAndConditionsFlow();
					return false;
				}

				return true;
			});

			showPage(page);
		}

		public override void ShowSorryPopup(string message, RCAlertPopup.Handler handler = null, string okMessage = "OK")
		{
			RCAlertPopup popup = Object.Instantiate(sorryPopupPrefab);
			popup.SetRC(this);

			// Uses an empty title, unlike the titled ShowAlertPopup default.
			popup.Initialize(message, handler, string.Empty, okMessage);
			showPopup(popup);
		}

		protected override void onBalanceChanged(Currency currency, float amount)
		{
			base.onBalanceChanged(currency, amount);

			// Set balance.
			currentRp.text = string.Format("{0:n0}", (int)GALROREL.I.Account.CurrentRewardPoints);
		}

		protected override void initializePrefabs(string path)
		{
			// The base loads its prefabs first; the landscape page and sorry popup then load only
			// if not yet assigned.
			base.initializePrefabs(path);

			if (mainPageLandscapePrefab == null)
			{
				mainPageLandscapePrefab = Resources.Load<RCMainPageLandscape>(path + "RCMainPageLandscape");
			}

			if (sorryPopupPrefab == null)
			{
				sorryPopupPrefab = Resources.Load<RCAlertPopup>(path + "RCSorryPopup");
			}
		}

		private void onOpenMenuButtonClicked()
		{
			menuOpened.SetActive(true);
		}

		private void onCloseMenuButtonClicked()
		{
			menuOpened.SetActive(false);
		}

		private void onPrizeClaimsButtonClicked()
		{
			menuOpened.SetActive(false);
			StartPrizeClaimStatusFlow();
		}

		private void onContactUsButtonClicked()
		{
			menuOpened.SetActive(false);
			StartContactUsFlow();
		}

		private Camera getCamera()
		{
			if (canvas == null)
			{
				canvas = GetComponentInParent<Canvas>();
			}

			// RectTransformUtility needs a null camera for overlay canvases; other render modes
			// use the main camera.
			if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
			{
				return null;
			}

			return Camera.main;
		}

		private void Update()
		{
			if (Input.GetMouseButton(0) && menuOpened != null && menuOpened.activeSelf)
			{
				// A press on either action button keeps the panel open so that button's click can
				// still run; a press anywhere else closes it.
				if (!RectTransformUtility.RectangleContainsScreenPoint(contactUsButton.GetComponent<RectTransform>(), Input.mousePosition, getCamera()) &&
					!RectTransformUtility.RectangleContainsScreenPoint(prizeClaimsButton.GetComponent<RectTransform>(), Input.mousePosition, getCamera()))
				{
					menuOpened.SetActive(false);
				}
			}
		}
	}
}
