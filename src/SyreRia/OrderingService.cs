/*
 * Handles food orders, an open tab and card-swiper payments by sending requests to the ordering
 * backend and to a swiper connection. Papi and tab requests go through Flo.Call with the same
 * three X_REST headers, built again for each call, and pass their typed response to an optional
 * callback. The tabInfo field is the only shared state: LoadTabInfo fills it through SetTabInfo,
 * CloseTab clears it, and IsTabOpened, AddToTab and CalculateTippableTotal read it. Outgoing items
 * are built by createOrderItems, and tab items coming back are rebuilt by parseOrders. Tab loading
 * at session start is wired in Initialize only when IsAirport is set, and it runs only when both
 * the open-tab and in-game food ordering settings are on.
 */
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

namespace SyreRia
{
  /// <summary>
  /// Provides user interections with Point of Sale.
  /// </summary>
  public class OrderingService : AbstractGalrorelService
  {
    #region Delegates
    public delegate void AddToCheckDelegate(AddToCheckResponse response);
    public delegate void CloseCheckDelegate(CloseCheckResponse response);
    public delegate void OrderCalculateDelegate(CalculateOrderResponse response);
    public delegate void OrderSendDelegate(OrderSendResponse response);
    public delegate void PapiOrderCloseDelegate(PapiOrderCloseResponse response);
    public delegate void PapiOrderSendDelegate(PapiOrderAddResponse response);
    public delegate void SetPinDelegate(SetPinResponse response);
    public delegate void SetTipAmountDelegate(SetTipAmountResponse response);
    public delegate void TabStatusCheckDelegate(TabStatusCheckResponse response);
    public delegate void TippableTotalDelegate(float tabTotal, float orderTotal);
    #endregion


    #region Private fields
    /// <summary>
    /// Holds the current open tab, or null when no tab is open; IsTabOpened and every tab method
    /// test this field.
    /// </summary>
    private OpenTabInfo tabInfo;
    #endregion


    #region Public properties
    public OpenTabInfo TabInfo
    {
      get { return tabInfo; }
    }

    /// <summary>
    /// Indicates if an open tab is active.
    /// </summary>
    /// <value>
    /// {True} if an open tab is active, otherwise - {False}.
    /// </value>
    public bool IsTabOpened
    {
      get { return TabInfo != null; }
    }
    #endregion


    #region Constructors
    public OrderingService()
    {
    }
    #endregion


    #region Public methods
    public override void Initialize()
    {
      // The subscription is made once, here, so if IsAirport is false when Initialize runs, no
      // session start will ever load the tab.
      if (GALROREL.I.IsAirport)
      {
        GALROREL.I.Session.OnSessionStart += onSessionStarted;
      }
    }

    /// <summary>
    /// Sends a papi order to a server.
    /// </summary>
    /// <param name="order">
    /// An order that must be sent.
    /// </param>
    public void SendPapiOrder(PapiOrderDetails order, PapiOrderSendDelegate handler)
    {
      // Each request method here repeats these three header entries, so a change to them has to be
      // made in every method.
      Dictionary<string, string> headersGet = new Dictionary<string,string>();
      headersGet["X_REST_UID"] = GALROREL.I.Platform.AppInfo.DeviceSerial;
      headersGet["X_REST_USERNAME"] = "GALROREL-iPad";
      headersGet["X_REST_PASSWORD"] = "<PAPI_PASSWORD>";
      
	  // The response is not checked here; success handling is left to the caller's handler, which
	  // may be null.
	  GALROREL.I.Flo.Call<PapiOrderAddResponse>(
		GALROREL.I.Flo.PapiUrl + "/add/",
		order,
		null,
		null,
		headersGet,
		(PapiOrderAddResponse papiOrderAddResponse) =>
		{
          if (handler != null)
          {
            handler(papiOrderAddResponse);
          }
        });
    }

