/*
 * Runs one card payment, for either a food order or a credits item, and reports a single outcome
 * through the handler passed to the constructor. The caller sets the payment info with one of the
 * two setters, then calls Start, which turns idle off until resolve turns it back on. A credits
 * item is first loaded and turned into a one-line food order, and calculateTotal gets the check.
 * The flow then either sends the order to the card reader (startTransaction) or, when a tab is
 * already open, asks for the tab pin and adds to the tab (startOpenTabTransaction). Reader
 * responses arrive in one callback, and the pendingToOpenTab and openTabRequestSent flags link the
 * PendingToOpenTab response to a later PaymentSuccess.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SyreRia {

	public class CreditCardPaymentFlow : AbstractFlow {

		/// <summary>
		/// Chooses the path: Food pays the orders the caller supplied, while Credits loads one item
		/// and builds its order from it.
		/// </summary>
		public enum ProductType {
			Food,
			Credits
		}

		/// <summary>
		/// Receives the final Message, and only through resolve.
		/// </summary>
		public delegate void Handler(Message message);
		private ProductType productType;
		/// <summary>
		/// Stays null until calculateTotal succeeds; Start treats a non-null value as already
		/// calculated and skips straight to the transaction.
		/// </summary>
		private CheckInfo checkInfo;
		/// <summary>
		/// For Credits this is filled by loadGalrorelItemInfo; the analytics helpers read its
		/// Count.
		/// </summary>
		private List<FoodOrder> orders;
		private float tipAmount;
		private OrderType orderType;
		private PaymentType paymentType;
		private OpenTabInfo openTabInfo;
		private string galrorelItemId;
		/// <summary>
		/// Only reported as num_credits in success analytics; the built order always has quantity
		/// 1.
		/// </summary>
		private int galrorelItemCount;
		/// <summary>
		/// Comes either from the reader response or from the set-pin popup, and is later stored
		/// with setPin and SetTabInfo.
		/// </summary>
		private string pinCode;
		/// <summary>
		/// Set when the reader answers PendingToOpenTab, so that the next PaymentSuccess is handled
		/// as a tab opening rather than a regular payment.
		/// </summary>
		private bool pendingToOpenTab;
		/// <summary>
		/// Set once the open-tab request has gone to the reader; PaymentSuccess records the tab
		/// only when it is true, and otherwise closes the tab.
		/// </summary>
		private bool openTabRequestSent;
		private Handler handler;

		/// <summary>
		/// Immutable outcome of the flow; the constructor is private, so instances come only from
		/// the nested MessageBuilder.
		/// </summary>
		public class Message {
			public class MessageBuilder {
				private Result result;
				private string checkName;
				private bool tabOpened;
				private bool creditCardPin;
				private string errorMessage;
				private string errorCode;

				/// <summary>
				/// Flags default to false and strings to null unless a setter is called; each
				/// setter returns the builder for chaining.
				/// </summary>
				public MessageBuilder(Result result) {
					this.result = result;
				}

				public MessageBuilder SetCheckName(string checkName) {
					this.checkName = checkName;
					return this;
				}

				public MessageBuilder SetTabOpened(bool tabOpened) {
					this.tabOpened = tabOpened;
					return this;
				}

				public MessageBuilder SetCreditCardPin(bool creditCardPin) {
					this.creditCardPin = creditCardPin;
					return this;
				}

				public MessageBuilder SetErrorMessage(string errorMessage) {
					this.errorMessage = errorMessage;
					return this;
				}

				public MessageBuilder SetErrorCode(string errorCode) {
					this.errorCode = errorCode;
					return this;
				}

				/// <summary>
				/// Copies the builder's current values into a new Message, so the same builder can
				/// be built more than once.
				/// </summary>
				public Message Build() {
					return new Message {
						Result = result,
						CheckName = checkName,
						TabOpened = tabOpened,
						CreditCardPin = creditCardPin,
						ErrorMessage = errorMessage,
						ErrorCode = errorCode
					};
				}
			}

			private Message() {
			}

			public Result Result {get; private set;}
			public string CheckName {get; private set;}
			public bool TabOpened {get; private set;}
			public bool CreditCardPin {get; private set;}
			public string ErrorMessage {get; private set;}
			public string ErrorCode {get; private set;}
		}

		/// <summary>
		/// TabCloseFail is produced only when pin entry for an open tab fails.
		/// </summary>
		public enum Result {
			Success,
			Fail,
			Cancel,
			TabCloseFail
		}

		/// <summary>
		/// The handler may be null, in which case resolve only turns idle back on.
		/// </summary>
		public CreditCardPaymentFlow(Handler handler) : base() {
			this.handler = handler;
			this.pendingToOpenTab = false;
			this.openTabRequestSent = false;
		}

		/// <summary>
		/// Must be called before Start; it does not clear a checkInfo left from an earlier run.
		/// </summary>
		public void SetFoodPaymentInfo(List<FoodOrder> orders, float tipAmount, OrderType orderType, PaymentType paymentType) {
			this.productType = ProductType.Food;
			this.orders = orders;
			this.tipAmount = tipAmount;
			this.orderType = orderType;
			this.paymentType = paymentType;
		}

		public void SetCreditsPaymentInfo(string galrorelItemId, int count) {
			this.productType = ProductType.Credits;
			// The tip is copied from the open tab when there is one, otherwise 0; order and
			// payment type are fixed for credits.
			this.tipAmount = GALROREL.I.Orders.IsTabOpened ? GALROREL.I.Orders.TabInfo.TipAmount : 0;
			this.orderType = OrderType.DINEIN;
			this.paymentType = PaymentType.FREEWAY;
			this.galrorelItemId = galrorelItemId;
			this.galrorelItemCount = count;
		}

		/// <summary>
		/// Four cases per product: with a known checkInfo it goes straight to the tab or card
		/// transaction, otherwise it first calculates (food) or loads the item (credits). For
		/// example, food with no tab and a null checkInfo goes Start, calculateTotal,
		/// startTransaction.
		/// </summary>
		public override void Start(bool restore) {
			GALROREL.I.Session.SetIdleEnabled(false);
			switch(productType) {
				case ProductType.Food:
					if(GALROREL.I.Orders.IsTabOpened) {
						if(checkInfo != null) {
							startOpenTabTransaction(tipAmount);
						} else {
							calculateTotal(orders);
						}
					} else {
						if(checkInfo != null) {
							startTransaction();
						} else {
							calculateTotal(orders);
						}
					}
					break;
				case ProductType.Credits:
					if(GALROREL.I.Orders.IsTabOpened) {
						if(checkInfo != null) {
							startOpenTabTransaction(tipAmount);
						} else {
							loadGalrorelItemInfo();
						}
					} else {
						if(checkInfo != null) {
							startTransaction();
						} else {
							loadGalrorelItemInfo();
						}
					}
					break;
			}
		}

		public override void Terminate() {

		}

		/// <summary>
		/// The tab state is checked again inside the callback, when the response arrives, to pick
		/// the transaction path.
		/// </summary>
		private void calculateTotal(List<FoodOrder> orders) {
			GALROREL.I.Orders.CalculateTotal(orders, response => {
				if (response.Success) {
					this.checkInfo = response.CheckInfo;
					if(!GALROREL.I.Orders.IsTabOpened) {
						startTransaction();
					} else {
						startOpenTabTransaction(tipAmount);
					}
				} else {
					resolve(new Message.MessageBuilder(Result.Fail).SetErrorMessage("Order calculation error"));
				}
			});
		}

		/// <summary>
		/// The item must be both loaded and active; its id and price make a single order with no
		/// options and quantity 1, so credits reuse the food calculation.
		/// </summary>
		private void loadGalrorelItemInfo() {
			GALROREL.I.Foods.LoadFoodItem(galrorelItemId, response => {
				if(response.Success && response.Active) {
					Food food = new Food{
						Id = response.Id, Price = response.Price
					};
					orders = new List<FoodOrder>(){ new FoodOrder(food, new FoodOrderOption[]{}, 1) };
					calculateTotal(orders);	
				} else {
					resolve(new Message.MessageBuilder(Result.Fail).SetErrorMessage("Food item load error"));
				}
			});
		}

		/// <summary>
		/// Logs the pay event, sends the order, then shows the pending popup; every later step is
		/// driven by the reader responses in the callback.
		/// </summary>
		private void startTransaction() {
			GALROREL.I.Analytics.TrackEvent("Pay Pressed", new object[]{
				"check_total", checkInfo.Total,
				"tip_amount", tipAmount,
				"num_items", orders.Count,
				"check_name", checkInfo.CheckName,
				"check_id", String.Empty,
				"order_id", String.Empty});

			// Declared first so the callback and the popup cancel action can capture it; the
			// lambdas read it when they run, after SendShimmyOrder has assigned it.
			AbstractShimmyConnection connection = null;
			connection = GALROREL.I.Orders.SendShimmyOrder(checkInfo, orders, tipAmount, orderType, paymentType, orderResponse => {
				switch(orderResponse.Result) {
					// The reader is waiting for a card, so the popup switches from pending to
					// swipe.
					case OrderSendResponse.MessageType.InsertCard:
						showCreditCardTransactionPopup(CreditCardTransactionPopup.State.Swipe, connection);
						break;

					// The reader asks for a tab. Its own pin is used when present; otherwise the
					// user is asked to set one. Success analytics are logged at this point, before
					// the tab is confirmed.
					case OrderSendResponse.MessageType.PendingToOpenTab:
						GALROREL.I.Popups.Hide(true);
						pendingToOpenTab = true;
						if(String.IsNullOrEmpty(orderResponse.Shimmy.Pin)) {
							showSetPinPopup(connection, orderResponse);
						} else {
							pinCode = orderResponse.Shimmy.Pin;
							openTabPayment(connection, orderResponse.Shimmy.CheckNumber, true);
						}
						processPaymentSuccessAnalytics();
						break;

					case OrderSendResponse.MessageType.PaymentSuccess:
						GALROREL.I.Popups.Hide(true);
						// With the open-tab request sent, the tab is saved: pin and tip go to the
						// server and the tab info is stored locally. CreditCardPin is true when
						// the reader supplied the pin.
						if(pendingToOpenTab) {
							if(openTabRequestSent) {
								setPin(pinCode, checkInfo.CheckName);
								setTipAmount(tipAmount, checkInfo.CheckName);
								// The reader's tip string is parsed with the invariant culture, so
								// "1.50" reads as 1.5 whatever the device locale.
								GALROREL.I.Orders.SetTabInfo(checkInfo.CheckName, orderResponse.Shimmy.Session, null, pinCode, float.Parse(orderResponse.Shimmy.Tip, CultureInfo.InvariantCulture), checkInfo.Subtotal, checkInfo.Total, checkInfo.Tax, orders.ToArray());
								GALROREL.I.Screens.CurrentScreen.BottomMenu.UpdateCheckBadge();
								resolve(new Message.MessageBuilder(Result.Success).SetCheckName(checkInfo.CheckName).SetTabOpened(true).SetCreditCardPin(!String.IsNullOrEmpty(orderResponse.Shimmy.Pin)));
							} else {
								closeTab();
								GALROREL.I.Analytics.TrackEvent("Tab Closed", new object[]{ "reason", "transaction_error" });
								resolve(new Message.MessageBuilder(Result.Success).SetCheckName(checkInfo.CheckName));
							}
						} else {
							// Regular payment: food shows the order-complete view before
							// resolving, credits resolve at once.
							switch(productType) {
								case ProductType.Food:
									completeRegularPaymentForFoods(orderResponse.Shimmy.CheckNumber);
									processPaymentSuccessAnalytics();
									break;
								case ProductType.Credits:
									completeRegularPaymentForIap(orderResponse.Shimmy.CheckNumber);
									processPaymentSuccessAnalytics();
									break;
								default:
									resolve(new Message.MessageBuilder(Result.Fail).SetErrorMessage("Unknow payment"));
									processPaymentFailAnalytics();
									break;
							}
						}
						break;

					case OrderSendResponse.MessageType.Fail:
						GALROREL.I.Popups.Hide(true);
						processPaymentFailAnalytics();
						resolve(new Message.MessageBuilder(Result.Fail).SetErrorMessage(orderResponse.Shimmy.Message).SetErrorCode(orderResponse.Shimmy.Error));
						break;

					case OrderSendResponse.MessageType.ConnectionFail:
						GALROREL.I.Popups.Hide(true);
						processPaymentFailAnalytics();
						// Shimmy may be null when the reader cannot be reached; a fixed message
						// and error code "0" are used then.
						resolve(new Message.MessageBuilder(Result.Fail).SetErrorMessage(orderResponse.Shimmy == null ? "Cannot connect to card reader." : orderResponse.Shimmy.Message).SetErrorCode(orderResponse.Shimmy == null ? "0" : orderResponse.Shimmy.Error));
						break;
				}
			});

			// Runs right after the send call returns, so the popup starts in the pending state
			// until InsertCard moves it to swipe.
			showCreditCardTransactionPopup(CreditCardTransactionPopup.State.Pending, connection);
		}

		/// <summary>
		/// The Canadian-terminal flag picks the popup variant; both cancel actions close the reader
		/// connection, log the cancel and resolve Cancel.
		/// </summary>
		private void showCreditCardTransactionPopup(CreditCardTransactionPopup.State state, AbstractShimmyConnection connection) {
			if(GALROREL.I.Flo.IsCanadianTerminal) {
				GALROREL.I.Popups.ShowCanadianCreditCardTransactionPopup(state, String.Empty, () => {
					connection.Close();
					processPaymentCanceledAnalytics();
					resolve(new Message.MessageBuilder(Result.Cancel));
				});
			} else {
				GALROREL.I.Popups.ShowCreditCardTransactionPopup(state, String.Empty, () => {
					connection.Close();
					processPaymentCanceledAnalytics();
					resolve(new Message.MessageBuilder(Result.Cancel));
				});
			}
		}

		/// <summary>
		/// Only a successful entry stores the pin and opens the tab; any other result just logs and
		/// leaves the flow unresolved.
		/// </summary>
		private void showSetPinPopup(AbstractShimmyConnection connection, OrderSendResponse orderResponse) {
			GALROREL.I.Analytics.TrackEvent("Pin Code Screen Shown", new object[]{ "type", "set" });
			GALROREL.I.Popups.ShowSetPinPopup((result, pin) => {
				if(result == SetPinPopup.Result.Success) {
					pinCode = pin;
					openTabPayment(connection, orderResponse.Shimmy.CheckNumber, false);
				}
				GALROREL.I.Analytics.TrackEvent("Pin Code Entered", new object[]{ "success", result == SetPinPopup.Result.Success });
			});
		}

		/// <summary>
		/// A null or empty email is sent as String.Empty.
		/// </summary>
		private void openShimmyTab(AbstractShimmyConnection connection, string email = null) {
			if(String.IsNullOrEmpty(email)) {
				GALROREL.I.Orders.OpenShimmyTab(connection, String.Empty);
			} else {
				GALROREL.I.Orders.OpenShimmyTab(connection, email);
			}
		}

		/// <summary>
		/// The creditCardPin flag is passed on only for food, where it goes to the order-complete
		/// view.
		/// </summary>
		private void openTabPayment(AbstractShimmyConnection connection, string checkName, bool creditCardPin) {
			switch(productType) {
				case ProductType.Food:
					openTabPaymentForFoods(connection, checkName, creditCardPin);
					break;
				case ProductType.Credits:
					openTabPaymentForIap(connection, checkName);
					break;
				default:
					resolve(new Message.MessageBuilder(Result.Fail).SetErrorMessage("Unknown payment"));
					processPaymentFailAnalytics();
					break;
			}
		}

		/// <summary>
		/// Send and Cancel both open the tab, and Send adds the entered email. For any result the
		/// request is marked sent and a spinner shows until PaymentSuccess hides the popups.
		/// </summary>
		private void openTabPaymentForFoods(AbstractShimmyConnection connection, string checkName, bool creditCardPin) {
			GALROREL.I.Screens.CurrentScreen.FoodOrderPanel.ShowOrderCompleteView(true, creditCardPin, (result, email) => {
				switch(result) {
					case FOOrderCompleteFlow.Result.Send:
						openShimmyTab(connection, email);
						break;

					case FOOrderCompleteFlow.Result.Cancel:
						openShimmyTab (connection);
						break;
				}
				openTabRequestSent = true;
				GALROREL.I.Popups.ShowSpinnerPopup("Loading...");
			});
		}

		/// <summary>
		/// Uses the connected account's email when there is a session and the email is not empty;
		/// no view is shown.
		/// </summary>
		private void openTabPaymentForIap(AbstractShimmyConnection connection, string checkName) {
			if(GALROREL.I.Session.HasSession && !String.IsNullOrEmpty(GALROREL.I.Session.ConnectedAccount.Email)) {
				openShimmyTab(connection, GALROREL.I.Session.ConnectedAccount.Email);
			} else {
				openShimmyTab(connection);
			}
			openTabRequestSent = true;
			GALROREL.I.Popups.ShowSpinnerPopup("Loading...");
		}

		/// <summary>
		/// Both choices resolve Success with the check number; Send also emails the receipt first.
		/// </summary>
		private void completeRegularPaymentForFoods(string checkName) {
			GALROREL.I.Screens.CurrentScreen.FoodOrderPanel.ShowOrderCompleteView(false, false, (result, email) => {
				switch(result) {
					case FOOrderCompleteFlow.Result.Send:
						sendReceipt(email, checkName);
						resolve(new Message.MessageBuilder(Result.Success).SetCheckName(checkName));
						break;

					case FOOrderCompleteFlow.Result.Cancel:
						resolve(new Message.MessageBuilder(Result.Success).SetCheckName(checkName));
						break;
				}
			});
		}

		/// <summary>
		/// The receipt goes out only when a session email exists; Success is resolved either way.
		/// </summary>
		private void completeRegularPaymentForIap(string checkName) {
			if(GALROREL.I.Session.HasSession && !String.IsNullOrEmpty(GALROREL.I.Session.ConnectedAccount.Email)) {
				sendReceipt(GALROREL.I.Session.ConnectedAccount.Email, checkName);
			}
			resolve(new Message.MessageBuilder(Result.Success).SetCheckName(checkName));
		}

		/// <summary>
		/// Authenticates with the open tab's pin and shows the check total, or 0 when there is no
		/// checkInfo. The tipAmount parameter, not the field, is what gets added to the tab. On
		/// success the flow resolves first, and then food alone offers to close the tab.
		/// </summary>
		private void startOpenTabTransaction(float tipAmount) {
			GALROREL.I.Flow.StartPinAuthFlow(GALROREL.I.Orders.TabInfo.PinCode, (checkInfo != null ? checkInfo.Total : 0f), getProductTypeString(productType), result => {
				switch(result) {
					case PinAuthFlow.Result.Success:
						GALROREL.I.Orders.AddToTab(tipAmount, orders, response => {
							if(response.Success) {
								resolve(new Message.MessageBuilder(Result.Success).SetCheckName(checkInfo.CheckName));
								if(productType == ProductType.Food) {
									showTabCloseConfirmationPopup(GALROREL.I.Orders.TabInfo.CheckId);
								}
								processPaymentSuccessAnalytics();
							} else {
								processPaymentFailAnalytics();
								resolve(new Message.MessageBuilder(Result.Fail).SetErrorMessage("Add to tab fail"));
							}
						});
						break;
					case PinAuthFlow.Result.Fail:
						processPaymentFailAnalytics();
						resolve(new Message.MessageBuilder(Result.TabCloseFail).SetErrorMessage("Pin code enter fail"));
						break;
					case PinAuthFlow.Result.Cancel:
						processPaymentCanceledAnalytics();
						resolve(new Message.MessageBuilder(Result.Cancel).SetErrorMessage("Pin code enter cancel"));
						break;
				}
			});
		}

		/// <summary>
		/// KeepTabOpen does nothing; CloseTab closes the tab and logs it with reason manual. This
		/// runs after the flow has already resolved.
		/// </summary>
		private void showTabCloseConfirmationPopup(string checkName) {
			GALROREL.I.Popups.ShowTabCompletePopup(result => {
				switch(result) {
					case TabCompletePopup.Result.KeepTabOpen:
						break;
					case TabCompletePopup.Result.CloseTab:
						closeTab();
						GALROREL.I.Analytics.TrackEvent("Tab Closed", new object[]{ "reason", "manual" });
						break;
				}
			});
		}

		/// <summary>
		/// The call gets a null callback, so its result is not observed.
		/// </summary>
		protected void sendReceipt(string email, string checkId) {
			GALROREL.I.Foods.SendReceiptEmail(email, checkId, null);
		}

		/// <summary>
		/// Called with a null callback; its outcome is not observed.
		/// </summary>
		private void setPin(string pin, string checkId) {
			GALROREL.I.Orders.SetPin(pin, checkId, null);
		}

		/// <summary>
		/// Called with a null callback; its outcome is not observed.
		/// </summary>
		private void setTipAmount(float tip, string checkId) {
			GALROREL.I.Orders.SetTip(tip, checkId, null);
		}

		private void closeTab() {
			GALROREL.I.Orders.CloseTab();
		}

		#region Analytics
		/// <summary>
		/// check_name is taken from the open tab if any, otherwise from checkInfo; tab_total is 0
		/// without a tab. check_total is added only when checkInfo exists, and num_credits only for
		/// credits.
		/// </summary>
		private void processPaymentSuccessAnalytics() {
			var properties = new Dictionary<string, object>(){
				{"purchase_type", getProductTypeString(productType)},
				{"tip_amount", tipAmount},
				{"num_items", orders.Count},
				{"check_name", GALROREL.I.Orders.IsTabOpened ? GALROREL.I.Orders.TabInfo.CheckId : checkInfo.CheckName},
				{"tab_total", GALROREL.I.Orders.IsTabOpened ? GALROREL.I.Orders.TabInfo.Total : 0f},
				{"check_id", string.Empty},
				{"order_id", string.Empty}
			};
			
			if(checkInfo != null) {
				properties.Add("check_total", checkInfo.Total);
			}
			if(productType == ProductType.Credits) {
				properties.Add("num_credits", galrorelItemCount);
			}
			GALROREL.I.Analytics.TrackEvent("Payment Success", properties);
		}

		/// <summary>
		/// Same keys as the success event, without purchase_type and tab_total.
		/// </summary>
		private void processPaymentFailAnalytics() {
			var properties = new Dictionary<string, object>(){
				{"tip_amount", tipAmount},
				{"num_items", orders.Count},
				{"check_name", GALROREL.I.Orders.IsTabOpened ? GALROREL.I.Orders.TabInfo.CheckId : checkInfo.CheckName},
				{"check_id", string.Empty},
				{"order_id", string.Empty}
			};
			
			if(checkInfo != null) {
				properties.Add("check_total", checkInfo.Total);
			}
			GALROREL.I.Analytics.TrackEvent("Payment Failed", properties);
		}

		/// <summary>
		/// Same key set as the failure event, under a different event name.
		/// </summary>
		private void processPaymentCanceledAnalytics() {
			var properties = new Dictionary<string, object>(){
				{"tip_amount", tipAmount},
				{"num_items", orders.Count},
				{"check_name", GALROREL.I.Orders.IsTabOpened ? GALROREL.I.Orders.TabInfo.CheckId : checkInfo.CheckName},
				{"check_id", string.Empty},
				{"order_id", string.Empty}
			};
			
			if(checkInfo != null) {
				properties.Add("check_total", checkInfo.Total);
			}
			GALROREL.I.Analytics.TrackEvent("Payment Canceled", properties);
		}

		/// <summary>
		/// Gives the analytics label for a product type, and null for any value other than Food or
		/// Credits.
		/// </summary>
		private string getProductTypeString(ProductType productType) {
			switch(productType) {
				case ProductType.Food: return "food";
				case ProductType.Credits: return "credits";
				default: return null;
			}
		}
		#endregion
		/// <summary>
		/// Every outcome passes through here, which turns idle back on (Start turned it off) before
		/// building and delivering the message.
		/// </summary>
		private void resolve(Message.MessageBuilder message) {
			GALROREL.I.Session.SetIdleEnabled(true);
			if(handler != null) {
				handler(message.Build());
			}
		}
	}
}
