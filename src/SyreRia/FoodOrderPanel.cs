/*
 * Runs a food-ordering UI panel that keeps a stack of page instances under pagesRoot and at most
 * one popup under popupsRoot. The Show flow methods hand control to flow objects bound to this
 * panel, while the Show page and popup methods instantiate a prefab loaded in Awake, pass it this
 * controller and its data, and then push or display it. Each page also sets a panel state, which
 * resizes pagesRoot (at once or tweened through ValueChange) and raises FoodsOpenEvent. Awake
 * loads the prefabs and wires the empty-area button, and Start measures pageHeight, on which the
 * collapsed and closing heights depend. Tapping the empty area while expanded either offers to go
 * to the check, returns to the promo page, or closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class FoodOrderPanel : BaseMonoBehaviour
    {
        /// <summary>
        /// Panel layout states: Expanded shows pages at PageOpenedHeight, Collapsed leaves a strip
        /// PageClosedHeight tall, and None shrinks the panel away. setPageState ignores a request
        /// for the state already held.
        /// </summary>
        public enum PageState
        {
            None,
            Expanded,
            Collapsed
        }

        /// <summary>
        /// Receives the result of CalculateOrder.
        /// </summary>
        public delegate void CalculateOrderDelegate(CalculateOrderResponse response);

        public delegate void FoodsOpenDelegate(bool value);

        /// <summary>
        /// Raised with true on each change into Expanded and with false on each change into
        /// Collapsed or None; Awake subscribes onPanelOpened.
        /// </summary>
        public event FoodsOpenDelegate FoodsOpenEvent;

        /// <summary>
        /// Parent of every page instance; its sizeDelta.y is what the state changes set or tween,
        /// and its height is measured once in Start.
        /// </summary>
        [SerializeField] private RectTransform pagesRoot;

        /// <summary>
        /// Active only while a popup is shown; HidePopup deactivates it.
        /// </summary>
        [SerializeField] private RectTransform popupsRoot;
        /// <summary>
        /// Its graphic receives raycasts only in the Expanded state, so onEmptyAreaButtonClicked
        /// can fire only while the panel is expanded.
        /// </summary>
        [SerializeField] private Button emptyAreaButton;

        /// <summary>
        /// Prefab fields are filled from Resources by initializePrefabs during Awake and are
        /// instantiated anew for each page or popup shown.
        /// </summary>
        private FOPromoPage promoPagePrefab;
        private FOFoodCategoryPage foodCategoryPagePrefab;
        private FOFoodSubCategoryPage foodSubCategoryPagePrefab;
        private FOFoodsPage foodsPagePrefab;
        private FOCheckPage checkPagePrefab;
        private FOFoodDetailPage foodDetailPagePrefab;
        private FOOrderCompletePage orderCompletePagePrefab;
        private FOSuggestionsPage suggestionPagePrefab;
        private FOMilesPayPage milesPayPagePrefab;
        private FOUnavailablePage unavailablePagePrefab;
        private FOFoodEnlargedDetailPage foodEnlargedDetailPagePrefab;
        private FOOrderCompletePopup orderCompletePopupPrefab;
        private FOSpinnerPopup spinnerPopupPrefab;
        private FOAlertPopup alertPopupPrefab;
        private FOConfirmPopup confirmPopupPrefab;

        /// <summary>
        /// Page stack: the last entry is the current page. The promo and unavailable pages clear it
        /// first, and every other page is pushed on top.
        /// </summary>
        private List<FOAbstractPage> pages = new List<FOAbstractPage>();
        /// <summary>
        /// The single visible popup, or null; showing another popup replaces it.
        /// </summary>
        private FOAbstractPopup currentPopup;

        private string venueName
        {
            get
            {
                return GALROREL.I.Flo.Info.VenueName;
            }
        }

        /// <summary>
        /// sizeDelta.y values: with pageHeight 1000, collapsed is -1000 + 208 = -792, expanded is
        /// -149, and fully closed is -1000.
        /// </summary>
        private const float PageClosedHeight = 208;
        private const float PageOpenedHeight = -149;
        private const float PageCloseTime = 0.2f;

        private PageState currentState = PageState.None;
        /// <summary>
        /// Measured from pagesRoot in Start; it stays 0 until then, so the collapsed and closed
        /// heights are only meaningful after Start.
        /// </summary>
        private float pageHeight;

        /// <summary>
        /// Top of the page stack, or null when no page is shown.
        /// </summary>
        public FOAbstractPage CurrentPage
        {
            get
            {
                if (pages.Count == 0)
                {
                    return null;
                }
                return pages[pages.Count - 1];
            }
        }
        public PageState CurrentPageState
        {
            get { return currentState; }
        }

        public int PagesCount
        {
            get { return pages.Count; }
        }

        public bool IsEnlargedDetailPageExist
        {
            // Looks up an active scene object by the default name that Unity gives instances of
            // that prefab, rather than by checking the page stack.
            get { return GameObject.Find("FOFoodEnlargedDetailPage(Clone)") != null; }
        }

        public bool HasActivePopup
        {
            get { return currentPopup != null; }
        }

        /// <summary>
        /// Passes the total computed by the Foods service straight on to the caller's handler.
        /// </summary>
        public void CalculateOrder(CalculateOrderDelegate handler)
        {
            GALROREL.I.Foods.CalculateTotal(response =>
            {
                handler(response);
            });
        }

        public void ShowPromo()
        {
            // Each flow method builds a new flow object bound to this panel and starts it; the
            // panel keeps no reference to the flow.
            var flow = new FOMainFlow(this);
            flow.Start();
        }

        public void ShowFoods()
        {
            var flow = new FOFoodsFlow(this);
            flow.Start();
        }

        public void ShowDrinks()
        {
            var flow = new FODrinksFlow(this);
            flow.Start();
        }

        public void ShowCheck()
        {
            var flow = new FOCheckFlow(this);
            flow.Start();
        }

        public void ShowOrderCompleteView(bool tabOpened, bool creditCardPin, FOOrderCompleteFlow.Handler handler = null)
        {
            var flow = new FOOrderCompleteFlow(this, tabOpened, creditCardPin, handler);
            flow.Start();
        }

        public void ShowError()
        {
            ShowUnavailablePage();
        }

        /// <summary>
        /// Clears the whole stack first, so the promo page becomes the only page, and the panel
        /// collapses to its strip.
        /// </summary>
        public void ShowPromoPage(bool restaurant2UMenuAvailable, string menu2UName = null, string menu2UImageUrl = null,
            bool animate = false, FOPromoPage.Handler handler = null)
        {
            ClearPages();

            var page = Instantiate(promoPagePrefab);
            page.SetController(this);
            page.SetLogoUrl(GALROREL.I.Foods.Settings.LogoUrl);
            page.Initialize(restaurant2UMenuAvailable, menu2UName, menu2UImageUrl, handler);

            setPageState(PageState.Collapsed, animate);
            ShowPage(page);
        }

        public void ShowUnavailablePage(bool animate = false)
        {
            ClearPages();

            var page = Instantiate(unavailablePagePrefab);
            page.SetController(this);
            page.Initialize();

            setPageState(PageState.Collapsed, animate);
            ShowPage(page);
        }

        /// <summary>
        /// Pushes onto the existing stack without clearing it. If the panel is already expanded,
        /// setPageState returns early, so there is no animation and no FoodsOpenEvent.
        /// </summary>
        public void ShowFoodCategoryPage(FoodCategory[] categories = null, int categoryId = -1, int restaurant2UMenuId = -1,
            bool animate = false, FOFoodCategoryPage.Handler handler = null)
        {
            var page = Instantiate(foodCategoryPagePrefab);
            page.SetController(this);
            page.SetLogoUrl(GALROREL.I.Foods.Settings.LogoUrl);
            page.Initialize(categories, categoryId, restaurant2UMenuId, handler);

            setPageState(PageState.Expanded, animate);
            ShowPage(page);
        }

        public void ShowFoodSubCategoryPage(int category,
            bool animate = false, FOFoodSubCategoryPage.Handler handler = null)
        {
            var page = Instantiate(foodSubCategoryPagePrefab);
            page.SetController(this);
            page.SetLogoUrl(GALROREL.I.Foods.Settings.LogoUrl);
			page.Initialize(category, handler);

            setPageState(PageState.Expanded, animate);
            ShowPage(page);
        }

        public void ShowFoodsPage(int category, int restaurant2UMenuId = -1, 
            bool animate = false, FOFoodsPage.Handler handler = null)
        {
            var page = Instantiate(foodsPagePrefab);
            page.SetController(this);
            page.SetLogoUrl(GALROREL.I.Foods.Settings.LogoUrl);
            page.Initialize(category, GALROREL.I.Flo.Info.VenueId, restaurant2UMenuId, handler);

            setPageState(PageState.Expanded, animate);
            ShowPage(page);
        }

        public void ShowFoodDetailPage(Food food,
            bool animate = false, FOFoodDetailPage.Handler handler = null)
        {
            var page = Instantiate(foodDetailPagePrefab);
            page.SetController(this);
            page.SetLogoUrl(GALROREL.I.Foods.Settings.LogoUrl);
            page.Initialize(food, handler);

            setPageState(PageState.Expanded, animate);
            ShowPage(page);
        }

        public void ShowEnlargedDetailPage(List<Food> foods, Food food,
            bool animate = false, FOFoodEnlargedDetailPage.Handler handler = null, FOAnimationInfo info = null)
        {
            // The animation info is set before Initialize, so it is already in place when the page
            // sets itself up.
            var page = Instantiate(foodEnlargedDetailPagePrefab);
            page.SetController(this);
            page.SetLogoUrl(GALROREL.I.Foods.Settings.LogoUrl);
            page.SetAnimationInfo(info);
            page.Initialize(foods, food, handler);

            setPageState(PageState.Expanded, animate);
            ShowPage(page);
        }

        public void ShowSuggestionsPage(int category, Food submittedFood,
            bool animate = false, FOSuggestionsPage.Handler handler = null)
        {
            var page = Instantiate(suggestionPagePrefab);
            page.SetController(this);
            page.SetLogoUrl(GALROREL.I.Foods.Settings.LogoUrl);
            page.Initialize(category, submittedFood, handler);

            setPageState(PageState.Expanded, animate);
            ShowPage(page);
        }

        public void ShowCheckPage(FoodOrder[] orders, OpenTabInfo openTabInfo,
            bool animate = false, FOCheckPage.Handler handler = null)
        {
            // The token and reward-point values shown on the check come from the ads settings.
            var ads = GALROREL.I.Settings.Settings.Ads;

            var page = Instantiate(checkPagePrefab);
            page.SetController(this);
            page.SetLogoUrl(GALROREL.I.Foods.Settings.LogoUrl);
            page.Initialize(orders, openTabInfo, ads.OrderFoodTokens, ads.OrderFoodRewardPoints, handler);

            setPageState(PageState.Expanded, animate);
            ShowPage(page);
        }

        public void ShowOrderCompletePage(bool tabOpened, bool creditCardPin,
            bool animate = false, FOOrderCompletePage.Handler handler = null)
        {
            // The email stays null without a session; unlike the popup below, a guest account's
            // email is still passed.
            string email = null;
            if (GALROREL.I.Session.HasSession)
            {
                email = GALROREL.I.Session.ConnectedAccount.Email;
            }
            var ads = GALROREL.I.Settings.Settings.Ads;

            var page = Instantiate(orderCompletePagePrefab);
            page.SetController(this);
            page.Initialize(ads.OrderFoodTokens, ads.OrderFoodCredits,
                ads.OrderFoodRewardPoints, email, tabOpened, creditCardPin, handler);
                
            setPageState(PageState.Expanded, animate);
            ShowPage(page);
        }

        public void ShowOrderCompletePopup(FOOrderCompletePopup.Handler handler = null)
        {
            string email = null;
            // Guests are excluded here, so a guest session passes a null email to the popup.
            if (GALROREL.I.Session.HasSession && !GALROREL.I.Session.ConnectedAccount.IsGuest)
            {
                email = GALROREL.I.Session.ConnectedAccount.Email;
            }
            var ads = GALROREL.I.Settings.Settings.Ads;

            var popup = Instantiate(orderCompletePopupPrefab);
            popup.SetController(this);
            popup.Initialize(ads.OrderFoodTokens,
                ads.OrderFoodRewardPoints, email, handler);

            showPopup(popup);
        }

        public void ShowAlertPopup(string text, FOAlertPopup.Handler handler = null, string title = "Alert")
        {
            var popup = Instantiate(alertPopupPrefab);
            popup.SetController(this);
            popup.Initialize(text, handler, title);

            showPopup(popup);
        }

        public void ShowConfirmPopup(string text, string okButtonText, string noButtonText, FOConfirmPopup.Handler handler = null, string title = "Confirmation")
        {
            var popup = Instantiate(confirmPopupPrefab);
            popup.SetController(this);
            popup.Initialize(text, okButtonText, noButtonText, handler, title);

            showPopup(popup);
        }

        public void ShowSpinnerPopup(string text = "")
        {
            var popup = Instantiate(spinnerPopupPrefab);
            popup.SetController(this);
            popup.Initialize(text);

            showPopup(popup);
        }

        /// <summary>
        /// Hides only when the current popup is a spinner, so an alert or confirm that replaced the
        /// spinner is not dismissed.
        /// </summary>
        public void HideSpinnerPopup()
        {
            if (currentPopup is FOSpinnerPopup)
            {
                HidePopup();
            }
        }

        /// <summary>
        /// Matches the exact runtime type, so a page whose class derives from T does not count.
        /// </summary>
        public bool IsPageShown<T>() where T : FOAbstractPage
        {
            foreach (var page in pages)
            {
                if (page.GetType() == typeof(T))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The old popup is hidden before popupsRoot is activated, because HidePopup deactivates
        /// the root; the reverse order would leave the new popup under an inactive parent.
        /// </summary>
        protected void showPopup(FOAbstractPopup popup)
        {
            if (currentPopup != null)
            {
                HidePopup(currentPopup);
            }
            if (!popupsRoot.gameObject.activeSelf)
            {
                popupsRoot.gameObject.SetActive(true);
            }
            // worldPositionStays false keeps the prefab's own local layout under the new parent.
            popup.transform.SetParent(popupsRoot, false);
            currentPopup = popup;
        }

        /// <summary>
        /// Ignores a popup that is no longer current, so a stale popup calling this cannot close
        /// its replacement.
        /// </summary>
        public void HidePopup(FOAbstractPopup popup)
        {
            if (popup == currentPopup)
            {
                HidePopup();
            }
        }

        public void HidePopup()
        {
            if (currentPopup != null)
            {
                // Detaching takes the popup out of the hierarchy at once, because Destroy only
                // takes effect at the end of the frame.
                currentPopup.transform.parent = null;
                Destroy(currentPopup.gameObject);
                currentPopup = null;
            }

            // Runs even when no popup was shown, so the root is always left inactive and unused
            // assets are unloaded.
            popupsRoot.gameObject.SetActive(false);
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// StartCoroutine runs showPage up to its first yield before returning, so the page is
        /// parented and BeforeShow has run before it is added to the stack.
        /// </summary>
        protected void ShowPage(FOAbstractPage page)
        {
            if (!pagesRoot.gameObject.activeSelf)
            {
                pagesRoot.gameObject.SetActive(true);
            }
            StartCoroutine(showPage(page));
            pages.Add(page);
        }

        /// <summary>
        /// Tweens the panel closed and clears the pages only when the tween ends. If the state is
        /// already None, setPageState returns early and the pages are not cleared.
        /// </summary>
        public void CloseExpandedPage()
        {
            setPageState(PageState.None, true, clearAndHidePage);
        }

        private void clearAndHidePage()
        {
            ClearPages();
            // Checked because a page could have been shown while the closing tween ran.
            if (pages.Count == 0)
            {
                pagesRoot.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The page leaves the stack at once while its out-animation continues; hidePage later
        /// checks for an empty stack to deactivate pagesRoot.
        /// </summary>
        public void HidePage(FOAbstractPage page)
        {
            StartCoroutine(hidePage(page));
            pages.Remove(page);
        }

        /// <summary>
        /// Destroys only the pages that are still parented; hidePage detaches a page before
        /// destroying it, and the list is cleared in every case.
        /// </summary>
        public void ClearPages()
        {
            if (pages.Count == 0)
            {
                return;
            }

            foreach (var page in pages)
            {
                if (page.transform.parent != null)
                {
                    page.transform.parent = null;
                    Destroy(page.gameObject);
                }
            }
            pages.Clear();
            Resources.UnloadUnusedAssets();
        }

        private IEnumerator showPage(FOAbstractPage page)
        {
            page.transform.SetParent(pagesRoot, false);

            page.BeforeShow();

            // A null coroutine means the page has no in-animation, so AfterShow runs in the same
            // call.
            Coroutine coroutine = page.AnimateIn();
            if (coroutine != null)
            {
                yield return coroutine;
            }

            page.AfterShow();
        }

        private IEnumerator hidePage(FOAbstractPage page)
        {
            // A page that is already detached, for example one destroyed by ClearPages, is
            // skipped.
            if (page.transform.parent == null)
            {
                yield break;
            }
            page.BeforeHide();

            Coroutine coroutine = page.AnimateOut();
            if (coroutine != null)
            {
                yield return coroutine;
            }

            // Checked again after the animation because ClearPages may have destroyed the page
            // while it was animating out.
            if (page.transform.parent != null)
            {
                page.AfterHide();

                page.transform.parent = null;
                Destroy(page.gameObject);
            }

            if (pages.Count == 0)
            {
                pagesRoot.gameObject.SetActive(false);
            }

            // Waits one frame so that the Destroy has taken effect before unused assets are
            // unloaded.
            yield return null;
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Refreshes every page on the stack whenever a currency balance changes; the currency and
        /// amount are not used.
        /// </summary>
        private void onBalanceChanged(Currency currency, float amount)
        {
            foreach (var page in pages)
            {
                page.Refresh();
            }
        }

        /// <summary>
        /// Forward tweens from the collapsed to the opened height, and backward does the reverse.
        /// With pageHeight 1000, that is -792 to -149 and -149 to -792 over 0.2 seconds; the
        /// handler is passed to ValueChange.
        /// </summary>
        private void animatePage(bool forward, System.Action handler = null)
        {
            if (forward)
            {
                var start = -pageHeight + PageClosedHeight;
                ValueChange(start, PageOpenedHeight, PageCloseTime, delegate(float value)
                {
                    pagesRoot.sizeDelta = Vector2.up * value;
                }, handler);
            }
            else
            {
                var end = pageHeight - PageClosedHeight;
                ValueChange(PageOpenedHeight, -end, PageCloseTime, delegate(float value)
                {
                    pagesRoot.sizeDelta = Vector2.up * value;
                }, handler);
            }

        }

        /// <summary>
        /// Tweens from the opened height down to -pageHeight, for example from -149 to -1000. It
        /// always starts at the opened height, even when the panel was collapsed.
        /// </summary>
        private void animatePageClosing(System.Action handler = null)
        {
            ValueChange(PageOpenedHeight, -pageHeight, PageCloseTime, delegate(float value)
            {
                pagesRoot.sizeDelta = Vector2.up * value;
            }, handler);

        }

        /// <summary>
        /// The handler reaches ValueChange only when animate is true; a state set without animation
        /// never calls it, and neither does a repeated state.
        /// </summary>
        private void setPageState(PageState state, bool animate = false, System.Action handler = null)
        {
            if (currentState == state)
            {
                return;
            }
            currentState = state;

            switch (state)
            {
                case PageState.Expanded:
                    // Enabling the empty-area raycast here lets a tap outside the pages collapse
                    // or close the panel.
                    setViewCloseAreaEnabled(true);
                    if (animate)
                    {
                        animatePage(true, handler);
                    }
                    else
                    {
                        pagesRoot.sizeDelta = Vector2.up * PageOpenedHeight;
                    }
                        
                    if (FoodsOpenEvent != null)
                    {
                        FoodsOpenEvent(true);
                    }
                    break;
                case PageState.Collapsed:
                    setViewCloseAreaEnabled(false);
                    if (animate)
                    {
                        animatePage(false, handler);
                    }
                    else
                    {
                        // Jumps straight to the collapsed strip height, for example -792 when
                        // pageHeight is 1000.
                        pagesRoot.sizeDelta = Vector2.up * (-pageHeight + PageClosedHeight);
                    }

                    if (FoodsOpenEvent != null)
                    {
                        FoodsOpenEvent(false);
                    }
                    break;
                case PageState.None:
                    // Without animate, this case changes neither the size nor the handler.
                    setViewCloseAreaEnabled(false);
                    //sizeDelta will be setted inside animate page
                    if (animate)
                    {
                        animatePageClosing(handler);
                    }

                    if (FoodsOpenEvent != null)
                    {
                        FoodsOpenEvent(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Toggles only raycast targeting; the button stays enabled and visible, but taps pass
        /// through while this is false.
        /// </summary>
        private void setViewCloseAreaEnabled(bool value)
        {
            emptyAreaButton.targetGraphic.raycastTarget = value;
        }

        /// <summary>
        /// Loads only the fields that are still null, so a derived class can assign prefabs before
        /// calling the base. Pages and popups come from separate Resources folders.
        /// </summary>
        protected virtual void initializePrefabs()
        {
            if (promoPagePrefab == null)
            {
                promoPagePrefab = Resources.Load<FOPromoPage>(string.Format("Prefabs/FoodOrder/Pages/{0}", "FOPromoPage"));
            }
            if (foodCategoryPagePrefab == null)
            {
                foodCategoryPagePrefab = Resources.Load<FOFoodCategoryPage>(string.Format("Prefabs/FoodOrder/Pages/{0}", "FOFoodCategoryPage"));
            }
            if (foodSubCategoryPagePrefab == null)
            {
                foodSubCategoryPagePrefab = Resources.Load<FOFoodSubCategoryPage>(string.Format("Prefabs/FoodOrder/Pages/{0}", "FOFoodSubCategoryPage"));
            }
            if (foodsPagePrefab == null)
            {
                foodsPagePrefab = Resources.Load<FOFoodsPage>(string.Format("Prefabs/FoodOrder/Pages/{0}", "FOFoodsPage"));
            }
            if (checkPagePrefab == null)
            {
                checkPagePrefab = Resources.Load<FOCheckPage>(string.Format("Prefabs/FoodOrder/Pages/{0}", "FOCheckPage"));
            }
            if (foodDetailPagePrefab == null)
            {
                foodDetailPagePrefab = Resources.Load<FOFoodDetailPage>(string.Format("Prefabs/FoodOrder/Pages/{0}", "FOFoodDetailPage"));
            }
            if (foodEnlargedDetailPagePrefab == null)
            {
                foodEnlargedDetailPagePrefab = Resources.Load<FOFoodEnlargedDetailPage>(string.Format("Prefabs/FoodOrder/Pages/{0}", "FOFoodEnlargedDetailPage"));
            }
            if (orderCompletePagePrefab == null)
            {
                orderCompletePagePrefab = Resources.Load<FOOrderCompletePage>(string.Format("Prefabs/FoodOrder/Pages/{0}", "FOOrderCompletePage"));
            }
            if (suggestionPagePrefab == null)
            {
                suggestionPagePrefab = Resources.Load<FOSuggestionsPage>(string.Format("Prefabs/FoodOrder/Pages/{0}", "FOSuggestionsPage"));
            }
            if (milesPayPagePrefab == null)
            {
                milesPayPagePrefab = Resources.Load<FOMilesPayPage>(string.Format("Prefabs/FoodOrder/Pages/{0}", "FOMilesPayPage"));
            }
            if (unavailablePagePrefab == null)
            {
                unavailablePagePrefab = Resources.Load<FOUnavailablePage>(string.Format("Prefabs/FoodOrder/Pages/{0}", "FOUnavailablePage"));
            }
            
            if (spinnerPopupPrefab == null)
            {
                spinnerPopupPrefab = Resources.Load<FOSpinnerPopup>(string.Format("Prefabs/FoodOrder/Popups/{0}", "FOSpinnerPopup"));
            }
            if (alertPopupPrefab == null)
            {
                alertPopupPrefab = Resources.Load<FOAlertPopup>(string.Format("Prefabs/FoodOrder/Popups/{0}", "FOAlertPopup"));
            }
            if (confirmPopupPrefab == null)
            {
                confirmPopupPrefab = Resources.Load<FOConfirmPopup>(string.Format("Prefabs/FoodOrder/Popups/{0}", "FOConfirmPopup"));
            }
            if (orderCompletePopupPrefab == null)
            {
                orderCompletePopupPrefab = Resources.Load<FOOrderCompletePopup>(string.Format("Prefabs/FoodOrder/Popups/{0}", "FOOrderCompletePopup"));
            }
        }

        private void onEmptyAreaButtonClicked()
        {
            // Taps are ignored while a transaction flow is in progress.
            if (GALROREL.I.Flow.IsTransactionFlow)
            {
                return;
            }

            // On the promo page the tap does nothing.
            if (CurrentPage is FOPromoPage)
            {
                //Nothing to do, back arrow should stay invisible
            }
            else
            {
                // When the check holds orders, the user chooses: Ok opens the check, and No goes
                // back to the promo page when the promo panel is enabled, or closes the panel
                // otherwise.
                if (GALROREL.I.Foods.OrdersCount > 0)
                {
                    ShowConfirmPopup("You have items in Your Check. Would you like to finalize your order before collapsing the food menu?", "OK", "No, Thank you", delegate (FOConfirmPopup.Result result)
                    {
                        switch (result)
                        {
                            case FOConfirmPopup.Result.Ok:
                                ShowCheck();
                                break;
                            case FOConfirmPopup.Result.No:
                                if (GALROREL.I.Foods.IsPromoPanelEnabled)
                                {
                                    ShowPromo();
                                }
                                else
                                {
                                    CloseExpandedPage();
                                }
                                break;
                        }
                    }, "Proceed to Your Check?");
                }
                else
                {
                    // With no orders, the panel goes straight back to the promo page, or closes
                    // when the promo panel is disabled.
                    if (GALROREL.I.Foods.IsPromoPanelEnabled)
                    {
                        ShowPromo();
                    }
                    else
                    {
                        CloseExpandedPage();
                    }
                }
            }
        }

        private void onPanelOpened(bool value)
        {
            // Multi-touch is turned off while the panel is expanded and back on when it collapses
            // or closes.
            Input.multiTouchEnabled = !value;
        }

        protected override void Awake()
        {
            // Prefabs are loaded and the empty-area raycast is turned off before any page can be
            // shown; subscribing here ties every later state change to onPanelOpened.
            initializePrefabs();
            setViewCloseAreaEnabled(false);
            emptyAreaButton.onClick.AddListener(onEmptyAreaButtonClicked);
            FoodsOpenEvent += onPanelOpened;
        }

        protected override void Start()
        {
            // Measured once in Start, after layout, so any later resize of pagesRoot is not
            // reflected in the collapsed or closing heights.
            pageHeight = pagesRoot.rect.size.y;
        }
    }
}