    public void ClosePapiOrder(PapiOrderCloseInfo info, PapiOrderCloseDelegate handler)
    {
      Dictionary<string, string> headersGet = new Dictionary<string,string>();
      headersGet["X_REST_UID"] = GALROREL.I.Platform.AppInfo.DeviceSerial;
      headersGet["X_REST_USERNAME"] = "GALROREL-iPad";
      headersGet["X_REST_PASSWORD"] = "<PAPI_PASSWORD>";

      // Posts to the same closecheck endpoint as closeCheck, but with a PapiOrderCloseInfo payload
      // supplied by the caller.
      GALROREL.I.Flo.Call<PapiOrderCloseResponse>(
        GALROREL.I.Flo.PapiUrl + "/closecheck/",
        info,
        null,
        null,
        headersGet,
        (PapiOrderCloseResponse papiOrderCloseResponse) =>
        {
          if (handler != null)
          {
            handler(papiOrderCloseResponse);
          }
        });
    }
    
    /// <summary>
    /// Attempts to check an approximate order value.
    /// </summary>
    /// <param name="orders">
    /// Orders on turn that must be checked.
    /// </param>
    /// <param name="handler">
    /// A method that must be called after a server response is received.
    /// </param>
    public void CalculateTotal(List<FoodOrder> orders, OrderCalculateDelegate handler)
    {
      Dictionary<string, string> headersGet = new Dictionary<string,string>();
      headersGet["X_REST_UID"] = GALROREL.I.Platform.AppInfo.DeviceSerial;
      headersGet["X_REST_USERNAME"] = "GALROREL-iPad";
      headersGet["X_REST_PASSWORD"] = "<PAPI_PASSWORD>";
	
      // Only the item list is set on the payload; createOrderItems turns each FoodOrder into one
      // item, with its options as modifiers.
      PapiFoodOrderDetails order = new PapiFoodOrderDetails();
      order.Items = createOrderItems(orders);

      GALROREL.I.Flo.Call<CalculateOrderResponse>(
        GALROREL.I.Flo.PapiUrl + "/calculateTotal/",
        order,
        null,
        null,
        headersGet,
        (CalculateOrderResponse response) =>
        {
          if (handler != null)
          {
            handler(response);
          }
        });
    }

    /// <summary>
    /// Reason is sent empty and User is fixed, so only tipAmount and checkId change from call to
    /// call.
    /// </summary>
    public void SetTip(float tipAmount, string checkId, SetTipAmountDelegate handler = null)
    {
      Dictionary<string, string> headersGet = new Dictionary<string, string>();
      headersGet["X_REST_UID"] = GALROREL.I.Platform.AppInfo.DeviceSerial;
      headersGet["X_REST_USERNAME"] = "GALROREL-iPad";
      headersGet["X_REST_PASSWORD"] = "<PAPI_PASSWORD>";

      PapiTipDetails payload = new PapiTipDetails();
      payload.CheckId = checkId;
      payload.Reason = string.Empty;
      payload.TipAmount = tipAmount;
      payload.User = "games@ordering.example";

      // The URL is built from ServerUrl rather than PapiUrl, so this endpoint does not follow
      // changes to PapiUrl; the same holds for SetPin.
      GALROREL.I.Flo.Call<SetTipAmountResponse>(
        GALROREL.I.Flo.ServerUrl + "papi/settip",
        payload,
        null,
        null,
        headersGet,
        (SetTipAmountResponse response) =>
        {
          if (handler != null)
          {
            handler(response);
          }
        });
    }

    public void SetPin(string pinCode, string checkId, SetPinDelegate handler = null)
    {
      Dictionary<string, string> headersGet = new Dictionary<string, string>();
      headersGet["X_REST_UID"] = GALROREL.I.Platform.AppInfo.DeviceSerial;
      headersGet["X_REST_USERNAME"] = "GALROREL-iPad";
      headersGet["X_REST_PASSWORD"] = "<PAPI_PASSWORD>";

      // The payload mirrors SetTip's, with PinCode in place of TipAmount.
      PapiPinDetails payload = new PapiPinDetails();
      payload.CheckId = checkId;
      payload.Reason = string.Empty;
      payload.PinCode = pinCode;
      payload.User = "games@ordering.example";

      GALROREL.I.Flo.Call<SetPinResponse>(
        GALROREL.I.Flo.ServerUrl + "papi/setpin",
        payload,
        null,
        null,
        headersGet,
        (SetPinResponse response) =>
        {
          if (handler != null)
          {
            handler(response);
          }
        });
    }
    #endregion


