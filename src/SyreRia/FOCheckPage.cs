/*
 * Shows the check for a food order, with a list of ordered items and a panel holding subtotal,
 * tax, tab totals and tip, and turns user actions into Result messages. Initialize stores the
 * orders and the open tab, creates both views from prefabs, and requests a price calculation whose
 * response fills the info view. Item changes, info-view actions and button clicks all go through
 * setResult. setResult builds a Message, passes it to the optional handler, and hides the page
 * unless the handler returns false. Each accepted change to an item count requests a new
 * calculation.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia {
    public class FOCheckPage : FOAbstractPage {
        [SerializeField] private Button backButton;
        [SerializeField] private Button closeAreaButton;
        [SerializeField] private Transform checkItemsContent;
        [SerializeField] private Transform checkInfoContent;
        [SerializeField] private Image blurredArea;
        [SerializeField] private Button addToTabButton;

        /// <summary>
        /// Receives each result message; returning true lets the page hide itself, and returning
        /// false keeps it open.
        /// </summary>
        public delegate bool Handler(Message message);
        public enum Result {
            Back,
            ChangeOrder,
            TabPayment,
            RegularPayment,
            GratuityChange,
            CloseTab,
            NotYourTab,
            Close
        }

        /// <summary>
        /// An immutable result passed to the handler; the constructor and setters are private, so
        /// only MessageBuilder can create and fill one.
        /// </summary>
        public class Message {
            public Result Result { get; private set; }
            public FOCheckPage CheckPage { get; private set; }
            public string CheckName { get; private set; }
            public FoodOrder Order { get; private set; }
            /// <summary>
            /// Count and Order are always set together by SetOrder; for ChangeOrder they carry the
            /// item and its new quantity.
            /// </summary>
            public int Count { get; private set; }
            public float TipAmount { get; private set; }
            public bool CarryOut { get; private set; }

            private Message() {
            }

            /// <summary>
            /// Fields left unset keep their defaults in the built Message: Count 0, TipAmount 0,
            /// CarryOut false, and null references.
            /// </summary>
            public class MessageBuilder {
                Result result;
                FOCheckPage checkPage;
                string checkName;
                FoodOrder order;
                int count;
                float tipAmount;
                bool carryOut;

                public MessageBuilder(Result result) {
                    this.result = result;
                }

                public MessageBuilder SetCheckPage(FOCheckPage checkPage) {
                    this.checkPage = checkPage;
                    return this;
                }

                public MessageBuilder SetCheckName(string checkName) {
                    this.checkName = checkName;
                    return this;
                }

                public MessageBuilder SetOrder(FoodOrder order, int count) {
                    this.order = order;
                    this.count = count;
                    return this;
                }

                public MessageBuilder SetTipAmount(float tipAmount) {
                    this.tipAmount = tipAmount;
                    return this;
                }

                public MessageBuilder SetCarryOut(bool carryOut) {
                    this.carryOut = carryOut;
                    return this;
                }

                public Message Build() {
                    return new Message { Result = result, CheckPage = checkPage, CheckName = checkName, Order = order, Count = count, TipAmount = tipAmount, CarryOut = carryOut };
                }
            }
        }

        private Handler handler;
        private FOCheckItemsView checkItemsView;
        private FOCheckInfoView checkInfoView;
        private FoodOrder[] foodOrders;
        private OpenTabInfo openTabInfo;
        /// <summary>
        /// True only when Initialize received a non-null open tab; it decides whether the
        /// add-to-tab button is shown and whether the tip percent is derived from the tab.
        /// </summary>
        private bool hasTabOrders;

        public void Initialize(FoodOrder[] foodOrders, OpenTabInfo openTabInfo, int earnTokens, int earnRps, Handler handler = null) {
            this.handler = handler;
            this.foodOrders = foodOrders;
            this.openTabInfo = openTabInfo;
            this.hasTabOrders = openTabInfo != null;

            // With no open tab, the add-to-tab button's parent is hidden entirely; with a tab, the
            // button is enabled only if there are orders.
            addToTabButton.transform.parent.gameObject.SetActive(hasTabOrders);
            setAddToTabButtonEnabled(foodOrders != null && foodOrders.Length > 0);

            // The views must exist before calculateOrder runs, because its callback writes into
            // checkInfoView.
            initializeViews();
            calculateOrder();
        }

        public void CalculateOrder() {
            calculateOrder();
        }

        private void initializeViews() {
            FOCheckItemsView checkItemsViewPrefab = Resources.Load<FOCheckItemsView>("Prefabs/FoodOrder/Views/FOCheckItemsView");
            checkItemsView = Instantiate(checkItemsViewPrefab);
            checkItemsView.transform.SetParent(checkItemsContent, false);
            // The items view gets the new orders and, if a tab is open, the tab's existing orders;
            // it reports its events to onFoodChange.
            checkItemsView.Initialize(foodOrders, openTabInfo != null ? openTabInfo.Orders : null, onFoodChange);

            FOCheckInfoView checkInfoViewPrefab = Resources.Load<FOCheckInfoView>("Prefabs/FoodOrder/Views/FOCheckInfoView");
            checkInfoView = Instantiate(checkInfoViewPrefab);
            checkInfoView.transform.SetParent(checkInfoContent, false);
            // The second argument is true only for a non-null, empty order array; a null array
            // passes false.
            checkInfoView.Initialize(openTabInfo, foodOrders != null && foodOrders.Length == 0, onCheckInfoViewResult);
        }

        private void setAddToTabButtonEnabled(bool value) {
            addToTabButton.interactable = value;
            // The label is also tinted, white when enabled and gray when disabled.
            addToTabButton.GetComponentInChildren<Text>().color = value ? Color.white : Color.gray;
        }

        /// <summary>
        /// Add-to-tab and the info view's close button are kept opposite: enabling one disables the
        /// other.
        /// </summary>
        private void setTabButtonsEnabled(bool value) {
            setAddToTabButtonEnabled(value);
            checkInfoView.SetCloseButtonEnabled(!value);
        }

        private void showMaxItemAlert() {
            panel.ShowAlertPopup("You're allowed to order up to a maximum of 5 of each item", null, "Message");
        }

        private void calculateOrder() {
            panel.CalculateOrder((response) => {
                // Unity reports a destroyed component as equal to null, so the callback does
                // nothing if the page was destroyed while the request was pending.
                if (this!= null) {
                    if (response.Success) {
                        // The totals come from a second asynchronous call over the current orders;
                        // the info view is updated only when that call returns.
                        GALROREL.I.Orders.CalculateTippableTotal(GALROREL.I.Foods.Orders, (tabTotal, orderTotal) => {
                            checkInfoView.SetCheckInfo(response.CheckInfo.Subtotal, response.CheckInfo.Tax, tabTotal, orderTotal);

                            // The tippable amount excludes this check's subtotal; for example, tab
                            // 40, order 20 and subtotal 20 give 40.
                            float tippableTotal = tabTotal + orderTotal - response.CheckInfo.Subtotal;

                            if (hasTabOrders && tippableTotal > 0) {
                                // Shows the tab's existing tip as a percent of that amount,
                                // truncated to an integer; a tip of 7 on 40 gives 17.5, shown as
                                // 17.
                                float tipPercentage = openTabInfo.TipAmount / tippableTotal * 100f;
                                checkInfoView.SetTipPercent((int)tipPercentage);
                            } else {
                                // Without a tab, or with nothing tippable, the default of 18
                                // percent is shown.
                                checkInfoView.SetTipPercent(18);
                            }
                        });

                    } else {
                        // A failed calculation is treated as a closed tab: the page reports Close
                        // and hides unless the handler returns false.
                        panel.ShowAlertPopup("For security reasons we closed the tab. You can proceed to place a new order and optionally start a new tab.", null, "Alert");
                        setResult(new Message.MessageBuilder(Result.Close));
                    }
                }
            });
        }

        private void onCheckInfoViewResult(FOCheckInfoView.Result result, float totalGratuity, float tabGratuity) {
            switch(result) {
                case FOCheckInfoView.Result.PlaceOrder:
                    // Place-order is reported only when at least one current order exists;
                    // otherwise the click is ignored.
                    if (GALROREL.I.Foods.OrdersCount > 0) {
                        // The tip is read from the view's TotalGratuity property, not from the
                        // totalGratuity argument.
                        setResult(new Message.MessageBuilder(Result.RegularPayment).SetCarryOut(checkInfoView.CarryOut).SetTipAmount(checkInfoView.TotalGratuity));
                    }
                    break;
                case FOCheckInfoView.Result.GratuityChange:
                    // For a gratuity change, only the tab gratuity is passed on.
                    setResult(new Message.MessageBuilder(Result.GratuityChange).SetTipAmount(tabGratuity));
                    break;
                case FOCheckInfoView.Result.CloseTab:
                    setResult(new Message.MessageBuilder(Result.CloseTab));
                    break;
            }
        }

        private void onFoodChange(FOCheckItemsView.Result result, FOCheckFoodItem item, FoodOrder order, int count) {
            switch(result) {
                case FOCheckItemsView.Result.Add:
                    // A count above 5 is clamped back to 5 in the row and an alert is shown; in
                    // that case no ChangeOrder is sent and no recalculation is requested.
                    if (count > 5) {
                        item.SetOrderCount(5);
                        showMaxItemAlert();
                    } else {
                        setResult(new Message.MessageBuilder(Result.ChangeOrder).SetOrder(order, count));
                        calculateOrder();
                    }
                    // Runs in both branches, so the tab buttons always follow whether any orders
                    // remain.
                    setTabButtonsEnabled(GALROREL.I.Foods.OrdersCount > 0);
                    break;

                case FOCheckItemsView.Result.NotYourTab:
                    setResult(new Message.MessageBuilder(Result.NotYourTab));
                    break;
            }
        }

        private void onBackButtonClicked() {
            setResult(new Message.MessageBuilder(Result.Back));
        }

        private void onAddToTabButtonClicked() {
            // As with place-order, the tip and carry-out flag are taken from the info view's
            // current state.
            setResult(new Message.MessageBuilder(Result.TabPayment).SetCarryOut(checkInfoView.CarryOut).SetTipAmount(checkInfoView.TotalGratuity));
        }

        private void setResult(Message.MessageBuilder message) {
            // Without a handler the page always hides; the builder receives a reference to this
            // page only when a handler will see the message.
            bool shouldHide = true;
            if (handler != null) {
                message.SetCheckPage(this);
                shouldHide = handler(message.Build());
            }

            if (shouldHide) {
                Hide();
            }
        }

        public override void BeforeHide() {
            // Fades the blurred background from opaque white to fully transparent over 0.15
            // seconds; AfterShow runs the same fade in reverse.
            ValueChange(1f, 0f, 0.15f, (t) => {
                blurredArea.color = Color.Lerp(new Color(1f, 1f, 1f, 0f), Color.white, t);
            }, null);
        }

        public override void AfterShow() {
            ValueChange(0f, 1f, 0.15f, (t) => {
                blurredArea.color = Color.Lerp(new Color(1f, 1f, 1f, 0f), Color.white, t);
            }, null);
        }

        private void Start() {
            // Tapping outside the content acts the same as Back.
            backButton.onClick.AddListener(onBackButtonClicked);
            addToTabButton.onClick.AddListener(onAddToTabButtonClicked);
            closeAreaButton.onClick.AddListener(onBackButtonClicked);
        }
    }
}
