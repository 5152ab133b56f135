/*
 * Hosts the reward center as a stack of pages under pagesRoot, with only the top page visible, and
 * a list of popups layered under popupsRoot. Each Show method instantiates a prefab, gives it this
 * popup through SetRC, initializes it with its own callback, and then passes it to showPage or
 * showPopup. The Start*Flow methods give this object to flow objects, which drive these Show and
 * Hide methods. Awake resolves the prefabs, and Initialize must run before any Show call because
 * it creates both lists. Closing runs the caller's handler once and then hides the popup, and
 * balance changes refresh every page while the popup is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
	public class RewardCenterPopup : AbstractPopup
	{
		// Root objects.
		[SerializeField] private Transform pagesRoot;
		/// <summary>
		/// Parent of all open popups; it is active only while at least one popup is open.
		/// </summary>
		[SerializeField] private Transform popupsRoot;

		// Controls.
		[SerializeField] private Button closeButton;
		/// <summary>
		/// Shown only while a category page is open; HidePage hides it again.
		/// </summary>
		[SerializeField] private Button backButton;
		[SerializeField] private Button claimStatusButton;

		// Prefabs.
		[Header("Reward Center Prefabs")]
		[SerializeField] private RCMainPage mainPagePrefab;
		[SerializeField] private RCCategoryPage categoryPagePrefab;
		[SerializeField] private RCRewardClaimPopup rewardClaimPopupPrefab;
		[SerializeField] private RCPrizeDrawingRewardClaimPopup prizeDrawingRewardClaimPopupPrefab;
		[SerializeField] private RCPrizeClaimCompletePopup claimCompletePopupPrefab;
		[SerializeField] private RCNeedTokensPopup needMoreTokensPopupPrefab;
		[SerializeField] private RCCreateAccountPopup createAccountPopupPrefab;
		[SerializeField] private RCLoginPopup loginPopupPrefab;
		[SerializeField] private RCMemberInfoPopup memberInfoPopupPrefab;
		[SerializeField] private RCMemberNameInfoPopup memberNameInfoPopupPrefab;
		[SerializeField] private RCPrizeClaimStatusPopup prizeClaimStatusPopupPrefab;
		[SerializeField] private RCContactUsPopup contactUsPopupPrefab;
		[SerializeField] private RCContactUsSendPopup contactUsSendPopupPrefab;
		[SerializeField] private RCAlertPopup alertPopupPrefab;
		[SerializeField] private RCForgotPasswordPopup forgotPasswordPopupPrefab;
		[SerializeField] private RCSkillQuestionAcceptPopup skillQuestionAcceptPopup;
		[SerializeField] private RCSkillQuestionAnswerPopup skillQuestionAnswerPopup;
		[SerializeField] private RCSpinnerPopup spinnerPopupPrefab;

		// Other stuff.
		private List<RCAbstractPopup> popups;
		/// <summary>
		/// Used as a stack: the last entry is the visible page, and earlier entries stay alive but
		/// inactive.
		/// </summary>
		private List<RCAbstractPage> pages;
		/// <summary>
		/// The single spinner that HideSpinnerPopup can close, or null when none is tracked.
		/// </summary>
		private RCSpinnerPopup spinnerPopup;

		/// <summary>
		/// Caller's close callback; resolve sets it to null after calling it.
		/// </summary>
		private Handler handler;

		public RewardCenterPopup()
		{
		}

		public void Initialize(int rewardId, bool showPendingClaims, Handler handler = null)
		{
			this.handler = handler;

			GALROREL.I.Analytics.TrackEvent("Show Rewards Center");

			popups = new List<RCAbstractPopup>();
			pages = new List<RCAbstractPage>();

			ShowMainPage();

			// A rewardId of -1 means no reward to open; pending claims are shown only in that
			// case.
			if (rewardId != -1)
			{
				GALROREL.I.Rewards.LoadReward(rewardId, delegate(RewardResponse response)
				{
					// The reward loads asynchronously; Unity's null check skips the claim flow if
					// this popup was destroyed before the response arrived.
					if (this != null && response.IsSuccess)
					{
						StartRewardClaimFlow(response.Reward);
					}
				});
			}
			else if (showPendingClaims)
			{
				StartPrizeClaimStatusFlow();
			}
		}

		public override void AfterHide()
		{
			// Still set only if resolve did not run, so the caller is notified once whichever way
			// the popup closes.
			if (handler != null)
			{
				handler();
			}
		}

		public virtual void ShowMainPage()
		{
			RCMainPage page = Object.Instantiate(mainPagePrefab);
			page.SetRC(this);

			// Back pops one page or closes the popup, Close always closes it, and any other result
			// is ignored here.
			page.Initialize(delegate(RCMainPage.Result result)
			{
				switch (result)
				{
				case RCMainPage.Result.Back:
					onBackButtonClicked();
					break;

				case RCMainPage.Result.Close:
					onCloseButtonClicked();
					break;

				default:
					break;
				}
			});

			showPage(page);
		}

		public void ShowCategoryPage(RewardCategory category, RewardCategory[] categories)
		{
			RCCategoryPage page = Object.Instantiate(categoryPagePrefab);
			page.SetRC(this);

			page.Initialize(category, categories, delegate(RCCategoryPage.Result result)
			{
				switch (result)
				{
				case RCCategoryPage.Result.Back:
					onBackButtonClicked();
					break;

				case RCCategoryPage.Result.Close:
					onCloseButtonClicked();
					break;

				default:
					break;
				}
			});

			// A category page is always above the main page, so there is a page to go back to.
			backButton.gameObject.SetActive(true);
			showPage(page);
		}

		public void ShowRewardClaimPopup(Reward reward, RCRewardClaimPopup.Handler handler = null)
		{
			RCRewardClaimPopup popup = Object.Instantiate(rewardClaimPopupPrefab);
			popup.SetRC(this);

			popup.Initialize(reward, handler);
			showPopup(popup);
		}

		public void ShowPrizeDrawingRewardClaimPopup(Reward reward, RCPrizeDrawingRewardClaimPopup.Handler handler = null)
		{
			RCPrizeDrawingRewardClaimPopup popup = Object.Instantiate(prizeDrawingRewardClaimPopupPrefab);
			popup.SetRC(this);

			popup.Initialize(reward, handler);
			showPopup(popup);
		}

		public void ShowCreateAccountPopup(Reward reward, RCCreateAccountPopup.Handler handler = null)
		{
			RCCreateAccountPopup popup = Object.Instantiate(createAccountPopupPrefab);
			popup.SetRC(this);

			popup.Initialize(reward, handler);
			showPopup(popup);
		}

		public void ShowLoginPopup(Reward reward, RCLoginPopup.Handler handler = null)
		{
			RCLoginPopup popup = Object.Instantiate(loginPopupPrefab);
			popup.SetRC(this);

			popup.Initialize(reward, handler);
			showPopup(popup);
		}

		public void ShowClaimCompletePopup(AppStoreInfo appStoreInfo, RewardClaimResponse response, RCPrizeClaimCompletePopup.Handler handler = null)
		{
			RCPrizeClaimCompletePopup popup = Object.Instantiate(claimCompletePopupPrefab);
			popup.SetRC(this);

			popup.Initialize(appStoreInfo, response, handler);
			showPopup(popup);
		}

		public void ShowMemberInfoPopup(Reward reward, bool requireFullName, bool requireAddress, bool requirePhone, RewardMemberInfo info = null, User user = null, RCMemberInfoPopup.Handler handler = null)
		{
			RCMemberInfoPopup popup = Object.Instantiate(memberInfoPopupPrefab);
			popup.SetRC(this);

			popup.Initialize(reward, requireFullName, requireAddress, requirePhone, info, user, handler);
			showPopup(popup);
		}

		public void ShowMemberNameInfoPopup(Reward reward, RCMemberNameInfoPopup.Handler handler = null)
		{
			RCMemberNameInfoPopup popup = Object.Instantiate(memberNameInfoPopupPrefab);
			popup.SetRC(this);

			popup.Initialize(reward, handler);
			showPopup(popup);
		}

		public void ShowNeedMoreTokensPopup(float tokens, RCNeedTokensPopup.Handler handler = null)
		{
			Settings settings = GALROREL.I.Settings.Settings;

			RCNeedTokensPopup popup = Object.Instantiate(needMoreTokensPopupPrefab);
			popup.SetRC(this);

			// Passes the ad settings for food tokens and reward points along with the token count
			// the caller supplies.
			popup.Initialize(tokens, settings.Ads.OrderFoodTokens, settings.Ads.OrderFoodRewardPoints, handler);
			showPopup(popup);
		}

		public void ShowPrizeClaimStatusPopup(RCPrizeClaimStatusPopup.Handler handler = null)
		{
			RCPrizeClaimStatusPopup popup = Object.Instantiate(prizeClaimStatusPopupPrefab);
			popup.SetRC(this);

			popup.Initialize(handler);
			showPopup(popup);
		}

		public void ShowContactUsPopup(RCContactUsPopup.Handler handler = null)
		{
			RCContactUsPopup popup = Object.Instantiate(contactUsPopupPrefab);
			popup.SetRC(this);

			popup.Initialize(handler);
			showPopup(popup);
		}

		public void ShowContactUsSendPopup(string subject, SupportService.SubjectType subjectType, string email = null, RCContactUsSendPopup.Handler handler = null)
		{
			RCContactUsSendPopup popup = Object.Instantiate(contactUsSendPopupPrefab);
			popup.SetRC(this);

			popup.Initialize(subject, subjectType, email, handler);
			showPopup(popup);
		}

		public void ShowAlertPopup(string message, RCAlertPopup.Handler handler = null, string title = "", string okMessage = "OK")
		{
			RCAlertPopup popup = Object.Instantiate(alertPopupPrefab);
			popup.SetRC(this);

			popup.Initialize(message, handler, title, okMessage);
			showPopup(popup);
		}

		public virtual void ShowSorryPopup(string message, RCAlertPopup.Handler handler = null, string okMessage = "OK")
		{
			// Base behaviour is an alert with no title; the landscape subclass overrides this with
			// its own prefab.
			ShowAlertPopup(message, handler, string.Empty, okMessage);
		}

		public void ShowForgotPasswordPopup(RCForgotPasswordPopup.Handler handler = null)
		{
			RCForgotPasswordPopup popup = Object.Instantiate(forgotPasswordPopupPrefab);
			popup.SetRC(this);

			popup.Initialize(handler);
			showPopup(popup);
		}

		public void ShowSkillQuestionAcceptPopup(RCSkillQuestionAcceptPopup.Handler handler = null)
		{
			RCSkillQuestionAcceptPopup popup = Object.Instantiate(skillQuestionAcceptPopup);
			popup.SetRC(this);

			popup.Initialize(handler);
			showPopup(popup);
		}

		public void ShowSkillQuestionAnswerPopup(RCSkillQuestionAnswerPopup.Handler handler = null)
		{
			RCSkillQuestionAnswerPopup popup = Object.Instantiate(skillQuestionAnswerPopup);
			popup.SetRC(this);

			popup.Initialize(handler);
			showPopup(popup);
		}

		public void ShowSpinnerPopup(string message)
		{
			RCSpinnerPopup popup = Object.Instantiate(spinnerPopupPrefab);
			popup.SetRC(this);

			// The new spinner is added before the old one is removed, so the popup count never
			// reaches zero in between and popupsRoot stays active.
			showPopup(popup);

			// Remember spinner to close it later.
			if (spinnerPopup != null)
			{
				HideSpinnerPopup();
			}

			spinnerPopup = popup;
		}

		/// <summary>
		/// Does nothing when no spinner is tracked, so it can be called repeatedly.
		/// </summary>
		public void HideSpinnerPopup()
		{
			if (spinnerPopup != null)
			{
				HidePopup(spinnerPopup);
				spinnerPopup = null;
			}
		}

		/// <summary>
		/// Each Start*Flow method builds a new flow bound to this popup and starts it at once; the
		/// flow object is not kept here.
		/// </summary>
		public virtual void StartRewardClaimFlow(Reward reward, RCRewardClaimFlow.Handler handler = null)
		{
			RCRewardClaimFlow flow = new RCRewardClaimFlow(this, reward, handler);
			flow.Start();
		}

		public virtual void StartCreateAccountFlow(Reward reward, RCAuthFlow.Handler handler = null)
		{
			RCAuthFlow flow = new RCAuthFlow(this, reward, handler);
			flow.Start();
		}

		public virtual void StartContactUsFlow(RCContactUsFlow.Handler handler = null)
		{
			RCContactUsFlow flow = new RCContactUsFlow(this, handler);
			flow.Start();
		}

		public virtual void StartSkillQuestionFlow(Reward reward, RCSkillQuestionFlow.Handler handler = null)
		{
			RCSkillQuestionFlow flow = new RCSkillQuestionFlow(this, reward, handler);
			flow.Start();
		}

		public virtual void StartPrizeClaimStatusFlow()
		{
			// Only ContactUs chains to another flow; other results leave the status popup's own
			// handling as is.
			ShowPrizeClaimStatusPopup(delegate(RCPrizeClaimStatusPopup popup, RCPrizeClaimStatusPopup.Result result)
			{
				switch (result)
				{
				case RCPrizeClaimStatusPopup.Result.ContactUs:
					StartContactUsFlow();
					break;
				default:
					break;
				}
			});
		}

		public void Claim(Reward reward, int entriesCount = 0, RewardMemberInfo memberInfo = null, RewardsService.RewardClaimDelegate handler = null)
		{
			// Claim it.
			GALROREL.I.Rewards.ClaimReward(reward.Id, entriesCount, memberInfo, handler);
		}

		public void CancelClaim(Reward reward)
		{
		}

		protected void showPopup(RCAbstractPopup popup)
		{
			if (!popupsRoot.gameObject.activeSelf)
			{
				popupsRoot.gameObject.SetActive(true);
			}

			// Passing false keeps the prefab's local layout rather than its world position under
			// the new parent.
			popup.transform.SetParent(popupsRoot, false);
			popups.Add(popup);
		}

		public void HidePopup(RCAbstractPopup popup)
		{
			// Destroy is deferred to the end of the frame, so detaching first takes the popup out
			// of the hierarchy at once.
			popup.transform.parent = null;
			Destroy(popup.gameObject);

			popups.Remove(popup);

			// The root is deactivated once the last popup closes and reactivated by the next
			// showPopup.
			if (popups.Count == 0)
			{
				popupsRoot.gameObject.SetActive(false);
			}

			// Frees prefab assets that no open page or popup still references.
			Resources.UnloadUnusedAssets();
		}

		/// <summary>
		/// Pushes the page onto the stack and hides the page below it, which keeps its state for
		/// when it returns.
		/// </summary>
		protected void showPage(RCAbstractPage page)
		{
			if (!pagesRoot.gameObject.activeSelf)
			{
				pagesRoot.gameObject.SetActive(true);
			}

			// Hide previous page.
			if (pages.Count > 0)
			{
				pages[pages.Count - 1].gameObject.SetActive(false);
			}

			page.transform.SetParent(pagesRoot, false);
			pages.Add(page);
		}

		/// <summary>
		/// The page need not be the top one; the last page left in the list is shown afterwards,
		/// and the back button is always hidden. For example, with the main and category pages
		/// open, removing the category page shows the main page again.
		/// </summary>
		public void HidePage(RCAbstractPage page)
		{
			page.transform.parent = null;
			Destroy(page.gameObject);

			pages.Remove(page);

			// Show previous page.
			if (pages.Count > 0)
			{
				pages[pages.Count - 1].gameObject.SetActive(true);
			}

			if (pages.Count == 0)
			{
				pagesRoot.gameObject.SetActive(false);
			}

			backButton.gameObject.SetActive(false);

			Resources.UnloadUnusedAssets();
		}

		/// <summary>
		/// Fills only the fields that are still null, so inspector assignments and earlier calls
		/// take priority over this path.
		/// </summary>
		protected virtual void initializePrefabs(string path)
		{
			if (mainPagePrefab == null)
			{
				mainPagePrefab = Resources.Load<RCMainPage>(path + "RCMainPage");
			}

			if (categoryPagePrefab == null)
			{
				categoryPagePrefab = Resources.Load<RCCategoryPage>(path + "RCCategoryPage");
			}

			if (rewardClaimPopupPrefab == null)
			{
				rewardClaimPopupPrefab = Resources.Load<RCRewardClaimPopup>(path + "RCRewardClaimPopup");
			}

			if (prizeDrawingRewardClaimPopupPrefab == null)
			{
				prizeDrawingRewardClaimPopupPrefab = Resources.Load<RCPrizeDrawingRewardClaimPopup>(path + "RCPrizeDrawingRewardClaimPopup");
			}

			if (claimCompletePopupPrefab == null)
			{
				claimCompletePopupPrefab = Resources.Load<RCPrizeClaimCompletePopup>(path + "RCClaimCompletePopup");
			}

			if (needMoreTokensPopupPrefab == null)
			{
				needMoreTokensPopupPrefab = Resources.Load<RCNeedTokensPopup>(path + "RCNeedMoreTokensPopup");
			}

			if (createAccountPopupPrefab == null)
			{
				createAccountPopupPrefab = Resources.Load<RCCreateAccountPopup>(path + "RCCreateAccountPopup");
			}

			if (loginPopupPrefab == null)
			{
				loginPopupPrefab = Resources.Load<RCLoginPopup>(path + "RCLoginPopup");
			}

			if (memberInfoPopupPrefab == null)
			{
				memberInfoPopupPrefab = Resources.Load<RCMemberInfoPopup>(path + "RCMemberInfoPopup");
			}

			if (memberNameInfoPopupPrefab == null)
			{
				memberNameInfoPopupPrefab = Resources.Load<RCMemberNameInfoPopup>(path + "RCMemberNameInfoPopup");
			}

			if (prizeClaimStatusPopupPrefab == null)
			{
				prizeClaimStatusPopupPrefab = Resources.Load<RCPrizeClaimStatusPopup>(path + "RCPrizeClaimStatusPopup");
			}

			if (contactUsPopupPrefab == null)
			{
				contactUsPopupPrefab = Resources.Load<RCContactUsPopup>(path + "RCContactUsPopup");
			}

			if (contactUsSendPopupPrefab == null)
			{
				contactUsSendPopupPrefab = Resources.Load<RCContactUsSendPopup>(path + "RCContactUsSendPopup");
			}

			if (alertPopupPrefab == null)
			{
				alertPopupPrefab = Resources.Load<RCAlertPopup>(path + "RCAlertPopup");
			}

			if (forgotPasswordPopupPrefab == null)
			{
				forgotPasswordPopupPrefab = Resources.Load<RCForgotPasswordPopup>(path + "RCForgotPasswordPopup");
			}

			if (skillQuestionAcceptPopup == null)
			{
				skillQuestionAcceptPopup = Resources.Load<RCSkillQuestionAcceptPopup>(path + "RCSkillQuestionAcceptPopup");
			}

			if (skillQuestionAnswerPopup == null)
			{
				skillQuestionAnswerPopup = Resources.Load<RCSkillQuestionAnswerPopup>(path + "RCSkillQuestionAnswerPopup");
			}

			if (spinnerPopupPrefab == null)
			{
				spinnerPopupPrefab = Resources.Load<RCSpinnerPopup>(path + "RCSpinnerPopup");
			}
		}

		private void onCloseButtonClicked()
		{
			resolve();
		}

		/// <summary>
		/// With two or more pages, the top page is removed; with only the main page or none, the
		/// whole popup closes.
		/// </summary>
		private void onBackButtonClicked()
		{
			// Back to main page.
			if (pages.Count > 1)
			{
				HidePage(pages[pages.Count - 1]);
			}
			else
			{
				resolve();
			}
		}

		private void onClaimStatusButtonClicked()
		{
			StartPrizeClaimStatusFlow();
		}

		/// <summary>
		/// The handler is cleared before Hide so that a later AfterHide does not call it again.
		/// </summary>
		protected void resolve()
		{
			if (handler != null)
			{
				handler();
				handler = null;
			}

			Hide();
		}

		protected override void Awake()
		{
			// The landscape folder loads first, so its prefabs win; the regular folder then fills
			// any field still null. For example, in the landscape scene, a RCAlertPopup in
			// Prefabs/RewardCenterLandscape/ is used, and otherwise the one in
			// Prefabs/RewardCenter/.
			if (GALROREL.I.Screens.CurrentScene == ScreenService.CommonScene.GameSceneLandscape)
			{
				// Load landscape prefabs.
				initializePrefabs("Prefabs/RewardCenterLandscape/");
			}

			// Load regular prefabs.
			initializePrefabs("Prefabs/RewardCenter/");
		}

		protected override void Start()
		{
			closeButton.onClick.AddListener(onCloseButtonClicked);
			backButton.onClick.AddListener(onBackButtonClicked);
			claimStatusButton.onClick.AddListener(onClaimStatusButtonClicked);
		}

		/// <summary>
		/// Refreshes every page in the stack, including hidden ones, so a page shown again after a
		/// pop has the current balance.
		/// </summary>
		protected virtual void onBalanceChanged(Currency currency, float amount)
		{
			for (int i = 0; i < pages.Count; i++)
			{
				RCAbstractPage page = pages[i];
				page.Refresh();
			}
		}

		protected override void OnEnable()
		{
			// Paired with the removal in OnDisable so no balance callbacks reach this popup while
			// it is disabled or after it is destroyed.
			GALROREL.I.Account.OnBalanceChanged += onBalanceChanged;
		}

		protected override void OnDisable()
		{
			GALROREL.I.Account.OnBalanceChanged -= onBalanceChanged;
		}

		/// <summary>
		/// Takes no arguments; the caller learns only that the reward center closed.
		/// </summary>
		public delegate void Handler();
	}
}