    #region Private methods
    private void addToCheck(string checkId, string session, float tipAmount, List<FoodOrder> orders, AddToCheckDelegate handler)
    {
      Dictionary<string, string> headersGet = new Dictionary<string,string>();
      headersGet["X_REST_UID"] = GALROREL.I.Platform.AppInfo.DeviceSerial;
      headersGet["X_REST_USERNAME"] = "GALROREL-iPad";
      headersGet["X_REST_PASSWORD"] = "<PAPI_PASSWORD>";
      
	  PapiAddToCheck order = new PapiAddToCheck();
	  order.Items = createOrderItems(orders);
	  order.CheckId = checkId;
      order.Session = session;
	  order.TipAmount = tipAmount;
      // PaymentType is set to ADDCHECK for every call made through this method, and the items and
      // tip are tied to the check named by CheckId and Session.
      order.PaymentType = PaymentType.ADDCHECK;

      GALROREL.I.Flo.Call<AddToCheckResponse>(
        GALROREL.I.Flo.PapiUrl + "/addcheck/",
        order,
        null,
        null,
        headersGet,
        (AddToCheckResponse response) =>
        {
          if (handler != null)
          {
            handler(response);
          }
        });
    }
    
    /// <summary>
    /// The check is identified by both CheckId and Session; CloseTab passes the pair stored in
    /// tabInfo.
    /// </summary>
    private void closeCheck(string checkId, string session, CloseCheckDelegate handler)
    {
      Dictionary<string, string> headersGet = new Dictionary<string,string>();
      headersGet["X_REST_UID"] = GALROREL.I.Platform.AppInfo.DeviceSerial;
      headersGet["X_REST_USERNAME"] = "GALROREL-iPad";
      headersGet["X_REST_PASSWORD"] = "<PAPI_PASSWORD>";
      
	  PapiCloseCheck order = new PapiCloseCheck();
	  order.CheckId = checkId;
      order.Session = session;
      
      GALROREL.I.Flo.Call<CloseCheckResponse>(
        GALROREL.I.Flo.PapiUrl + "/closecheck/",
        order,
        null,
        null,
        headersGet,
        (CloseCheckResponse response) =>
        {
          if (handler != null)
          {
            handler(response);
          }
        });
    }
    
    private void CheckTabStatus(TabStatusCheckDelegate handler)
    {
      Dictionary<string, string> headersGet = new Dictionary<string,string>();
      headersGet["X_REST_UID"] = GALROREL.I.Platform.AppInfo.DeviceSerial;
      headersGet["X_REST_USERNAME"] = "GALROREL-iPad";
      headersGet["X_REST_PASSWORD"] = "<PAPI_PASSWORD>";
      
	  PapiTabStatusCheck order = new PapiTabStatusCheck();
	  // The status check sends an empty CheckId, so the request carries no check identifier of its
	  // own.
	  order.CheckId = string.Empty;

      GALROREL.I.Flo.Call<TabStatusCheckResponse>(
        GALROREL.I.Flo.PapiUrl + "/tabstatuscheck/",
        order,
        null,
        null,
        headersGet,
        (TabStatusCheckResponse response) =>
        {
          if (handler != null)
          {
            handler(response);
          }
        });
    }

    /// <summary>
    /// Replaces any previous tab with a new OpenTabInfo; the TabInfo property returns this same
    /// field, so the mixed tabInfo and TabInfo assignments all write to the one new object.
    /// </summary>
    public void SetTabInfo(string checkId, string sessionId, string orderId, string pinCode, float tipAmount, float subTotal, float total, float tax, FoodOrder[] orders)
    {
      tabInfo = new OpenTabInfo();
      tabInfo.CheckId = checkId;
      tabInfo.SessionId = sessionId;
      tabInfo.OrderId = orderId;
      tabInfo.PinCode = pinCode;
      tabInfo.TipAmount = tipAmount;
      TabInfo.SubTotal = subTotal;
      TabInfo.Total = total;
      TabInfo.Tax = tax;
      tabInfo.Orders = orders;
    }

