/*
 * Drives the main ordering navigation by opening panel pages and reacting to the result each page
 * reports through a callback. From the promo page the user reaches categories, foods, details and
 * suggestions, and chosen items are added to the shared order list in GALROREL.I.Foods. The check
 * page sends the order, changes counts, starts a tip change or closes the tab. Each callback
 * returns a flag to the panel, and every Back result returns true. Subclasses reuse these
 * protected helpers and override Start to pick the entry page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Text;

namespace SyreRia
{
	public class FOMainFlow : FOAbstractFlow
	{
		public FOMainFlow (FoodOrderPanel panel) : base (panel)
		{
		}

		public override void Start ()
		{			
			// The promo page is animated in only when the panel is expanded.
			if (panel.CurrentPageState == FoodOrderPanel.PageState.Expanded) {
				showPromoPage (true);
			} else {
				showPromoPage (false);
			}	
		}

		protected void showPromoPage (bool animate)
		{			
			// A Restaurant2UId that is missing or not a number parses to 0, which hides the 2U
			// menu option; "12" gives 12, and that id is passed on when the option is chosen.
			int restaurant2UMenuId = 0;
			int.TryParse (GALROREL.I.Settings.Settings.Ads.Restaurant2UId, out restaurant2UMenuId);
			panel.ShowPromoPage (restaurant2UMenuId > 0, GALROREL.I.Settings.Settings.Ads.Menu2UName, GALROREL.I.Settings.Settings.Ads.Image2UUrl, animate, (result, category) => {
				switch (result) {
				case FOPromoPage.Result.OpenFoods:
					showCategoryPage (null, -1, -1, true);
					break;
				case FOPromoPage.Result.Open2UMenu:
					showCategoryPage (null, -1, restaurant2UMenuId, true);
					break;
				case FOPromoPage.Result.OpenCategory:
					showFoodsPage (category.CategoryId, -1, true);
					break;
				}
			});
		}

		protected void showCategoryPage (FoodCategory[] categories = null, int categoryId = -1, int restaurant2UMenuId = -1, bool animate = false)
		{
			panel.ShowFoodCategoryPage (categories, categoryId, restaurant2UMenuId, animate, (result, category, food) => {
				switch (result) {
				case FOFoodCategoryPage.Result.OpenFoods:
					showFoodsPage (category.CategoryId, restaurant2UMenuId);
					return false;
				case FOFoodCategoryPage.Result.AddFood:
					// A food with modifiers opens its detail page first; otherwise one plain unit
					// is added at once, followed by suggestions for its category.
					if (food.HasModifiers) {
						showFoodDetailPage (food, food.CategoryId);
					} else {							
						addOrder (new FoodOrder (food, new FoodOrderOption[0], 1), false);
						showSuggestionsPage (food.CategoryId, food);
					}
					return false;
				}
				return true;
			});
		}

		protected void showFoodsPage (int categoryId, int restaurant2UMenuId = -1, bool animate = false)
		{
			GALROREL.I.Analytics.TrackEvent ("Menu Category Pressed", "category_id", categoryId);
			panel.ShowFoodsPage (categoryId, restaurant2UMenuId, animate, (result, foods, food, subCategory, pos) => {
				switch (result) {
				case FOFoodsPage.Result.Back :
					// When the foods page is the only page, Back and OpenCategories put a category
					// page beneath it.
					if(panel.PagesCount == 1){
						showCategoryPage(null, -1, -1, false);
					}
					return true;
				case FOFoodsPage.Result.OpenCategories :
					if(panel.PagesCount == 1){
						showCategoryPage(null, -1, -1, false);
					}
					return true;
				case FOFoodsPage.Result.OpenSubCategoryFoods:
					// Subcategories open as another foods page that keeps the same 2U menu id.
					showFoodsPage(subCategory.CategoryId, restaurant2UMenuId, false);
					return false;
				case FOFoodsPage.Result.OpenFoodDetail:
					// The tapped position seeds the zoom animation of the enlarged page.
					FOFoodImageZoomAnimationInfo animInfo = new FOFoodImageZoomAnimationInfo(food.ImageUrl, pos);
					showEnlargedDetailPage (foods, food, categoryId, false, false, animInfo);
					return false;
				case FOFoodsPage.Result.AddFood:
					Debug.Log("AddFood: " + food.Name);
					if (food.HasModifiers) {
						showFoodDetailPage (food, categoryId);
					} else {							
						addOrder (new FoodOrder (food, new FoodOrderOption[0], 1), false);
						showSuggestionsPage (food.CategoryId, food);
					}
					return false;
				}
				return true;
			});
		}

		protected void showFoodDetailPage (Food food, int categoryId, bool suggested = false, bool animate = false)
		{
			// Analytics fall back to Title when Name is null or empty.
			GALROREL.I.Analytics.TrackEvent ("Menu Item Pressed", "item_name", string.IsNullOrEmpty (food.Name) ? food.Title : food.Name, "item_price", food.Price, "is_suggested", suggested);
			panel.ShowFoodDetailPage (food, animate, (result, order) => {
				switch (result) {
				case FOFoodDetailPage.Result.Back:
					return true;
				case FOFoodDetailPage.Result.AddToCheck:
					addOrder (order, suggested);
					// Suggestions use the food's own category rather than the categoryId passed
					// in.
					showSuggestionsPage (food.CategoryId, food);
					return false;
				}
				return true;
			});
		}

		protected void showEnlargedDetailPage (System.Collections.Generic.List<Food> foods, Food food, int categoryId, bool suggested = false, bool animate = false, FOAnimationInfo animationInfo = null)
		{
			panel.ShowEnlargedDetailPage (foods, food, animate, (result, resultFood) => {
				switch (result) {
				case FOFoodEnlargedDetailPage.Result.Back:
					return true;
				case FOFoodEnlargedDetailPage.Result.AddFood:
					if (resultFood.HasModifiers) {
						showFoodDetailPage (resultFood, categoryId, suggested, false);
					} else {							
						addOrder (new FoodOrder (resultFood, new FoodOrderOption[0], 1), false);
						showSuggestionsPage (resultFood.CategoryId, resultFood);
					}
					return false;
				// Resets the stack to a single category page before returning.
				case FOFoodEnlargedDetailPage.Result.OpenCategories:
					clearPages ();
					showCategoryPage ();
					return true;
				}
				return true;
			}, animationInfo);
		}

		protected void showSuggestionsPage (int categoryId, Food submittedFood, bool animate = false)
		{			
			panel.ShowSuggestionsPage (categoryId, submittedFood, animate, (result, order, added) => {
				switch (result) {
				case FOSuggestionsPage.Result.Back:
					return true;
				case FOSuggestionsPage.Result.OpenCheck:
					showCheckPage ();
					return true;
				case FOSuggestionsPage.Result.AddOrder:
					// The added flag maps to a count of 1 or 0 for the suggested item's order.
					changeOrder (order, added ? 1 : 0);
					return false;
				case FOSuggestionsPage.Result.ContinueOrdering:
					clearPages ();
					showCategoryPage ();
					return true;
				}
				return true;
			});
		}

		protected void showCheckPage (bool animate = false)
		{
			// The stack is reset to a category page, and the check opens on top of it.
			clearPages ();
			showCategoryPage ();
			// Tab details are passed only while a tab is open; otherwise null is passed.
			panel.ShowCheckPage (GALROREL.I.Foods.Orders, GALROREL.I.Orders.IsTabOpened ? GALROREL.I.Orders.TabInfo : null, animate, (message) => {
				switch (message.Result) {
				case FOCheckPage.Result.Back:
					return true;
				case FOCheckPage.Result.TabPayment:
				case FOCheckPage.Result.RegularPayment:
					// Tab and regular payments take the same path, using the tip and carry-out
					// choice from the check page.
					sendOrder (message.TipAmount, message.CarryOut);
					return false;
				case FOCheckPage.Result.GratuityChange:
					// Tip changes go through the PIN flow only when a tab is open. A failure
					// closes the check with an alert, and a cancel makes the check page
					// recalculate its totals.
					if (GALROREL.I.Orders.IsTabOpened) {
						GALROREL.I.Flow.StartSetTipFlow (message.TipAmount, (result) => {
							switch (result) {
							case SetTipFlow.Result.Success:								
								break;
							case SetTipFlow.Result.Fail:
								closeCheckPageWithAlert ();
								break;
							case SetTipFlow.Result.Cancel:
								message.CheckPage.CalculateOrder ();
								break;
							}
						});
					}
					return false;
				case FOCheckPage.Result.ChangeOrder:
					changeOrder (message.Order, message.Count);
					return false;
				case FOCheckPage.Result.CloseTab:
					closeTab ();
					GALROREL.I.Analytics.TrackEvent ("Tab Closed", "reason", "manual");
					return true;
				case FOCheckPage.Result.NotYourTab:
					closeTab ();
					GALROREL.I.Analytics.TrackEvent ("Tab Closed", "reason", "not_your_tab");
					return true;
				case FOCheckPage.Result.Close:
					if (GALROREL.I.Foods.IsPromoPanelEnabled) {
						showPromoPage (true);	
					} else {						
						panel.CloseExpandedPage ();
					}
					return true;
				}
				return true;
			});
		}

		protected void collapsePage ()
		{
			// Returns to the promo page when the promo panel is enabled; otherwise closes the
			// expanded page.
			if (GALROREL.I.Foods.IsPromoPanelEnabled) {
				showPromoPage (true);	
			} else {						
				panel.CloseExpandedPage ();
			}
		}

		protected void closeCheckPageWithAlert ()
		{
			// Called when a tab operation fails; the alert is shown first and then the page
			// collapses.
			panel.ShowAlertPopup ("For security reasons we closed the tab. You can proceed to place a new order " + 
"and optionally start a new tab.", 
null, "Alert");
			collapsePage ();
		}

		protected void clearPages ()
		{
			panel.ClearPages ();
		}

		protected void addOrder (FoodOrder order, bool suggested)
		{
			// An order already counted 5 or more times is ignored, and no analytics event is sent.
			if (GALROREL.I.Foods.GetOrderCount (order) >= 5) {
				return;
			}
			// Joins modifier names with commas and trims the trailing one: Cheese and Bacon give
			// "Cheese,Bacon", and no options give an empty string.
			StringBuilder sb = new StringBuilder ();
			foreach (FoodOrderOption option in order.Options) {
				sb.Append (option.MenuItemName + ",");
			}
			if (sb.Length > 0) {
				sb.Remove (sb.Length - 1, 1);
			}
			GALROREL.I.Analytics.TrackEvent ("Item Added", "item_name", order.Food.Name, "item_price", order.Food.Price, "is_suggested", suggested, "modifiers", sb.ToString ());
			GALROREL.I.Foods.AddOrder (order);
		}

		protected void sendOrder (float tipAmount, bool carryOut)
		{
			// On success the order is processed, the local orders are cleared and the page
			// collapses. A cancel leaves the check as it is. A failure alerts with the error
			// message and code before collapsing, and a failed tab close shows the security alert.
			GALROREL.I.Foods.SendOrder (tipAmount, carryOut, (paymentMessage) => {
				switch (paymentMessage.Result) {
				case CreditCardPaymentFlow.Result.Success:
					processFoodOrderComplete ();
					collapsePage ();
					break;
				case CreditCardPaymentFlow.Result.Cancel:
					break;
				case CreditCardPaymentFlow.Result.Fail:
					panel.ShowAlertPopup ("Transaction is cancelled. " + paymentMessage.ErrorMessage + 
						" (" + paymentMessage.ErrorCode + ")", null, "Transaction Error");
					collapsePage ();
					break;
				case CreditCardPaymentFlow.Result.TabCloseFail:
					closeCheckPageWithAlert ();
					break;
				}
			});
		}

		protected void changeOrder (FoodOrder order, int count)
		{
			GALROREL.I.Foods.ChangeOrderCount (order, count);
		}

		protected void closeTab ()
		{
			GALROREL.I.Orders.CloseTab ();
		}

		protected void processFoodOrderComplete(){
			// Processing runs before the local order list is cleared.
			GALROREL.I.Foods.ProcessFoodBuyComplete(null);
			GALROREL.I.Foods.ClearOrders();
		}
	}
}
