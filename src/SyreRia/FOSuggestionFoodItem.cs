/*
 * Shows a suggested food that can be ticked to add it to an order, with an options panel for foods
 * that have modifiers. Initialize builds an order of one unit with no options and starts loading
 * the modifiers. The select toggle reports that order, with added true or false, through the
 * handler and opens or closes the options. showOptions waits for the modifiers, sizes the row to
 * the options content and raises contentRoot so the opened row stays above bottomLine. Option
 * changes only refresh the shown price.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class FOSuggestionFoodItem : MonoBehaviour
    {
        /// <summary>
        /// Receives this item's order and whether the toggle was turned on or off.
        /// </summary>
        public delegate void Handler(FoodOrder order, bool added);
        public delegate void HideOptionsHandler();
        
        [SerializeField] private Text titleText;
        [SerializeField] private Text descriptionText;
        [SerializeField] private Text priceText;
        [SerializeField] private LoadableImage image;
        [SerializeField] private Toggle selectToggle;
        [SerializeField] private Button itemSelectButton;

        [SerializeField] private LayoutElement layoutElement;
        [SerializeField] private FOFoodOptionsView foodOptionsView;
        [Header("Options View Sizing")]
        [SerializeField] private RectTransform content;
        [SerializeField] private RectTransform scrollRect;
        [SerializeField] private float preferredHeight;
        /// <summary>
        /// Upper limit on the height of the options scroll area; the row never grows past
        /// preferredHeight plus this.
        /// </summary>
        [SerializeField] private float maxContentHeight;
        
        private Handler handler;
        private HideOptionsHandler hideAllOpenedOptions;
        
        private Food food;

        private FoodOrder order;

        private RectTransform contentRoot;
        private RectTransform bottomLine;
        private float threshold;

        /// <summary>
        /// Set once the modifier request answers, whether or not it succeeded, so showOptions stops
        /// waiting.
        /// </summary>
        private bool isModifiersLoaded;
            
        /// <summary>
        /// The select toggle is the only record of whether the food has been added.
        /// </summary>
        private bool isAdded => this.selectToggle.isOn;
        
        public bool IsOptionsShowing => foodOptionsView.gameObject.activeSelf;

        public void Initialize(Food food, RectTransform contentRoot, RectTransform bottomLine, HideOptionsHandler hideAllOpenedOptions, Handler handler = null)
        {
            this.food = food;
            this.handler = handler;
            this.hideAllOpenedOptions = hideAllOpenedOptions;
            // The same FoodOrder object goes to the options view and to every handler call.
            this.order = new FoodOrder(food, new FoodOrderOption[]{}, 1);
            
            this.contentRoot = contentRoot;
            this.bottomLine = bottomLine;

            titleText.text = string.IsNullOrEmpty(food.Name) ? food.Title : food.Name;
            setDescription(food.Description);
            priceText.text = TextUtils.FormatUSCurrency(food.DisplayPrice);
            foodOptionsView.Initialize(food, null, order, FOFoodItemOptionToggle.Type.Suggestion, onOptionViewResult);
            
            loadImage(food.ImageUrl);
            updatePrice(food, null);
            
            isModifiersLoaded = false;
            loadFoodModifiers();
        }

        public void HideOptions()
        {
            foodOptionsView.gameObject.SetActive(false);
            layoutElement.preferredHeight = preferredHeight;
        }

        private void setDescription(string description)
        {
            // Example: a 100-character description becomes its first 77 characters plus "...", 80
            // in all.
            if (description.Length > 80)
            {
                description = description.Substring(0, 77);
                description += "...";
            }
            
            this.descriptionText.text = description;
        }
        
        private void loadImage(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            
            GALROREL.I.Assets.LoadSprite(url, sprite =>
            {
                // Skips items destroyed before the load finishes; a null sprite shows the default
                // sprite instead.
                if (this != null && sprite != null)
                {
                    image.Sprite = sprite;
                }
                else if (this != null)
                {
                    image.SetDefaultSprite();
                }
            }, false, true);
        }
        
        private void loadFoodModifiers()
        {
            GALROREL.I.Foods.LoadFoodModifiers(food.Id.ToString(), response =>
            {
                if (this != null && response.Success)
                {
                    this.foodOptionsView.SetOptions(response.Modifiers);
                }

                // Set even when the request fails, so a waiting showOptions resumes.
                this.isModifiersLoaded = true;
            });
        }

        private void updatePrice(Food food, FoodOrder order)
        {
            // The price is DisplayPrice plus each option's MenuItemPrice times Quantity, with no
            // count factor. Example: 6.00 with options of 1.00 x1 and 0.50 x2 shows 8.00.
            float price = food.DisplayPrice; 
            if (order != null)
            {
                foreach (FoodOrderOption option in order.Options)
                {
                    price += option.MenuItemPrice * option.Quantity;
                }
            }

            this.priceText.text = TextUtils.FormatUSCurrency(price);        
        }

        private IEnumerator showOptions(bool value)
        {
            if (value && this.hideAllOpenedOptions != null)
            {
                this.hideAllOpenedOptions();
            }
            
            if (value)
            {
                // Waits frame by frame for the modifier request to answer.
                while (!isModifiersLoaded)
                {
                    yield return null;
                }

                // Unticking while waiting cancels the opening.
                if (!isAdded)
                {
                    yield break;
                }
                
                this.foodOptionsView.gameObject.SetActive(value);
                // Lets layout size the newly active options view before content.sizeDelta is read.
                yield return new WaitForEndOfFrame();
                // Example: a closed height of 100, content of 150 and a cap of 250 give a 150
                // scroll area and a 250 row; content of 300 gives 250 and 350.
                if (content.sizeDelta.y < maxContentHeight)
                {
                    scrollRect.sizeDelta = new Vector2(scrollRect.sizeDelta.x, content.sizeDelta.y);
                    layoutElement.preferredHeight = preferredHeight + content.sizeDelta.y;
                }
                else
                {
                    scrollRect.sizeDelta = new Vector2(scrollRect.sizeDelta.x, maxContentHeight);
                    layoutElement.preferredHeight = preferredHeight + maxContentHeight;
                }
                        
                // Waits for the new row height to take effect before the position is measured.
                yield return new WaitForEndOfFrame();
                // If the row sits less than threshold above bottomLine, contentRoot rises by the
                // gap so the row's pivot reaches the line.
                if (gameObject.transform.position.y - this.bottomLine.position.y < threshold)
                {
                    this.contentRoot.position = new Vector3(
                        this.contentRoot.position.x, 
                        this.contentRoot.position.y + (this.bottomLine.position.y - gameObject.transform.position.y), 
                        this.contentRoot.position.z);
                }
            }
            else
            {
                this.foodOptionsView.gameObject.SetActive(value);
                layoutElement.preferredHeight = preferredHeight;
            }
        }
        
        private void setResult(FoodOrder order, bool added)
        {
            if (this.handler != null)
            {
                this.handler(order, added);
            }
        }

        private void onOptionViewResult(FOFoodOptionsView.Result result, FoodOrder order, int count)
        {
            switch (result)
            {
                // Applying options refreshes the price and closes the panel; the handler is not
                // called here.
                case FOFoodOptionsView.Result.AddToCheck:
                    updatePrice(food, order);
                    StartCoroutine(showOptions(false));
                    break;
                case FOFoodOptionsView.Result.OptionChanged:
                    updatePrice(food, order);
                    break;
            }
        }

        private void onSelectToggleClicked(bool isOn)
        {
            // Ticking reports the order as added and, for foods with modifiers, opens the options;
            // unticking reports the removal and closes them.
            if (isOn)
            {
                if (this.order != null)
                {
                    setResult(this.order, true);
                }
                
                if (food.HasModifiers)
                {
                    StartCoroutine(showOptions(true));
                }
                
            }
            else
            {
                if (this.order != null)
                {
                    this.setResult(this.order, false);
                }

                StartCoroutine(showOptions(false));
            }
        }

        private void onItemSelectButtonClicked()
        {
            // Tapping the row toggles the options only while the food is ticked.
            if (this.isAdded && food.HasModifiers)
            {
                StartCoroutine(this.showOptions(!this.IsOptionsShowing));
            }
        }
        
        private void Start() 
        {
            itemSelectButton.onClick.AddListener(onItemSelectButtonClicked);
            selectToggle.onValueChanged.AddListener(onSelectToggleClicked);
        }

        private void Update() 
        {
        
        }
    }
}