    public void LoadTabInfo()
    {
      CheckTabStatus((TabStatusCheckResponse response) =>
        {
          if (response.Success)
          {
            // Amounts arrive as strings and are parsed with the invariant culture, so "23.50"
            // reads as 23.5 whatever the device locale; a malformed string makes float.Parse throw
            // inside this callback.
            float total = float.Parse(response.Order.Total, CultureInfo.InvariantCulture);
            float tax = float.Parse(response.Order.Tax, CultureInfo.InvariantCulture);
            float tipAmount = float.Parse(response.Order.TipAmount, CultureInfo.InvariantCulture);
            // The subtotal is derived, not received: a total of 23.50 with tax 1.50 and tip 2.00
            // gives 23.50 - (1.50 + 2.00) = 20.00.
            float subTotal = total - (tax + tipAmount);
            SetTabInfo(response.Order.TabDetails.CheckId, response.Order.TabDetails.SessionId, response.Order.TabDetails.OrderId, response.Order.TabDetails.PinCode, tipAmount, subTotal, total, tax, parseOrders(response.Order.Items));
            // The badge is refreshed only after tabInfo has been replaced, so it reads the new
            // tab; an unsuccessful response leaves the old tabInfo and the badge untouched.
            GALROREL.I.Screens.CurrentScreen.BottomMenu.UpdateCheckBadge();
          }
        });
    }
    
    /// <summary>
    /// Reports two sums to the handler: the tippable value of the new orders, computed here at
    /// once, and the tab's tippable total, which TippableTotalLoader supplies later when a tab is
    /// open.
    /// </summary>
    public void CalculateTippableTotal(FoodOrder[] orders, TippableTotalDelegate handler)
    {
      float tabTotal = 0;
      float orderTotal = 0;
      // Order
      if (orders != null)
      {
        for (int idx = 0; idx < orders.Length; ++idx)
        {
          FoodOrder order = orders[idx];
          // Items flagged NonTippable add nothing to orderTotal.
          if (!order.Food.NonTippable)
          {
            float optionsTotal = 0;
            foreach (FoodOrderOption option in order.Options)
            {
              optionsTotal += option.MenuItemPrice * option.Quantity;
            }
            // Options are priced per unit of the food: Price 5 with options totalling 1 and a
            // Count of 3 gives (5 + 1) * 3 = 18.
            orderTotal += (order.Food.Price + optionsTotal) * order.Count;
          }
        }
      }
      // Tab
      if (tabInfo != null)
      {
        // With a tab open, the handler fires from the loader's callback after tabTotal has been
        // increased by the loader's result; without a tab it fires immediately with tabTotal 0.
        TippableTotalLoader loader = new TippableTotalLoader(tabInfo.Orders, (result) => {
          tabTotal += result;
          if (handler != null)
            handler(tabTotal, orderTotal);
        });
        loader.Start();

      } else {
        if (handler != null)
          handler(tabTotal, orderTotal);
      }
    }
    
    public void CloseTab()
    {
      if (IsTabOpened)
      {
        // The callback clears tabInfo and refreshes the badge without looking at the response's
        // result.
        closeCheck(TabInfo.CheckId, TabInfo.SessionId, (CloseCheckResponse response) =>
          {
            tabInfo = null;
            GALROREL.I.Screens.CurrentScreen.BottomMenu.UpdateCheckBadge();
          });
      }
    }
    
    public void AddToTab(float tipAmount, List<FoodOrder> orders, AddToCheckDelegate handler)
    {
      // When no tab is open, nothing is sent and the handler is never called.
      if (IsTabOpened)
      {
        addToCheck(TabInfo.CheckId, TabInfo.SessionId, tipAmount, orders, (response) =>
          {
            if (response.Success)
            {
              // LoadTabInfo works asynchronously, so the badge update on the next line runs before
              // the reloaded tab arrives; the reload refreshes the badge again when it completes.
              LoadTabInfo();
              GALROREL.I.Screens.CurrentScreen.BottomMenu.UpdateCheckBadge();
            }
            
            if (handler != null)
            {
              handler(response);
            }
          });
      }
    }
    
