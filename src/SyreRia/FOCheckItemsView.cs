/*
 * Builds the scrollable list of a check under contentRoot. It adds one item per ordered food,
 * then, for a non-empty tab, a separator and read-only tab items. Last come a separator and
 * suggestion items, which arrive later from an asynchronous LoadCheckUpsells callback. Prefabs are
 * loaded from Resources on the first Initialize. Clicks on check or suggestion items come back as
 * Result.Add with the item, order and count, and a click on the tab separator comes back as
 * Result.NotYourTab; both go to the handler given to Initialize. Every tracked item can close the
 * others' options through hideOpenOptions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace SyreRia
{
    public class FOCheckItemsView : MonoBehaviour
    {
        public enum Result
        {
            Add,
            NotYourTab
        }

        /// <summary>
        /// For NotYourTab the item and order are null and the count is 0.
        /// </summary>
        public delegate void Handler(Result result, FOCheckFoodItem item, FoodOrder order, int count);

        [SerializeField]
        private RectTransform contentRoot;

        [SerializeField]
        private RectTransform bottomLine;

        [SerializeField]
        private ScrollRect scrollRect;

        /// <summary>
        /// Prefabs are cached per instance, so a second Initialize reuses them.
        /// </summary>
        private FOCheckFoodItem foodItemPrefab;
        private FOTabCheckFoodItem tabItemPrefab;
        private Transform suggestionSeparatorPrefab;
        private FOItemsInYourTabTextItem tabItemsSeparatorPrefab;

        private FoodOrder[] foodOrders;
        private FoodOrder[] ordersInTab;

        /// <summary>
        /// Holds the check items and the suggestion items but not the tab items, so only those two
        /// kinds are closed by hideOpenOptions.
        /// </summary>
        private List<FOCheckFoodItem> foodItems;

        private Handler handler;

        public void Initialize(FoodOrder[] foodOrders, FoodOrder[] ordersInTab, Handler handler = null)
        {
            this.foodOrders = foodOrders;
            this.ordersInTab = ordersInTab;

            this.handler = handler;

            foodItems = new List<FOCheckFoodItem>();

            initializePrefabs();

            createList();
        }

        /// <summary>
        /// The call order fixes the visual order, since each new child is appended at the end of
        /// contentRoot. Suggestions land last because they are created only when the response
        /// arrives.
        /// </summary>
        private void createList()
        {
            if (foodOrders != null)
            {
                showItems(foodOrders);
            }

            if (ordersInTab != null && ordersInTab.Length > 0)
            {
                createTabItemSeparator();

                showTabItems(ordersInTab);
            }

            if (foodOrders != null && foodOrders.Length > 0)
            {
                showSuggestions(foodOrders);
            }
        }

        private void showSuggestions(FoodOrder[] orders)
        {
            List<string> foodIds = new List<string>();

            foreach(FoodOrder order in orders)
            {
                foodIds.Add(order.Food.Id.ToString());
            }

            // The callback may run after this view has been destroyed; Unity's overloaded equality
            // makes this == null then, so a late response is ignored.
            GALROREL.I.Foods.LoadCheckUpsells(delegate (FoodsResponse response)
            {
                if(this != null)
                {
                    if (response.Success)
                    {
                        // The separator is added on any successful response, even one that carries
                        // no foods.
                        createSuggestionSeparator();

                        if (response.Foods != null)
                        {
                            foreach (Food food in response.Foods)
                            {
                                // Each suggestion is wrapped as an order with no options and a
                                // count of 0 and created as a non-check item.
                                foodItems.Add(createFoodItem(new FoodOrder(food, new FoodOrderOption[0], 0), false));
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Error while loading foods");
                    }
                }
            });
        }

        private void showTabItems(FoodOrder[] ordersInTab)
        {
            foreach(FoodOrder order in ordersInTab)
            {
                // Tab items get no click or hide callbacks and are not kept in foodItems.
                createTabFoodItem(order, false);
            }
        }

        private void showItems(FoodOrder[] orders)
        {
            foreach(FoodOrder order in orders)
            {
                foodItems.Add(createFoodItem(order, true));
            }
        }

        private void initializePrefabs()
        {
            if(foodItemPrefab == null)
            {
                foodItemPrefab = Resources.Load<FOCheckFoodItem>("Prefabs/FoodOrder/Items/FOCheckFoodItem");
            }

            if(tabItemPrefab == null)
            {
                tabItemPrefab = Resources.Load<FOTabCheckFoodItem>("Prefabs/FoodOrder/Items/FOTabCheckFoodItem");
            }

            if(suggestionSeparatorPrefab == null)
            {
                suggestionSeparatorPrefab = Resources.Load<Transform>("Prefabs/FoodOrder/Items/FOSuggestionTextItem");
            }

            if(tabItemsSeparatorPrefab == null)
            {
                tabItemsSeparatorPrefab = Resources.Load<FOItemsInYourTabTextItem>("Prefabs/FoodOrder/Items/FOItemsInYourTabTextItem");
            }
        }

        private void createSuggestionSeparator()
        {
            Transform separator = Instantiate(suggestionSeparatorPrefab);

            separator.transform.SetParent(contentRoot, false);
        }

        private void createTabItemSeparator()
        {
            FOItemsInYourTabTextItem separator = Instantiate(tabItemsSeparatorPrefab);

            separator.transform.SetParent(contentRoot, false);

            separator.SetNotYourTabClickHandler(onNotYourTabClicked);
        }

        private FOCheckFoodItem createFoodItem(FoodOrder order, bool isCheckItem)
        {
            FOCheckFoodItem foodItem = Instantiate(foodItemPrefab);

            foodItem.transform.SetParent(contentRoot, false);

            // Passes hideOpenOptions so this item can close the options of the other items, and
            // onFoodClicked so it can report a chosen count.
            foodItem.Initialize(order, isCheckItem, scrollRect, contentRoot, bottomLine, hideOpenOptions, onFoodClicked);

            return foodItem;
        }

        private FOTabCheckFoodItem createTabFoodItem(FoodOrder order, bool isCheckItem)
        {
            FOTabCheckFoodItem foodItem = Instantiate(tabItemPrefab);

            foodItem.transform.SetParent(contentRoot, false);

            foodItem.Initialize(order);

            return foodItem;
        }

        private void hideOpenOptions()
        {
            foreach(FOCheckFoodItem item in foodItems)
            {
                if(item != null)
                {
                    item.HideOptions();
                }
            }
        }

        private void onFoodClicked(FOCheckFoodItem item, FoodOrder order, int count)
        {
            setResult(Result.Add, item, order, count);
        }

        private void onNotYourTabClicked()
        {
            setResult(Result.NotYourTab);
        }

        /// <summary>
        /// The defaults serve the NotYourTab case; with no handler the result is dropped.
        /// </summary>
        private void setResult(Result result, FOCheckFoodItem item = null, FoodOrder order = null, int count = 0)
        {
            if (handler != null)
            {
                handler(result, item, order, count);
            }
        }
    }
}
