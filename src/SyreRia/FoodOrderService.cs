/*
 * Keeps an in-memory food cart and wraps the food-ordering back end: menu, category, item, upsell
 * and settings lookups, payment hand-off, receipts and item redemption. Initialize hooks session
 * and maintenance events only when GALROREL.I.IsAirport is true. A session start or restore loads
 * restaurant settings and then the current menu, which sets the service state and shows the promo
 * or error page. A coroutine then polls the menu at a fixed interval and repeats that check when
 * the menu id changes or the service was not available. Cart changes go through AddOrder and
 * ChangeOrderCount, which raise OrderUpdateEvent for listeners.
 */
namespace SyreRia
{
    using UnityEngine;

    using System;
    using System.Text;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Each Load method builds a URL, sends the request, fixes image paths on a successful response
    /// and then passes the response to the handler. A null handler is skipped, so the call becomes
    /// fire-and-forget.
    /// </summary>
    public class FoodOrderService : AbstractGalrorelService
    {
        public delegate void RequestDelegate<T>(T response);
        public delegate void CategoryLoadDelegate(FoodCategoriesResponse response);
        public delegate void EmailSendDelegate(EmailSendResponse response);
        public delegate void FeaturedFoodsLoadDelegate(FeaturedFoodsResponse response);
        public delegate void FoodBuyCompleteResponse(FoodBuyResponse response);
        public delegate void FoodItemAvailableDelegate(FoodItemResponse response);
        public delegate void FoodModifiersLoadDelegate(FoodModifiersResponse response);
        public delegate void FoodsLoadDelegate(FoodsResponse response);
        /// <summary>
        /// success is false and info is null when the item lookup fails, the item is inactive, or
        /// the order request fails.
        /// </summary>
        public delegate void ItemRedeemCompleteDelegate(Boolean success, ItemRedeemInfo info);
        public delegate void MenuLoadDelegate(FoodMenuResponse response);
        public delegate void OrderUpdate();
        public delegate void RestaurantSettingsLoadDelegate(RestaurantSettingsResponse response);
        public delegate void SubCategoryLoadDelegate(FoodSubCategoriesResponse response);
        public delegate void UpsellFoodsLoadDelegate(UpsellFoodsResponse response);

        public event OrderUpdate OrderUpdateEvent;
        /// <summary>
        /// Forwards subscriptions to the panel of whichever screen is current. When there is no
        /// panel, the add or remove is dropped without notice. A remove made after the screen
        /// changes targets the new screen's panel.
        /// </summary>
        public event FoodOrderPanel.FoodsOpenDelegate FoodsOpenEvent
        {
            add
            {
                if (FoodPanel != null)
                    FoodPanel.FoodsOpenEvent += value;
            }
            remove
            {
                if (FoodPanel != null)
                    FoodPanel.FoodsOpenEvent -= value;
            }
        }

        /// <summary>
        /// None is the state before any menu check and after a session closes or maintenance
        /// starts. Available and Unavailable come from the last menu or settings result.
        /// </summary>
        private enum ServiceState
        {
            Available,
            Unavailable,
            None,
        }

        /// <summary>
        /// Resolved again on every use, so it follows the current screen. Only the event accessors
        /// check it for null.
        /// </summary>
        private FoodOrderPanel FoodPanel { get { return GALROREL.I.Screens.CurrentScreen.FoodOrderPanel; } }

        /// <summary>
        /// Stays -1 until the first successful current-menu load. LoadCategories builds its URL
        /// from it, and the poll compares new menu ids against it.
        /// </summary>
        private Int32 menuId = -1;

        private RestaurantSettings settings;
        /// <summary>
        /// Cart lines. A line is identified by its food id together with the ordered list of its
        /// option menu item ids.
        /// </summary>
        private List<FoodOrder> orders;
        private ServiceState serviceState;
        /// <summary>
        /// Handle of the running poll loop, kept so it can be stopped before a restart and when the
        /// session ends.
        /// </summary>
        private Coroutine menuUpdateCoroutine;
        /// <summary>
        /// Starts true. While true, a change of service state also opens the promo or error page.
        /// </summary>
        private Boolean promoPanelEnabled;
        /// <summary>
        /// Holds only successful item responses, keyed by item id, and keeps them for the life of
        /// the service.
        /// </summary>
        private Dictionary<String, FoodItemResponse> cachedFoodItemResponses;