    /// <summary>
    /// Creates a new swiper connection for each order and returns it, so the caller can later pass
    /// it to OpenShimmyTab. Handlers are attached before Connect, so the order is sent from
    /// OnConnectionStarted and no early message goes unhandled.
    /// </summary>
    public AbstractShimmyConnection SendShimmyOrder(CheckInfo checkInfo, List<FoodOrder> order, float tipAmount, OrderType orderType, PaymentType paymentType, OrderSendDelegate handler)
    {
      AbstractShimmyConnection shimmyConnection = getShimmyConnection();
      
      // Connection events.
      shimmyConnection.OnConnectionStarted += () =>
      {
        sendOrder(shimmyConnection, order, checkInfo, tipAmount, orderType, paymentType);
      };
      shimmyConnection.OnMessage += (ShimmyMessage message) =>
      {
        OrderSendResponse response = new OrderSendResponse();
        response.Shimmy = message;
        // The checks run in this order because a plain Success test placed first would catch
        // LOCKED and ASK_OPEN_TAB: LOCKED maps to InsertCard, ASK_OPEN_TAB maps to
        // PendingToOpenTab, and any other success maps to PaymentSuccess.
        if (message.Success && message.Message == "LOCKED")
        {
          response.Result = OrderSendResponse.MessageType.InsertCard;
        } else if (message.Success && message.Message == "ASK_OPEN_TAB")
        {
          response.Result = OrderSendResponse.MessageType.PendingToOpenTab;
        } else if (message.Success)
        {
          response.Result = OrderSendResponse.MessageType.PaymentSuccess;
        } else 
        {
          // A CheckProcessing error leaves Result at its default value, and the handler is still
          // called with that response.
          if (message.ErrorCode != ShimmyMessageError.CheckProcessing)
            response.Result = OrderSendResponse.MessageType.Fail;
        }
        
        if (handler != null)
        {
          handler(response);
        }
        
        Debug.Log("Shimmy Message: " + message.Message);
      };
      // A connection error carries no ShimmyMessage, so Shimmy stays unset and only ConnectionFail
      // is reported.
      shimmyConnection.OnError += (string errorMessage) =>
      {
        OrderSendResponse response = new OrderSendResponse();
        response.Result = OrderSendResponse.MessageType.ConnectionFail;

        if (handler != null)
        {
          handler(response);
        }
        
        Debug.Log("Shimmy Error Message: " + errorMessage);
      };

      // Connection.
      shimmyConnection.Connect(checkInfo.SwiperUrl, checkInfo.CheckName);
      
      return shimmyConnection;
    }
    
    public void OpenShimmyTab(AbstractShimmyConnection connection, string email)
    {
      // When the connection is not connected, nothing is sent and nothing is reported.
      if (connection.IsConnected)
      {
        ShimmyOpenTab tabParams = new ShimmyOpenTab();
        tabParams.OpenTab = 1;
        tabParams.Email = email;
        connection.SendData(tabParams);
      }
    }

    private void sendOrder(AbstractShimmyConnection connection, List<FoodOrder> orders, CheckInfo checkInfo, float tipAmount, OrderType orderType, PaymentType paymentType)
    {
      ShimmyOrder shimmyOrder = new ShimmyOrder();
      shimmyOrder.PaymentType = paymentType;
      shimmyOrder.OrderType = orderType;
      shimmyOrder.Items = createOrderItems(orders);

      ShimmyOrderDetails shimmyOrderDetails = new ShimmyOrderDetails();
      shimmyOrderDetails.SwiperSerial = checkInfo.SwiperSerialNumber;
      shimmyOrderDetails.CheckName = checkInfo.CheckName;
      shimmyOrderDetails.DeviceId = checkInfo.DeviceId;
      shimmyOrderDetails.Order = shimmyOrder;
      // Amount includes the tip: a checkInfo.Total of 20.00 with a tip of 3.00 sends 23.00, while
      // TipAmount also carries the 3.00 on its own.
      shimmyOrderDetails.Amount = checkInfo.Total + tipAmount;
      shimmyOrderDetails.Tax = checkInfo.Tax;
      shimmyOrderDetails.TipAmount = tipAmount;

      if (GALROREL.I.Settings.Settings.Ads.OpenTabEnabled)
      {
        // When the OpenTabEnabled setting is off, UseOpenTab is not assigned and keeps its
        // default; when it is on, any OpenTab value other than 1 becomes 0.
        shimmyOrderDetails.UseOpenTab = checkInfo.OpenTab == 1 ? 1 : 0;
      }

      connection.SendData(shimmyOrderDetails);
    }

