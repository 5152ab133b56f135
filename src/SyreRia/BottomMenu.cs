/*
 * Drives the bottom navigation bar: its button handlers go through one guarded navigate method, a
 * badge totals pending food and open-tab orders, and a small assistance panel opens on its button
 * and closes on presses outside it. Setup needs GALROREL.I to be initialized, so Start either runs
 * init at once or waits on OnInitialize. init starts two endless coroutines, one refreshing flight
 * info every 120 seconds and one swapping nav bar items every 5 seconds, and subscribes to the
 * URL-open and order-update events. OnDisable removes those subscriptions, and OnEnable repeats
 * Start so that re-enabling adds them back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace SyreRia
{
	public class BottomMenu : BaseMonoBehaviour
	{
		#region Init
		/// <summary>
		/// Unsubscribes itself, so each subscription made by Start runs init once.
		/// </summary>
		void OnInitalized () { init(); GALROREL.I.OnInitialize -= OnInitalized; }
		#endregion

		#region Serialized fields
		[SerializeField]
		private FlightStatusInfoView FlightStatusView;
		[SerializeField]
		private NavBarAnimator NavBarAnimator;
		[SerializeField]
		private Badge checkBadge;
		[SerializeField]
		private GameObject blocker;
		[SerializeField]
		private RectTransform assistancePanel;
		[SerializeField]
		private RectTransform assistanceButton;
		#endregion

		/// <summary>
		/// Cached parent Canvas, looked up on the first getCamera call.
		/// </summary>
		private Canvas canvas;
		/// <summary>
		/// Set by the first Start, so OnEnable can tell a re-enable apart from the first enable,
		/// which runs before Start.
		/// </summary>
		private bool started;

		#region Public methods

		public void OnHomeButtonClicked ()
		{
			navigate(FloNavigationPage.Home);
		}
		
		public void OnInternetButtonClicked ()
		{
			navigate(FloNavigationPage.Internet);
		}

		public void OnDrinksButtonClicked ()
		{
			navigate(FloNavigationPage.Drinks);
		}

		public void OnFoodButtonClicked ()
		{
			navigate(FloNavigationPage.Food);
		}

		public void OnFlightButtonClicked ()
		{
			navigate(FloNavigationPage.Flight);
		}

		public void OnChooseYourFlightButtonClicked ()
		{
			// Goes to the Home page, the same target as the home button.
			navigate(FloNavigationPage.Home);
		}

		public void OnAssistanceButtonClicked()
		{
			// Ignored during a transaction flow, the same guard navigate uses.
			if(GALROREL.I.Flow.IsTransactionFlow)
				return;
			
			assistancePanel.gameObject.SetActive(!assistancePanel.gameObject.activeSelf);
		}

		public void OnCheckButtonClicked () { navigate(FloNavigationPage.Check); }

		public void OnCallServerButtonClicked ()
		{
			GALROREL.I.Analytics.TrackEvent("Assistance Menu Pressed", "type", "call_server");

			GALROREL.I.Flo.CallServer((CallServerResponse response) =>
			{
					// Only a successful response shows the confirmation, and a failed one shows
					// nothing.
					if(response.Success)
						GALROREL.I.Popups.ShowAlertPopup("Your request has been sent", null, "OK");
					});
		}

		public void OnTerminalMapButtonClicked()
		{
			GALROREL.I.Analytics.TrackEvent("Assistance Menu Pressed", "type", "terminal_map");
			
			// Skipped when food settings are not loaded, because the map URL comes from them.
			if(GALROREL.I.Foods.Settings != null)
			{
				GALROREL.I.Popups.ShowTerminalMapPopup(GALROREL.I.Foods.Settings.TerminalMapImageUrl, null );
			}
		}

		public void onGiveFeedbackButtonClicked ()
		{
			GALROREL.I.Analytics.TrackEvent("Assistance Menu Pressed", "type", "give_feedback");
				
			GALROREL.I.Flow.StartContactUsFlow(null);
		}

		/// <summary>
		/// Adds up Count over pending food orders and, when a tab is open, over the tab's orders as
		/// well; for example orders of 1 and 2 plus a tab order of 3 show 6.
		/// </summary>
		public void UpdateCheckBadge()
		{
			var count = 0;
			foreach(FoodOrder order in GALROREL.I.Foods.Orders)
			{
				count += order.Count;
			}
				
			if(GALROREL.I.Orders.IsTabOpened)
			{
				foreach(FoodOrder order in GALROREL.I.Orders.TabInfo.Orders)
				{
					count += order.Count;
				}
			}

			checkBadge.SetCount(count);
		}

		/// <summary>
		/// The blocker is active while input is off, and it only changes when its state differs
		/// from the one wanted; a missing blocker is ignored.
		/// </summary>
		public void SetInteractive(bool value)
		{
			if(blocker != null && blocker.activeSelf == value)
			{
				blocker.SetActive(!value);
			}
		}
		#endregion
		#region Private methods

		private enum FloNavigationPage {
			Home, Internet, Drinks, Food, Flight, Check
		}

		private void init ()
		{
			StartCoroutine(updateFlightInfo());
			StartCoroutine(updateInfoPanel());
			
			GALROREL.I.Platform.OnOpenUrl += OnOpenUrl;
			GALROREL.I.Foods.OrderUpdateEvent += OnOrderUpdated;
		}

		private void navigate(FloNavigationPage page)
		{
			// Navigation is refused during a transaction flow; otherwise each page first records
			// its nav bar source tag for analytics and then navigates.
			if(GALROREL.I.Flow.IsTransactionFlow)
				return;
			
			switch(page)
			{
			case FloNavigationPage.Home: GALROREL.I.Analytics.SetSessionEndSource("nav_bar_home"); GALROREL.I.Flo.NavigateHome(); break;  
			case FloNavigationPage.Internet: GALROREL.I.Analytics.SetSessionEndSource("nav_bar_internet"); GALROREL.I.Flo.NavigateInternet(); break;
			case FloNavigationPage.Drinks: GALROREL.I.Analytics.SetSessionEndSource("nav_bar_drinks"); GALROREL.I.Flo.NavigateDrinks(); break;
			case FloNavigationPage.Food: GALROREL.I.Analytics.SetSessionEndSource("nav_bar_food"); GALROREL.I.Flo.NavigateFood(); break;
			case FloNavigationPage.Flight: GALROREL.I.Analytics.SetSessionEndSource("nav_bar_flight"); GALROREL.I.Flo.NavigateFlight(); break;
			case FloNavigationPage.Check: GALROREL.I.Analytics.SetSessionEndSource("nav_bar_check"); GALROREL.I.Flo.NavigateCheck(); break;
			}
		}

		private void loadFlightInfo(string flightId)
		{
			// A null or empty id clears the view at once without making a request.
			if(!string.IsNullOrEmpty(flightId))
			{
				GALROREL.I.Flo.LoadFlightInfo(flightId, delegate(FlightInfoResponse response) 
				{
					// Unity's overloaded null check skips the update if this component was
					// destroyed before the response arrived.
					if(this != null)
					{
						if(response.Success)
						{
							FlightStatusView.Initialize(response.Flight);
						}
						else
						{
							FlightStatusView.Initialize(null);
						}
					}
				});
			}
			else
			{
				FlightStatusView.Initialize(null);
			}
		}

		private void OnOpenUrl(AppOpenInfo info)
		{
			loadFlightInfo(info.Flight);
		}

		private void OnOrderUpdated ()
		{
			UpdateCheckBadge();
		}

		private IEnumerator updateFlightInfo()
		{			
			// Loads at once and then every 120 seconds, using the flight from the platform's app
			// info each time.
			while(true)
			{
				loadFlightInfo(GALROREL.I.Platform.AppInfo.Flight);
				yield return new WaitForSeconds(120f); 
			}
		}

		private IEnumerator updateInfoPanel()
		{
			// The flag starts false, so the first 5-second wait ends with ShowFlight; after that
			// the two items take turns every 5 seconds.
			bool showToggle = false;
			while(true)
			{
				yield return new WaitForSeconds(5);
				if(showToggle)
				{
					NavBarAnimator.ShowAssistance();
				}
				else
				{
					NavBarAnimator.ShowFlight();
				}
				showToggle = !showToggle;
			}
		}
		#endregion
		#region Unity

		protected override void Start ()
		{
			base.Start();
			started = true;
			if(GALROREL.I.Initialized)
			{
				init();
			}
			else
			{
				GALROREL.I.OnInitialize += OnInitalized;
			}
		}

		protected override void OnEnable ()
		{
			base.OnEnable();
			if(started)
			{
				// On a re-enable, repeating Start subscribes again to the events removed in
				// OnDisable and restarts the coroutines.
				Start();
			}
		}

		protected override void OnDisable ()
		{
			base.OnDisable();
			// Mirrors Start: if init has run, its event handlers are removed; if not, only the
			// waiting OnInitialize subscription is removed.
			if(GALROREL.I.Initialized)
			{
				GALROREL.I.Platform.OnOpenUrl -= OnOpenUrl;
				GALROREL.I.Foods.OrderUpdateEvent -= OnOrderUpdated;
			}
			else
			{
				GALROREL.I.OnInitialize -= OnInitalized;
			}
			
			// Leaves the menu interactive, so the blocker is not left switched on.
			SetInteractive(true);
		}

		private Camera getCamera ()
		{
			if(canvas == null)
			{
				canvas = GetComponentInParent<Canvas>();
			}

			// A screen-space overlay canvas needs a null camera for RectTransformUtility, while
			// other render modes use Camera.main.
			if(canvas.renderMode == RenderMode.ScreenSpaceOverlay)
				return null;

			return Camera.main;
		}
		private void Update()
		{
			// While the left button is held and the panel is open, a press outside both the panel
			// and the assistance button closes the panel; the button is left out so that its own
			// toggle handles that press.
			if(Input.GetMouseButton(0) && assistancePanel != null 
			   && assistancePanel.gameObject.activeSelf 
			   && !RectTransformUtility.RectangleContainsScreenPoint(assistancePanel, Input.mousePosition, getCamera())
			   && !RectTransformUtility.RectangleContainsScreenPoint(assistanceButton, Input.mousePosition, getCamera()))
				assistancePanel.gameObject.SetActive(false);

		}
		#endregion
	}
}
