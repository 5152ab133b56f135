/*
 * Collects the modifier choices for one food and turns them into a FoodOrder. Each modifier gets a
 * radio or checkbox group built under optionsRoot. The groups report changes to
 * onFoodRadioOptionChange and onFoodCheckOptionChange. These update the options dictionary, which
 * holds the chosen FoodOrderOption lists per modifier, then send Result.OptionChanged with a
 * freshly built order. The add-to-check button sends Result.AddToCheck the same way. Initialize
 * must run before Clear, SetOptions or Order, because it creates the dictionary and lists they
 * use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace SyreRia
{
    public class FOFoodOptionsView : MonoBehaviour
    {
        public enum Result
        {
            AddToCheck,
            OptionChanged
        }

        public delegate void Handler(Result result, FoodOrder order, int count);

        [SerializeField]
        private Button addToCheckButton;

        [SerializeField]
        private Transform optionsRoot;

        [SerializeField]
        private FOFoodItemRadioOptions radioOptionsPrefab;

        [SerializeField]
        private FOFoodItemCheckOptions checkOptionsPrefab;

        private Handler handler;

        /// <summary>
        /// Current choices per modifier. A radio modifier holds at most one option and a checkbox
        /// modifier one per checked item; a list emptied by unchecking stays as a key and adds
        /// nothing to the order.
        /// </summary>
        private Dictionary<FoodModifier, List<FoodOrderOption>> options;

        private List<FOFoodItemRadioOptions> radioOptionsList;
        private List<FOFoodItemCheckOptions> checkOptionsList;

        /// <summary>
        /// Passed to every group so that its toggles use the matching prefab.
        /// </summary>
        private FOFoodItemOptionToggle.Type toggleTypes;

        private Food food;

        /// <summary>
        /// The order to fill. It stays null until createOrder first makes one, and that same object
        /// is reused afterwards.
        /// </summary>
        private FoodOrder order;

        /// <summary>
        /// Each read rebuilds and overwrites the stored order, so a caller holding an earlier
        /// result sees the change.
        /// </summary>
        public FoodOrder Order
        {
            get
            {
                return createOrder();
            }
        }

        /// <summary>
        /// The options parameter shadows the field. The choice dictionary starts empty even when an
        /// order is passed, so the first build replaces that order's Options with the current
        /// choices.
        /// </summary>
        public void Initialize(Food food, FoodModifier[] options = null, FoodOrder order = null, FOFoodItemOptionToggle.Type toggleTypes = FOFoodItemOptionToggle.Type.Regular, Handler handler = null)
        {
            this.handler = handler;

            this.food = food;
            this.order = order;
            this.toggleTypes = toggleTypes;

            this.options = new Dictionary<FoodModifier, List<FoodOrderOption>>();

            radioOptionsList = new List<FOFoodItemRadioOptions>();
            checkOptionsList = new List<FOFoodItemCheckOptions>();

            initializePrefabs();

            if (options != null)
            {
                showOptions(options);
            }
        }

        /// <summary>
        /// Unity defers Destroy to the end of the frame, so the old groups stay visible until then,
        /// while the recorded choices are cleared at once.
        /// </summary>
        public void Clear()
        {
            foreach (FOFoodItemRadioOptions option in radioOptionsList)
            {
                Destroy(option.gameObject);
            }

            foreach (FOFoodItemCheckOptions option in checkOptionsList)
            {
                Destroy(option.gameObject);
            }

            radioOptionsList.Clear();
            checkOptionsList.Clear();

            options.Clear();
        }

        public void SetOptions(FoodModifier[] options)
        {
            Clear();

            showOptions(options);
        }

        /// <summary>
        /// Modifiers are shown by ascending SortOrder. Those whose first menu-items entry has no
        /// items are skipped, and selection types other than RADIO and CHECKBOX get no group.
        /// </summary>
        private void showOptions(FoodModifier[] modifiers)
        {
            List<FoodModifier> sortedModifiers = new List<FoodModifier>(modifiers);

            sortedModifiers.Sort(delegate (FoodModifier x, FoodModifier y)
            {
                return x.SortOrder - y.SortOrder;
            });

            foreach (FoodModifier modifier in sortedModifiers)
            {
                if(modifier.ModifiersMenuItems[0].MenuItems == null)
                {
                    continue;
                }

                switch (modifier.SelectionType)
                {
                    case FoodModifierSelectionType.RADIO:
                        radioOptionsList.Add(createFoodRadioOption(modifier));
                        break;

                    case FoodModifierSelectionType.CHECKBOX:
                        checkOptionsList.Add(createFoodCheckOption(modifier));
                        break;
                }
            }
        }

        private void initializePrefabs()
        {
            if (radioOptionsPrefab == null)
            {
                radioOptionsPrefab = Resources.Load<FOFoodItemRadioOptions>("Prefabs/FoodOrder/Items/FOFoodItemRadioOptions");
            }

            if (checkOptionsPrefab == null)
            {
                checkOptionsPrefab = Resources.Load<FOFoodItemCheckOptions>("Prefabs/FoodOrder/Items/FOFoodItemCheckOptions");
            }
        }

        private FOFoodItemRadioOptions createFoodRadioOption(FoodModifier modifier)
        {
            FOFoodItemRadioOptions foodOption = Instantiate(radioOptionsPrefab);

            foodOption.transform.SetParent(optionsRoot, false);

            foodOption.Initialize(modifier, toggleTypes, onFoodRadioOptionChange);

            return foodOption;
        }

        private FOFoodItemCheckOptions createFoodCheckOption(FoodModifier modifier)
        {
            FOFoodItemCheckOptions foodOption = Instantiate(checkOptionsPrefab);

            foodOption.transform.SetParent(optionsRoot, false);

            foodOption.Initialize(modifier, toggleTypes, onFoodCheckOptionChange);

            return foodOption;
        }

        /// <summary>
        /// Flattens every modifier's choices into one array, in the dictionary's enumeration order.
        /// Count is reset to 1 on each build, replacing any count the order held before.
        /// </summary>
        private FoodOrder createOrder()
        {
            List<FoodOrderOption> optionsList = new List<FoodOrderOption>();

            if(options.Count > 0)
            {
                foreach(List<FoodOrderOption> optionLists in options.Values)
                {
                    optionsList.AddRange(optionLists);
                }
            }

            if(order == null)
            {
                order = new FoodOrder();
            }

            order.Food = food;
            order.Options = optionsList.ToArray();
            order.Count = 1;

            return order;
        }

        /// <summary>
        /// Count defaults to 1, matching what createOrder sets.
        /// </summary>
        private void setResult(Result result, FoodOrder order, int count = 1)
        {
            if (handler != null)
            {
                handler(result, order, count);
            }
        }

        private void onFoodRadioOptionChange(FoodModifier foodModifier, Food food)
        {
            // A null food means the radio group has no selection left, so the modifier's entry is
            // removed entirely.
            if (food == null)
            {
                options.Remove(foodModifier);
                setResult(Result.OptionChanged, createOrder());
                return;
            }

            // Copies only the name, id and price of the chosen food, with a quantity of 1.
            FoodOrderOption option = new FoodOrderOption();
            option.MenuItemName = food.Name;
            option.MenuItemId = food.Id;
            option.MenuItemPrice = food.Price;
            option.Quantity = 1;

            if (options.ContainsKey(foodModifier))
            {
                // A radio modifier keeps only its latest choice.
                options[foodModifier].Clear();
                options[foodModifier].Add(option);
            }
            else
            {
                List<FoodOrderOption> optionList = new List<FoodOrderOption>();

                optionList.Add(option);

                options.Add(foodModifier, optionList);
            }

            setResult(Result.OptionChanged, createOrder());
        }

        private void onFoodCheckOptionChange(FoodModifier foodModifier, Food food, bool added)
        {
            if (added)
            {
                FoodOrderOption option = new FoodOrderOption();
                option.MenuItemName = food.Name;
                option.MenuItemId = food.Id;
                option.MenuItemPrice = food.Price;
                option.Quantity = 1;

                if (options.ContainsKey(foodModifier))
                {
                    options[foodModifier].Add(option);
                }
                else
                {
                    List<FoodOrderOption> optionList = new List<FoodOrderOption>();

                    optionList.Add(option);

                    options.Add(foodModifier, optionList);
                }
            }
            else
            {
                if (options.ContainsKey(foodModifier))
                {
                    List<FoodOrderOption> optionsList = options[foodModifier];

                    // Removes the first option with this food's id; if the same id was added
                    // twice, one copy remains.
                    int index = optionsList.FindIndex(delegate (FoodOrderOption obj)
                    {
                        return obj.MenuItemId == food.Id;
                    });

                    if (index != -1)
                    {
                        optionsList.RemoveAt(index);
                    }
                }
            }

            setResult(Result.OptionChanged, createOrder());
        }

        private void onAddToCheckButtonClicked()
        {
            setResult(Result.AddToCheck, createOrder());
        }

        private void Start()
        {
            addToCheckButton.onClick.AddListener(delegate () { onAddToCheckButtonClicked(); });
        }
    }
}