        #region Properties
        public RestaurantSettings Settings
        {
            get { return settings; }
            set { settings = value; }
        }

        /// <summary>
        /// ToArray returns a new array, so callers cannot add or remove cart lines through it. The
        /// FoodOrder objects themselves are shared with the cart.
        /// </summary>
        public FoodOrder[] Orders { get { return orders.ToArray(); } }

        public Boolean IsServiceAvailable { get { return serviceState == ServiceState.Available; } }
        public Int32 OrdersCount { get { return orders.Count; } }
        public Boolean IsPromoPanelEnabled { get { return promoPanelEnabled; } }

        #endregion
        #region initialization
        public FoodOrderService()
        {
            promoPanelEnabled = true;
            serviceState = ServiceState.None;
            orders = new List<FoodOrder>();
            cachedFoodItemResponses = new Dictionary<String, FoodItemResponse>();

        }
        /// <summary>
        /// Without these subscriptions, none of the session handlers below run, and the service
        /// state stays None.
        /// </summary>
        public override void Initialize()
        {
            if (GALROREL.I.IsAirport)
            {
                GALROREL.I.Session.OnSessionStart += onSessionStarted;
                GALROREL.I.Session.OnSessionRestore += onSessionRestored;
                GALROREL.I.Session.OnSessionComplete += onSessionClosed;
                GALROREL.I.Maintenance.OnMaintenanceModeStart += onMaintenanceModeStarted;
            }
        }

        /// <summary>
        /// ShowPromo and the Show methods after it forward to the current screen's panel without a
        /// null check.
        /// </summary>
        public void ShowPromo()
        {
            FoodPanel.ShowPromo();
        }

        public void ShowFoods()
        {
            FoodPanel.ShowFoods();
        }

        public void ShowDrinks()
        {
            FoodPanel.ShowDrinks();
        }

        public void ShowCheck()
        {
            FoodPanel.ShowCheck();
        }

        private void ShowError()
        {
            FoodPanel.ShowError();
        }

