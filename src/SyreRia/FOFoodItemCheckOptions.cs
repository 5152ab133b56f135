/*
 * Shows one checkbox-style group for a food modifier: the modifier's name as the title and one
 * toggle per menu item of its first menu-items entry. The toggles are sorted by SortOrder and
 * preset from SelectedByDefault. Each toggle change reports the modifier, the food and the new
 * value to the handler. When switching a toggle on pushes the number of toggles on past
 * SelectionMaximum, earlier-listed selections are switched off until the limit holds, and the
 * toggle just chosen is never the one switched off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class FOFoodItemCheckOptions : MonoBehaviour
    {
        public delegate void Handler(FoodModifier foodModifier, Food food, bool value);

        [SerializeField]
        private Text titleText;

        [SerializeField]
        private Transform contentRoot;

        private Handler handler;

        private FoodModifier foodModifier;

        /// <summary>
        /// Cached after the first load, so a toggle type passed to a later Initialize on the same
        /// instance does not change it.
        /// </summary>
        private FOFoodItemOptionToggle itemRadioPrefab;

        private List<FOFoodItemOptionToggle> options;

        public void Initialize(FoodModifier foodModifier, FOFoodItemOptionToggle.Type type = FOFoodItemOptionToggle.Type.Regular, Handler handler = null)
        {
            this.handler = handler;

            this.foodModifier = foodModifier;

            options = new List<FOFoodItemOptionToggle>();

            titleText.text = foodModifier.Name;

            initializePrefabs(type);

            // Only the first entry of ModifiersMenuItems is shown, so the modifier must have at
            // least one.
            showItems(foodModifier.ModifiersMenuItems[0].MenuItems);
        }

        private void showItems(Food[] foods)
        {
            List<Food> sortedFoods = new List<Food>(foods);

            sortedFoods.Sort(delegate (Food x, Food y)
            {
                // Subtraction gives ascending SortOrder; List.Sort is not stable, so foods with
                // equal SortOrder may appear in any order.
                return x.SortOrder - y.SortOrder;
            });

            foreach (Food food in sortedFoods)
            {
                options.Add(createRadioItem(food));
            }
        }

        private void initializePrefabs(FOFoodItemOptionToggle.Type type)
        {
            if (itemRadioPrefab == null)
            {
                // A type outside these three cases leaves the prefab null.
                switch (type)
                {
                    case FOFoodItemOptionToggle.Type.Regular:
                        itemRadioPrefab = Resources.Load<FOFoodItemOptionToggle>("Prefabs/FoodOrder/Items/FOFoodItemOptionToggle");
                        break;

                    case FOFoodItemOptionToggle.Type.Suggestion:
                        itemRadioPrefab = Resources.Load<FOFoodItemOptionToggle>("Prefabs/FoodOrder/Items/FOSuggestionFoodItemOptionToggle");
                        break;

                    case FOFoodItemOptionToggle.Type.Check:
                        itemRadioPrefab = Resources.Load<FOFoodItemOptionToggle>("Prefabs/FoodOrder/Items/FOCheckFoodItemOptionToggle");
                        break;
                }
            }
        }

        private FOFoodItemOptionToggle createRadioItem(Food food)
        {
            FOFoodItemOptionToggle foodRadioItem = Instantiate(itemRadioPrefab);

            foodRadioItem.transform.SetParent(contentRoot, false);

            foodRadioItem.Initialize(food, onValueChange);

            foodRadioItem.SetToggleValue(food.SelectedByDefault);

            return foodRadioItem;
        }

        /// <summary>
        /// Check current selections against max value and set toggle accordingly
        /// </summary>
        private void checkSelectionMaximum(FOFoodItemOptionToggle lastToggle)
        {
            // A maximum of 0 means no limit.
            if (foodModifier.SelectionMaximum == 0)
            {
                return;
            }

            int selectedCount = 0;

            foreach (FOFoodItemOptionToggle item in options)
            {
                if (item.IsOn)
                {
                    selectedCount++;
                }
            }

            // Example: with a maximum of 2 and A and B on, turning on C counts 3. A, the first
            // other toggle that is on, is switched off, the recount gives 2, and the recursion
            // stops.
            if(selectedCount > foodModifier.SelectionMaximum)
            {
                FOFoodItemOptionToggle toggleToChange = options.Find(delegate (FOFoodItemOptionToggle obj)
                {
                    return obj != lastToggle && obj.IsOn;
                });

                // Null only when no other toggle is on, which also ends the recursion.
                if(toggleToChange != null)
                {
                    toggleToChange.SetToggleValue(false);

                    checkSelectionMaximum(lastToggle);
                }
            }
        }

        private void setResult(FoodModifier foodModifier, Food food, bool value)
        {
            if (handler != null)
            {
                handler(foodModifier, food, value);
            }
        }

        /// <summary>
        /// Sets modifier
        /// </summary>
        private void onValueChange(FOFoodItemOptionToggle toggle, Food food, bool value)
        {
            // Only a selection can exceed the maximum, so deselections skip the check; both kinds
            // are still reported.
            if (value)
            {
                checkSelectionMaximum(toggle);
            }

            setResult(foodModifier, food, value);
        }
    }
}