    /// <summary>
    /// Produces one FoodOrderItem per order, at the same positions, copying each option one to one
    /// into Modifiers; an empty list yields an empty array, and a null list or a null Options array
    /// throws.
    /// </summary>
    private FoodOrderItem[] createOrderItems(List<FoodOrder> orders)
    {
      FoodOrderItem[] items = new FoodOrderItem[orders.Count];
      FoodOrderItem currenItem = null;
      FoodOrder currenOrder = null;

      for (int order_index = 0; order_index < orders.Count; order_index++)
      {
        currenOrder = orders[order_index];
        currenItem = new FoodOrderItem();
        currenItem.MenuItemId = currenOrder.Food.Id;
        currenItem.MenuItemPrice = currenOrder.Food.Price;
        currenItem.Quantity = currenOrder.Count;

        currenItem.Modifiers = new FoodOrderItemModifier[currenOrder.Options.Length];

        for (int option_index = 0; option_index < currenOrder.Options.Length; option_index++)
        {
          currenItem.Modifiers[option_index] = new FoodOrderItemModifier();
          currenItem.Modifiers[option_index].MenuItemId = currenOrder.Options[option_index].MenuItemId;
          currenItem.Modifiers[option_index].MenuItemPrice = currenOrder.Options[option_index].MenuItemPrice;
          currenItem.Modifiers[option_index].Quantity = currenOrder.Options[option_index].Quantity;
        }

        items[order_index] = currenItem;
      }

      return items;
    }

    /// <summary>
    /// Rebuilds FoodOrder objects from server items: ids, quantities and prices arrive as strings
    /// and go through int.Parse and invariant-culture float.Parse, so any non-numeric value throws
    /// FormatException and stops the whole conversion.
    /// </summary>
    private FoodOrder[] parseOrders(FoodOrderItemStatus[] items)
    {
      FoodOrder[] orders = new FoodOrder[items.Length];
      FoodOrder currenOrder = null;
      Food currenFood = null;

      FoodOrderOption currenOption = null;

      FoodOrderOption[] options = null;

      for (int items_index = 0; items_index < orders.Length; items_index++)
      {
        currenFood = new Food();
        currenFood.Name = items[items_index].Name;
        currenFood.MenuId = int.Parse(items[items_index].MenuItemId);
        currenFood.Id = int.Parse(items[items_index].Id);
        // Price and DisplayPrice both receive the parsed server price.
        currenFood.DisplayPrice = currenFood.Price = float.Parse(items[items_index].Price, CultureInfo.InvariantCulture);
        options = new FoodOrderOption[items[items_index].Modifiers.Length];

        for (int modifierIndex = 0; modifierIndex < options.Length; modifierIndex++)
        {
          currenOption = new FoodOrderOption();
          currenOption.MenuItemName = items[items_index].Modifiers[modifierIndex].Name;
          currenOption.MenuItemId = int.Parse(items[items_index].Modifiers[modifierIndex].MenuItemId);
          currenOption.MenuItemPrice = float.Parse(items[items_index].Modifiers[modifierIndex].MenuItemPrice, CultureInfo.InvariantCulture);
          currenOption.Quantity = int.Parse(items[items_index].Modifiers[modifierIndex].Quantity);
          options[modifierIndex] = currenOption;
        }

        currenOrder = new FoodOrder();
        currenOrder.Food = currenFood;
        currenOrder.Options = options;
        // The item quantity is used as it stands; only modifier quantities need parsing here.
        currenOrder.Count = items[items_index].Quantity;

        orders[items_index] = currenOrder;
      }

      return orders;
    }

    private AbstractShimmyConnection getShimmyConnection()
    {
      // Each call returns a new connection; earlier connections are not kept or reused here.
      return new ShimmyConnection();
    }
    #endregion


    #region Event handlers
    private void onSessionStarted(AuthResponse response)
    {
      // If either setting is off, loading is skipped and tabInfo stays as it was.
      if (!GALROREL.I.Settings.Settings.Ads.OpenTabEnabled || !GALROREL.I.Settings.Settings.Ads.InGameOrderFoodAvailable)
      {
        return;
      }

      LoadTabInfo();
    }
    #endregion
  }
}