        /// <summary>
        /// Merges into an existing line when the food id and every option id match in the same
        /// order, adding the counts; otherwise it appends the order object itself. Example: if the
        /// cart holds burger [cheese] x2, adding burger [cheese] x1 sets that line to 3, while
        /// adding burger [bacon, cheese] x1 creates a new line. An order with a count of zero or
        /// less is ignored and raises no event.
        /// </summary>
        public void AddOrder(FoodOrder order)
        {
            if (order.Count > 0)
            {
                FoodOrder targetOrder = null;

                foreach (FoodOrder foodOrder in orders)
                {
                    if (order.Food.Id == foodOrder.Food.Id)
                    {
                        Boolean allOptionsMatch = true;
                        // Options are compared position by position, so the same options in a
                        // different order count as a different line.
                        if (order.Options.Length == foodOrder.Options.Length)
                        {
                            for (Int32 i = 0; i < order.Options.Length; i++)
                            {
                                if (foodOrder.Options[i].MenuItemId != order.Options[i].MenuItemId)
                                {
                                    allOptionsMatch = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            allOptionsMatch = false;
                        }

                        if (allOptionsMatch)
                        {
                            targetOrder = foodOrder;
                            break;
                        }
                    }
                }

                if (targetOrder != null)
                {
                    // ChangeOrderCount raises the update event itself because the target is in the
                    // cart, so a merge notifies listeners twice.
                    ChangeOrderCount(targetOrder, targetOrder.Count + order.Count);
                }
                else
                {
                    orders.Add(order);
                }

                invokeOrderUpdate();
            }
        }

        /// <summary>
        /// Uses the same matching rule as AddOrder and returns the quantity of the matching cart
        /// line, or 0 when no line matches.
        /// </summary>
        public Int32 GetOrderCount(FoodOrder order)
        {
            foreach (FoodOrder foodOrder in orders)
            {
                if (order.Food.Id == foodOrder.Food.Id)
                {
                    Boolean allOptionsMatch = true;
                    if (order.Options.Length == foodOrder.Options.Length)
                    {
                        for (Int32 i = 0; i < order.Options.Length; i++)
                        {
                            if (foodOrder.Options[i].MenuItemId != order.Options[i].MenuItemId)
                            {
                                allOptionsMatch = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        allOptionsMatch = false;
                    }

                    if (allOptionsMatch) return foodOrder.Count;
                }
            }
            return 0;
        }

        /// <summary>
        /// Writes the count onto target first, then removes the line if the count is zero or below.
        /// When target is not in the cart, it goes through AddOrder, which merges or appends it; a
        /// non-positive count on that path is dropped with no event.
        /// </summary>
        public void ChangeOrderCount(FoodOrder target, Int32 count)
        {
            target.Count = count;
            Int32 index = orders.IndexOf(target);
            if (index != -1)
            {
                if (count <= 0)
                {
                    orders.RemoveAt(index);
                }
                invokeOrderUpdate();
            }
            else
            {
                AddOrder(target);
            }
            
        }

        /// <summary>
        /// Empties the cart and always notifies listeners, even when the cart was already empty.
        /// </summary>
        public void ClearOrders()
        {
            orders.Clear();
            invokeOrderUpdate();
        }

        /// <summary>
        /// Hands the cart list itself to the payment flow. carryOut selects TOGO, otherwise DINEIN.
        /// </summary>
        public void SendOrder(Single tipAmount, Boolean carryOut, CreditCardPaymentFlow.Handler handler)
        {
            GALROREL.I.Flow.StartFoodPaymentFlow(orders, tipAmount, carryOut ? OrderType.TOGO : OrderType.DINEIN, PaymentType.FREEWAY, handler);
        }

        public void CalculateTotal(OrderingService.OrderCalculateDelegate handler)
        {
            GALROREL.I.Orders.CalculateTotal(orders, handler);
        }

        /// <summary>
        /// Redeems one unit of an item. It looks the item up (from the cache when possible) and
        /// requires the lookup to succeed and the item to be active. It then places a one-item,
        /// to-go, open-check order at the item's price and closes that check as cash with a zero
        /// total. The handler gets true once the order is placed, without waiting for the close
        /// request's result.
        /// </summary>
        public void RedeemItem(String itemId, ItemRedeemCompleteDelegate handler)
        {
            LoadFoodItem(itemId, response =>
            {
                if (response.Success && response.Active)
                {
                    PapiOrderDetails orderDetails = new PapiOrderDetails();

                    orderDetails.Items = new FoodOrderItem[1];
                    FoodOrderItem orderItem = new FoodOrderItem();
                    orderItem.MenuItemId = response.Id;
                    orderItem.MenuItemPrice = response.Price;
                    orderItem.Quantity = 1;
                    orderDetails.Items[0] = orderItem;

                    orderDetails.Moniker = String.Empty;
                    orderDetails.PaymentType = PaymentType.OPENCHECK;
                    orderDetails.OrderType = OrderType.TOGO;
                    orderDetails.TipAmount = 0;
                    GALROREL.I.Orders.SendPapiOrder(orderDetails, addResponse =>
                    {
                        if (addResponse.Success)
                        {
                            PapiOrderCloseInfo closeInfo = new PapiOrderCloseInfo();
                            closeInfo.CheckId = addResponse.CheckInfo.CheckId;
                            closeInfo.PaymentTypeClose = "CASH";
                            closeInfo.TipAmount = 0;
                            closeInfo.Total = 0;

                            GALROREL.I.Orders.ClosePapiOrder(closeInfo, closeResponse =>
                            {
                            });

                            ItemRedeemInfo redeemInfo = new ItemRedeemInfo();
                            redeemInfo.CheckId = addResponse.CheckInfo.CheckId;
                            Int32 checkNumber = 0;
                            // A check number that does not parse as an integer leaves 0.
                            Int32.TryParse(addResponse.CheckInfo.CheckNumber, out checkNumber);
                            redeemInfo.CheckNumber = checkNumber;
                            redeemInfo.OrderId = addResponse.CheckInfo.OrderId;

                            handler.Invoke(true, redeemInfo);
                        }
                        else
                        {
                            handler.Invoke(false, null);
                        }
                    });
                }
                else
                {
                    handler.Invoke(false, null);
                }
            });
        }

        /// <summary>
        /// Requests the menu tied to this device's serial. The response's Id becomes menuId in
        /// loadInfo and in the poll.
        /// </summary>
        public void LoadCurrentMenu(MenuLoadDelegate handler = null)
        {
            GALROREL.I.Flo.Call<FoodMenuResponse>(GALROREL.I.Flo.ApiUrl + "/getCurrentMenu/" + GALROREL.I.Platform.AppInfo.DeviceSerial, null, null, response =>
            {
                if(handler != null)
                {
                    handler.Invoke(response);
                }
            });
        }

        /// <summary>
        /// Uses the menuId field, so a call made before loadInfo succeeds requests categories for
        /// -1. Each image URL is made by placing the category's MediaId into the MediaUrl format
        /// string.
        /// </summary>
        public void LoadCategories(CategoryLoadDelegate handler)
        {
            GALROREL.I.Flo.Call<FoodCategoriesResponse>(GALROREL.I.Flo.ApiUrl + "/getTopLevelCategories/" + menuId, null, null, response =>
            {
                if (response.Success && response.Categories != null)
                {
                    foreach (FoodCategory category in response.Categories)
                    {
                        category.ImageUrl = String.Format(GALROREL.I.Flo.MediaUrl, category.MediaId);
                    }
                }

                if (handler != null)
                {
                    handler.Invoke(response);
                }
            });
        }

        /// <summary>
        /// Works like LoadCategories but takes the venue menu id as an argument instead of using
        /// the current menuId.
        /// </summary>
        public void Load2UCategories(Int32 restaurant2UMenuId, CategoryLoadDelegate handler)
        {
            GALROREL.I.Flo.Call<FoodCategoriesResponse>(GALROREL.I.Flo.ApiUrl + "/getTopLevelCategoriesByVenue/" + restaurant2UMenuId, null, null, response =>
            {
                if (response.Success && response.Categories != null)
                {
                    foreach (FoodCategory category in response.Categories)
                    {
                        category.ImageUrl = String.Format(GALROREL.I.Flo.MediaUrl, category.MediaId);
                    }
                }
 
                if(handler != null)
                {
                    handler.Invoke(response);
                }
            });
        }

        /// <summary>
        /// Sub-category image URLs are ServerUrl with the MediaId appended, while top-level
        /// categories go through the MediaUrl format.
        /// </summary>
        public void LoadSubCategories(String categoryId, SubCategoryLoadDelegate handler)
        {
            GALROREL.I.Flo.Call<FoodSubCategoriesResponse>(GALROREL.I.Flo.ApiUrl + "/getSubCategories/" + categoryId + "/" + GALROREL.I.Platform.AppInfo.DeviceSerial, null, null, response =>
            {
                if (response.Success && response.Categories != null)
                {
                    foreach (FoodSubCategory category in response.Categories)
                    {
                        category.ImageUrl = GALROREL.I.Flo.ServerUrl + category.MediaId;
                    }
                }

                if (handler != null)
                {
                    handler.Invoke(response);
                }
            });
        }

        /// <summary>
        /// Relative image paths in the response become absolute by prefixing ServerUrl.
        /// LoadUpsells, LoadCheckUpsells and LoadFoodItem apply the same prefix to the same three
        /// fields.
        /// </summary>
        public void LoadFoods(String categoryId, String venueId, FoodsLoadDelegate handler)
        {
            String serial = GALROREL.I.Platform.AppInfo.DeviceSerial;
            String apiString = GALROREL.I.Flo.ApiUrl + "/getMenuItemsByCategory/" + categoryId + "/" + serial + "/" + venueId;
            GALROREL.I.Flo.Call<FoodsResponse>(apiString, null, null, response =>
            {
                if (response.Success && response.Foods != null)
                {
                    foreach (Food food in response.Foods)
                    {
                        food.ImageUrl = GALROREL.I.Flo.ServerUrl + food.ImageUrl;
                        food.DetailImage = GALROREL.I.Flo.ServerUrl + food.DetailImage;
                        food.DetailImageLandscape = GALROREL.I.Flo.ServerUrl + food.DetailImageLandscape;
                    }
                }

                if (handler != null)
                {
                    handler.Invoke(response);
                }
            });
        }

        /// <summary>
        /// Sends the device serial and REST credentials as headers. The rest field is included only
        /// for a positive menu id, so 0 or a negative id requests the carousel without it.
        /// </summary>
        public void LoadFeaturedFood(Int32 restaurant2UMenuId, FeaturedFoodsLoadDelegate handler)
        {
            Dictionary<String, String> headers = new Dictionary<String, String>();
            headers["X_REST_UID"] = GALROREL.I.Platform.AppInfo.DeviceSerial;
            headers["X_REST_USERNAME"] = "GALROREL-iPad";
            headers["X_REST_PASSWORD"] = "<REST_PASSWORD>";

            Dictionary<String, object> fields = new Dictionary<String, object>();
            if (restaurant2UMenuId > 0)
                fields["rest"] = restaurant2UMenuId;

            GALROREL.I.Flo.Call<FeaturedFoodsResponse>(GALROREL.I.Flo.ServerUrl + "api/category/carouselNative", fields, headers, response =>
            {
                if (response.Success && response.Foods != null)
                {
                    foreach (FeaturedFood food in response.Foods)
                    {
                        food.ImageUrl = String.Format(GALROREL.I.Flo.MediaUrl, food.MediaId);
                    }
                }

                if (handler != null)
                {
                    handler.Invoke(response);
                }
            });
        }

        /// <summary>
        /// Fetches the theme plist directly with BestHTTP rather than through the Flo wrapper, with
        /// a 30 second connect timeout. Success needs a response, a success status and non-empty
        /// text, and RestaurantSettings is then built from that text and the server URL. Any other
        /// outcome, including a null response, yields Success false, and the handler still runs.
        /// </summary>
        public void LoadRestaurantSettings(RestaurantSettingsLoadDelegate handler)
        {
            Uri url = new Uri(GALROREL.I.Flo.ServerUrl + "restaurant/plist/uid/" + GALROREL.I.Platform.AppInfo.DeviceSerial + "/file/theme.plist");

            Debug.Log("FOODS: CALLING SERVER " + url.ToString());

            new BestHTTP.HTTPRequest(url, BestHTTP.HTTPMethods.Get, (req, resp) =>
            
            {
                RestaurantSettingsResponse response = new RestaurantSettingsResponse();

                String data = resp != null ? resp.DataAsText : null;

                Debug.Log("FOOD SERVER RESPONSE { " + data + " }");

                if (resp != null && resp.IsSuccess && String.IsNullOrEmpty(data) == false)
                {
                    response.Settings = new RestaurantSettings(GALROREL.I.Flo.ServerUrl, data);
                    response.Success = true;
                }
                else
                {
                    response.Success = false;
                }

                if (handler != null)
                {
                    handler.Invoke(response);
                }
            })
            {
                ConnectTimeout = TimeSpan.FromSeconds(30),
            }.Send();
            
        }

        /// <summary>
        /// Joins the cart item ids with commas and trims the trailing one, so {"12","40"} gives
        /// "12,40". An empty cart gives an empty path segment, which places two slashes between
        /// lastItemId and categoryId.
        /// </summary>
        public void LoadUpsells(String[] cartItems, String lastItemId, String categoryId, UpsellFoodsLoadDelegate handler)
        {
            Dictionary<String, String> headers = new Dictionary<String, String>();
            headers["X_REST_UID"] = GALROREL.I.Platform.AppInfo.DeviceSerial;

            StringBuilder sb = new StringBuilder();
            foreach (String item in cartItems)
            {
                sb.Append(item + ",");
            }
            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - 1, 1);
            }

            GALROREL.I.Flo.Call<UpsellFoodsResponse>(GALROREL.I.Flo.ServerUrl + "galrorel-web-service/services/dw/requestUpsellsByIdCat/" + lastItemId + "/" + sb.ToString() + "/" + categoryId, null, headers, response =>
            {
                if (response.Success && response.Foods != null)
                {
                    foreach (Food food in response.Foods)
                    {
                        food.ImageUrl = GALROREL.I.Flo.ServerUrl + food.ImageUrl;
                        food.DetailImage = GALROREL.I.Flo.ServerUrl + food.DetailImage;
                        food.DetailImageLandscape = GALROREL.I.Flo.ServerUrl + food.DetailImageLandscape;
                    }
                }

                if (handler != null)
                {
                    handler.Invoke(response);
                }
            });
        }

        public void LoadCheckUpsells(FoodsLoadDelegate handler)
        {
            GALROREL.I.Flo.Call<FoodsResponse>(GALROREL.I.Flo.ApiUrl + "/getLastUpsells/" + GALROREL.I.Platform.AppInfo.DeviceSerial, null, null, response =>
            {
                if (response.Success && response.Foods != null)
                {
                    foreach (Food food in response.Foods)
                    {
                        food.ImageUrl = GALROREL.I.Flo.ServerUrl + food.ImageUrl;
                        food.DetailImage = GALROREL.I.Flo.ServerUrl + food.DetailImage;
                        food.DetailImageLandscape = GALROREL.I.Flo.ServerUrl + food.DetailImageLandscape;
                    }
                }

                if (handler != null)
                {
                    handler.Invoke(response);
                }
            });
        }

        /// <summary>
        /// Passes the modifier response through unchanged; no image paths are adjusted here.
        /// </summary>
        public void LoadFoodModifiers(String itemId, FoodModifiersLoadDelegate handler)
        {
            GALROREL.I.Flo.Call<FoodModifiersResponse>(GALROREL.I.Flo.ApiUrl + "/getModifierCollection/" + itemId, null, null, response =>
            {
                if (handler != null)
                {
                    handler.Invoke(response);
                }
            });
        }

        /// <summary>
        /// A cache hit calls the handler synchronously, before this method returns, while a miss
        /// calls it later from the request callback. Cached responses already hold absolute image
        /// URLs, so they are not prefixed a second time. Failed responses are not cached, so the
        /// next call asks the server again.
        /// </summary>
        public void LoadFoodItem(String itemId, FoodItemAvailableDelegate handler)
        {
            if (cachedFoodItemResponses.ContainsKey(itemId))
            {
                if(handler != null)
                {
                    handler.Invoke(cachedFoodItemResponses[itemId]);
                }
            }
            else
            {
                GALROREL.I.Flo.Call<FoodItemResponse>(GALROREL.I.Flo.ApiUrl + "/menuItem/" + itemId, null, null, response =>
                {
                    if (response.Success)
                    {
                        response.ImageUrl = GALROREL.I.Flo.ServerUrl + response.ImageUrl;
                        response.DetailImage = GALROREL.I.Flo.ServerUrl + response.DetailImage;
                        response.DetailImageLandscape = GALROREL.I.Flo.ServerUrl + response.DetailImageLandscape;
                        // Two overlapping requests for the same id can both finish. This check
                        // keeps the first response and avoids the exception Dictionary.Add throws
                        // on a duplicate key.
                        if (!cachedFoodItemResponses.ContainsKey(itemId))
                            cachedFoodItemResponses.Add(itemId, response);
                    }

                    if (handler != null)
                    {
                        handler.Invoke(response);
                    }
                });
            }
        }

        /// <summary>
        /// The address travels in an email header rather than in the URL, and the language segment
        /// is fixed to eng.
        /// </summary>
        public void SendReceiptEmail(String email, String checkId, EmailSendDelegate handler = null)
        {
            Dictionary<String, String> headers = new Dictionary<String, String>();
            headers["email"] = email;

            GALROREL.I.Flo.Call<EmailSendResponse>(GALROREL.I.Flo.ServerUrl + "display/emailReceiptForm/UID/" + GALROREL.I.Platform.AppInfo.DeviceSerial + "/check_id/" + checkId + "/LANG/eng", null, headers, null, null, response =>
            {
                if (handler != null)
                {
                    handler.Invoke(response);
                }
            });
        }

        /// <summary>
        /// On success, refreshes the connected user from the response, syncs the balance with an
        /// animation, and reports the tokens and reward points gained to analytics. The handler
        /// runs whether the call succeeded or failed.
        /// </summary>
        public void ProcessFoodBuyComplete(FoodBuyCompleteResponse handler = null)
        {
            GALROREL.I.Connection.Call<FoodBuyResponse>("/client/account/food/buy", null, response =>
            {
                if (response.IsSuccess)
                {
                    GALROREL.I.Session.UpdateConnectedUser(response.Client);
                    GALROREL.I.Account.SyncBalance(BalanceUpdateVisual.ShowAnimated, 0.30f);
                    GALROREL.I.Analytics.TokensGained(response.AwardedTokens, "foods");
                    GALROREL.I.Analytics.RPGained(response.AwardedRewardPoints, "foods");
                }

                if (handler != null) handler.Invoke(response);
            }, true);
        }

        /// <summary>
        /// Returns without storing the flag when the value is unchanged or when food ordering is
        /// turned off in ads settings or configuration. Enabling shows the promo page, or the error
        /// page if the service is not available, unless the promo page is already shown. Disabling,
        /// or enabling while the promo page is shown, hides the current page only when the panel is
        /// collapsed.
        /// </summary>
        public void SetPromoPanelEnabled(Boolean value)
        {
            if (IsPromoPanelEnabled == value || GALROREL.I.Settings.Settings.Ads.InGameOrderFoodAvailable == false || GALROREL.I.Configuration.IsFoodsEnabled() == false)
            {
                return;
            }

            if (value && FoodPanel.IsPageShown<FOPromoPage>() == false)
            {
                if (IsServiceAvailable)
                {
                    ShowPromo();
                }
                else
                {
                    ShowError();
                }
            }
            else
            {
                if(FoodPanel.CurrentPageState == FoodOrderPanel.PageState.Collapsed)
                    FoodPanel.HidePage(FoodPanel.CurrentPage);
            }


            promoPanelEnabled = value;
        }
        #endregion
        #region private

        /// <summary>
        /// Sets menuId and the service state from the current menu. It starts the poll right away
        /// without waiting for that response.
        /// </summary>
        private void loadInfo()
        {
            LoadCurrentMenu(foodMenuResponse =>
            {
                if (foodMenuResponse.Success)
                {
                    menuId = foodMenuResponse.Id;
                    processServiceAvailable();
                }
                else
                {
                    processServiceUnavailable();
                }
            });

            startMenuUpdateCoroutine();
        }

        /// <summary>
        /// Stores the settings whenever the request succeeds, even when food ordering is disabled.
        /// Clearing the cart and loading the menu happen only when ordering is enabled. While the
        /// device serial is still empty, the menu load waits for the app info event.
        /// </summary>
        private void checkToLoadInfo()
        {
            LoadRestaurantSettings(response =>
            {
                if (response.Success)
                {
                    Settings = response.Settings;
                }

                if (GALROREL.I.Settings.Settings.Ads.InGameOrderFoodAvailable == false || GALROREL.I.Configuration.IsFoodsEnabled() == false)
                {
                    return;
                }

                if (response.Success)
                {
                    if (OrdersCount > 0)
                    {
                        ClearOrders();
                    }

                    if (String.IsNullOrEmpty(GALROREL.I.Platform.AppInfo.DeviceSerial))
                    {
                        loadAppInfo();
                    }
                    else
                    {
                        loadInfo();
                    }
                }
                else
                {
                    processServiceUnavailable();
                }
            });
        }

        /// <summary>
        /// The interval is in seconds: 300 by default, replaced by FloMenuUpdateInterval when
        /// settings give a positive value. Any running poll is stopped first, so only one loop
        /// runs.
        /// </summary>
        private void startMenuUpdateCoroutine()
        {
            Settings settings = GALROREL.I.Settings.Settings;
            Int32 updateInterval = 5 * 60;
            if (settings != null && settings.Flo != null && settings.Flo.FloMenuUpdateInterval > 0)
                updateInterval = settings.Flo.FloMenuUpdateInterval;

            stopMenuUpdateCoroutine();

            menuUpdateCoroutine = GALROREL.I.StartCoroutine(updateMenu(updateInterval));
        }

        private void stopMenuUpdateCoroutine()
        {
            if (menuUpdateCoroutine != null)
            {
                GALROREL.I.StopCoroutine(menuUpdateCoroutine);
                menuUpdateCoroutine = null;
            }
        }

        /// <summary>
        /// Waits first and then polls, looping until the coroutine is stopped. A successful menu
        /// triggers a settings reload only when the service was not Available or the menu id
        /// changed. menuId changes only after the settings also load, so a failed settings load
        /// marks the service Unavailable and the next tick tries again. A failed menu marks the
        /// service Unavailable only if it is not already in that state.
        /// </summary>
        private IEnumerator updateMenu(Int32 updateInterval)
        {
            while (true)
            {
                yield return new WaitForSeconds(updateInterval);

                LoadCurrentMenu(foodMenueResponse =>
                {
                    if (foodMenueResponse.Success)
                    {
                        if ((serviceState != ServiceState.Available) || (foodMenueResponse.Id != menuId))
                        {
                            LoadRestaurantSettings(response =>
                            {
                                if (response.Success)
                                {
                                    menuId = foodMenueResponse.Id;
                                    Settings = response.Settings;
                                    processServiceAvailable();
                                }
                                else
                                {
                                    processServiceUnavailable();
                                }
                            });
                        }
                    }
                    else if (serviceState != ServiceState.Unavailable)
                    {
                        processServiceUnavailable();
                    }
                });
            }
        }

        /// <summary>
        /// Subscribes to the current screen's jackpot activation, then starts the settings and menu
        /// load.
        /// </summary>
        private void onSessionStarted(AuthResponse response)
        {
            if (GALROREL.I.Screens.CurrentScreen != null && GALROREL.I.Screens.CurrentScreen.Jackpot != null)
                GALROREL.I.Screens.CurrentScreen.Jackpot.GameActivateEvent += onJackpotActivated;

            checkToLoadInfo();
        }

        private void onSessionRestored(Boolean fromMaintenance)
        {
            if (GALROREL.I.Screens.CurrentScreen != null && GALROREL.I.Screens.CurrentScreen.Jackpot != null)
                GALROREL.I.Screens.CurrentScreen.Jackpot.GameActivateEvent += onJackpotActivated;
            checkToLoadInfo();
        }

        /// <summary>
        /// Unsubscribes from the jackpot, stops the poll and resets the state to None. The cart is
        /// not touched here.
        /// </summary>
        private void onSessionClosed()
        {
            if (GALROREL.I.Screens.CurrentScreen != null && GALROREL.I.Screens.CurrentScreen.Jackpot != null)
                GALROREL.I.Screens.CurrentScreen.Jackpot.GameActivateEvent -= onJackpotActivated;

            stopMenuUpdateCoroutine();
            serviceState = ServiceState.None;
        }

        /// <summary>
        /// Runs the same teardown as a session close.
        /// </summary>
        private void onMaintenanceModeStarted()
        {
            if (GALROREL.I.Screens.CurrentScreen != null && GALROREL.I.Screens.CurrentScreen.Jackpot != null)
                GALROREL.I.Screens.CurrentScreen.Jackpot.GameActivateEvent -= onJackpotActivated;

            stopMenuUpdateCoroutine();
            serviceState = ServiceState.None;
        }

        /// <summary>
        /// Continues the menu load that checkToLoadInfo deferred because no device serial was
        /// known.
        /// </summary>
        private void onAppInfoLoaded(AppOpenInfo info)
        {
            loadInfo();
        }

        private void onJackpotActivated()
        {
            if (IsServiceAvailable)
            {
                ShowPromo();
            }
        }

        /// <summary>
        /// Removing before adding keeps at most one subscription when this is called repeatedly.
        /// The handler stays subscribed after it runs, so each later OnOpenUrl reloads the menu
        /// again.
        /// </summary>
        private void loadAppInfo()
        {
            GALROREL.I.Platform.OnOpenUrl -= onAppInfoLoaded;
            GALROREL.I.Platform.OnOpenUrl += onAppInfoLoaded;
        }

        /// <summary>
        /// The state is set in every case; the promo page opens only while the promo flag is on.
        /// </summary>
        private void processServiceAvailable()
        {
            serviceState = ServiceState.Available;

            if (IsPromoPanelEnabled)
            {
                ShowPromo();
            }
        }

        /// <summary>
        /// The state is set in every case; the error page opens only while the promo flag is on.
        /// </summary>
        private void processServiceUnavailable()
        {
            serviceState = ServiceState.Unavailable;

            if (IsPromoPanelEnabled)
            {
                ShowError();
            }
        }

        private void invokeOrderUpdate()
        {
            if (OrderUpdateEvent != null) OrderUpdateEvent.Invoke();
        }

        #endregion
    }
}
