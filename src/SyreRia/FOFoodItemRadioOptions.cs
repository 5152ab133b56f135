/*
 * Shows one single-choice group for a food modifier. It holds ToggleGroup toggles for the menu
 * items of the modifier's first menu-items entry, sorted by SortOrder and preset from
 * SelectedByDefault. Selecting a toggle switches every other toggle off and reports the chosen
 * food. A deselection is reported, as a null food, only when it leaves no toggle on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class FOFoodItemRadioOptions : MonoBehaviour
    {
        public delegate void Handler(FoodModifier foodModifier, Food food);

        [SerializeField]
        private Text titleText;

        [SerializeField]
        private ToggleGroup toggleGroup;

        [SerializeField]
        private Transform contentRoot;

        private Handler handler;

        private FoodModifier foodModifier;

        private FOFoodItemOptionToggle itemRadioPrefab;

        private List<FOFoodItemOptionToggle> options;

        public void Initialize (FoodModifier foodModifier, FOFoodItemOptionToggle.Type type = FOFoodItemOptionToggle.Type.Regular, Handler handler = null)
        {
            this.handler = handler;

            this.foodModifier = foodModifier;

            options = new List<FOFoodItemOptionToggle>();

            titleText.text = foodModifier.Name;

            // Emptying the group is allowed only when the modifier requires no selection and no
            // item starts selected. For example, SelectionMinimum 0 with one default item still
            // keeps the group from being emptied.
            toggleGroup.allowSwitchOff = foodModifier.SelectionMinimum == 0 && foodModifier.ModifiersMenuItems[0].MenuItems.All (i => !i.SelectedByDefault);

            initializePrefabs(type);

            showItems(foodModifier.ModifiersMenuItems[0].MenuItems);
        }

        private void showItems(Food[] foods)
        {
            List<Food> sortedFoods = new List<Food>(foods);

            sortedFoods.Sort(delegate (Food x, Food y)
            {
                return x.SortOrder - y.SortOrder;
            });
            
            foreach(Food food in sortedFoods)
            {
                options.Add(createRadioItem(food));
            }
        }

        private void initializePrefabs(FOFoodItemOptionToggle.Type type)
        {
            if(itemRadioPrefab == null)
            {
                switch(type)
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

            // Joined before the default value is set, so the default selection is made inside the
            // group.
            foodRadioItem.SetToggleGroup(toggleGroup);

            foodRadioItem.Initialize(food, onValueChange);

            foodRadioItem.SetToggleValue(food.SelectedByDefault);

            return foodRadioItem;
        }

        private void setResult(FoodModifier foodModifier, Food food)
        {
            if (handler != null)
            {
                handler(foodModifier, food);
            }
        }

        private void onValueChange(FOFoodItemOptionToggle toggle, Food food, bool value)
        {
            if(value)
            {
                // Turns the others off directly, in addition to what the ToggleGroup does.
                foreach(FOFoodItemOptionToggle option in options)
                {
                    if(option != toggle)
                    {
                        option.SetToggleValue(false);
                    }
                }
            }
            else if (options.Any(o => o.IsOn))
            {
                // Moving from one option to another also produces an off change for the old option
                // while the new one is on. That change is dropped here so that only the new
                // selection is reported.
                return;
            }

            // A null food tells the handler the modifier now has no choice.
            setResult(foodModifier, value ? food : null);
        }
    }
}
