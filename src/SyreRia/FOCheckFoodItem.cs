/*
 * Shows one ordered food in a check list, with count buttons, a price that follows the count and
 * the chosen options, and an expandable options panel. Initialize copies the order and fills the
 * texts, and for non-check items it starts loading the food's modifiers. The buttons then change
 * the count, refresh the price and report (item, order, count) through the handler. showOptions
 * waits for the modifiers, sizes the row to the options content and shifts contentRoot so the
 * opened row stays above bottomLine. Options open only for non-check items whose food has
 * modifiers.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class FOCheckFoodItem : MonoBehaviour
    {
        /// <summary>
        /// Receives this item, an order and the new count; a count of 0 comes from deleting the
        /// item or removing down to nothing.
        /// </summary>
        public delegate void Handler(FOCheckFoodItem item, FoodOrder order, int count);
        public delegate void HideOptionsHandler();
        
        [SerializeField] private Text titleText;
        [SerializeField] private Text descriptionText;
        [SerializeField] private Text priceText;
        [SerializeField] private Text countText;
        [SerializeField] private LoadableImage image;
        [SerializeField] private Button addButton;
        [SerializeField] private Button removeButton;
        [SerializeField] private Button deleteItemButton;
        [SerializeField] private Button itemSelectButton;

        [SerializeField] private LayoutElement layoutElement;
        [SerializeField] private FOFoodOptionsView foodOptionsView;
        [SerializeField] private ScrollablePanel scrollablePanel;
        
        [Header("Options View Sizing")]
        [SerializeField] private RectTransform content;
        [SerializeField] private RectTransform scrollRect;
        /// <summary>
        /// Row height with the options panel closed; when the panel is open, the height of the
        /// options content is added to it.
        /// </summary>
        [SerializeField] private float preferredHeight;
        /// <summary>
        /// Upper limit on the height of the options scroll area; the row never grows past
        /// preferredHeight plus this.
        /// </summary>
        [SerializeField] private float maxContentHeight;
        
        private Handler handler;
        private HideOptionsHandler hideAllOpenedOptions;
        
        private FoodOrder order;
        private Food food;
        private bool isCheckItem;
        /// <summary>
        /// Local count changed by the buttons; it starts from order.Count, but nothing here writes
        /// back to the order.
        /// </summary>
        private int count;
        
        private RectTransform contentRoot;
        private RectTransform bottomLine;
        private float threshold;

        /// <summary>
        /// Set once the modifier request answers, whether or not it succeeded, so showOptions can
        /// stop waiting.
        /// </summary>
        private bool isModifiersLoaded;

        public void Initialize(FoodOrder order, bool isCheckItem, ScrollRect scrollRect, RectTransform contentRoot, RectTransform bottomLine, HideOptionsHandler hideAllOpenedOptions, Handler handler = null)
        {
            this.order = order;
            this.food = order.Food;
            this.count = order.Count;
            this.handler = handler;
            this.hideAllOpenedOptions = hideAllOpenedOptions;
            this.isCheckItem = isCheckItem;
            this.contentRoot = contentRoot;
            this.bottomLine = bottomLine;

            titleText.text = string.IsNullOrEmpty(food.Name) ? food.Title : food.Name;
            countText.text = count.ToString();
            foodOptionsView.Initialize(food, null, order, FOFoodItemOptionToggle.Type.Check, onOptionViewResult);

            updatePrice(food, order);
            // Describes the options already on the order; once the modifiers load, the description
            // is rebuilt from the options view's order.
            updateOptions(order);
            this.loadImage(food.ImageUrl);

            scrollablePanel.SetMainScrollRect(scrollRect);

            // Only non-check items load modifiers and can open options; check items keep
            // scrollablePanel enabled with the main scroll rect given above.
            if (!isCheckItem)
            {
                scrollablePanel.enabled = false;
            
                isModifiersLoaded = false;
                this.loadFoodModifiers();
            }
            else
            {
                scrollablePanel.enabled = true;
            }
        }

        /// <summary>
        /// Closes the options panel at once, without waiting a frame, and restores the closed row
        /// height.
        /// </summary>
        public void HideOptions()
        {
            foodOptionsView.gameObject.SetActive(false);
            layoutElement.preferredHeight = preferredHeight;
        }

        public void SetOrderCount(int count)
        {
            this.count = count;
            countText.text = count.ToString();
            updatePrice(food, order);
        }

        private void setDescription(string description)
        {
            // Example: a 40-character description becomes its first 29 characters plus "...", 32
            // in all; 32 characters or fewer are kept unchanged.
            if (description.Length > 32)
            {
                description = description.Substring(0, 29);
                description += "...";
            }

            this.descriptionText.text = description;
        }

        private void loadFoodModifiers()
        {
            GALROREL.I.Foods.LoadFoodModifiers(food.Id.ToString(), response =>
            {
                if (this != null && response.Success)
                {
                    this.foodOptionsView.SetOptions(response.Modifiers);
                    updateOptions(this.foodOptionsView.Order);
                }

                // Set even when the request fails, so a waiting showOptions resumes.
                this.isModifiersLoaded = true;
            });
        }
        
        private void loadImage(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            GALROREL.I.Assets.LoadSprite(url, sprite =>
            {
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

        private void updatePrice(Food food, FoodOrder order)
        {
            // The unit price is food.Price plus each option's MenuItemPrice times Quantity, then
            // multiplied by count. Example: 8.00 with one 1.50 option of quantity 2 gives 11.00,
            // and a count of 3 gives 33.00.
            float price = food.Price; 
            if (order != null)
            {
                foreach (FoodOrderOption option in order.Options)
                {
                    price += option.MenuItemPrice * option.Quantity;
                }
            }

            // At count 0 the unmultiplied unit price is shown.
            if (count > 0)
            {
                price *= count;
            }

            this.priceText.text = TextUtils.FormatUSCurrency(price);
        }

        private void updateOptions(FoodOrder order)
        {
            StringBuilder builder = new StringBuilder();
            if (order != null)
            {
                foreach (FoodOrderOption option in order.Options)
                {
                    builder.Append(option.MenuItemName).Append(", ");
                }
            } 

            if (builder.Length > 0)
            {
                // Drops the trailing ", " that the loop leaves: Cheese and Bacon give "Cheese,
                // Bacon". With no options the text is empty.
                builder.Remove(builder.Length - 2, 2);
            }

            setDescription(builder.ToString());
        }

        private IEnumerator showOptions(bool value)
        {
            if (value && this.hideAllOpenedOptions != null)
            {
                this.hideAllOpenedOptions();
            }
            
            if (value)
            {
                // Waits frame by frame until the modifier request has answered.
                while (!isModifiersLoaded)
                {
                    yield return null;
                }

                // Removing down to zero while waiting cancels the opening.
                if (count == 0)
                {
                    yield break;
                }
                
                this.foodOptionsView.gameObject.SetActive(value);
                // Lets layout size the newly active options view before content.sizeDelta is read.
                yield return new WaitForEndOfFrame();
                // Example: a closed height of 120, content of 200 and a cap of 300 give a 200
                // scroll area and a 320 row; content of 400 gives 300 and 420.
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
                        
                // Waits for the new row height to take effect before the position is checked.
                yield return new WaitForEndOfFrame();
                // If the row sits less than threshold above bottomLine, contentRoot is raised by
                // the gap so the row's pivot reaches the line. Example: a row at y 50 and the line
                // at y 80 move contentRoot up by 30.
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
        
        private void add()
        {
            count++;
            countText.text = count.ToString();
            updatePrice(food, order);
        }

        private void remove()
        {
            count = count == 0 ? 0 : count - 1;
            countText.text = count.ToString();
            updatePrice(food, order);
            // Reaching zero closes any open options.
            if (!isCheckItem && food.HasModifiers && count == 0 && this.isOptionsShowing)
            {
                StartCoroutine(showOptions(false));
            }
        }

        private void onAddButtonClicked()
        {
            this.add();
            setResult(order, count);
            if (!isCheckItem && food.HasModifiers)
            {
                // The first add opens options for a food with modifiers; every later add closes
                // them.
                if (count == 1)
                {
                    StartCoroutine(showOptions(true));
                }
                else
                {
                    StartCoroutine(showOptions(false));
                }
                        
            }
        }

        private void onRemoveButtonClicked()
        {
            this.remove();
            setResult(order, count);
        }

        private void onItemSelectButtonClicked()
        {
            // Tapping the row toggles the options only while at least one is ordered.
            if (!this.isCheckItem && food.HasModifiers && count > 0)
            {
                StartCoroutine(showOptions(!this.isOptionsShowing));
            }
        }

        private void onDeleteItemButtonClicked()
        {
            // Unity defers Destroy until the end of the frame, so the handler below still runs and
            // receives 0 as the count.
            Destroy(this.gameObject);
            setResult(order, 0);
        }
        
        private bool isOptionsShowing => foodOptionsView.gameObject.activeSelf; 
        
        private void onOptionViewResult(FOFoodOptionsView.Result result, FoodOrder order, int count)
        {
            switch (result)
            {
                // Applying options refreshes the price and description, closes the panel and
                // reports the order handed over by the options view.
                case FOFoodOptionsView.Result.AddToCheck:
                    updatePrice(food, order);
                    updateOptions(order);

                    StartCoroutine(showOptions(false));
                    setResult(order, count);
                    break;
                // A changed option only refreshes the texts and reports nothing.
                case FOFoodOptionsView.Result.OptionChanged:
                    updatePrice(food, order);
                    updateOptions(order);
                    break;
            }
        }

        private void setResult(FoodOrder order, int count)
        {
            if (this.handler != null)
            {
                this.handler(this, order, count);
            }
        }
        
        private void Start() 
        {
            addButton.onClick.AddListener(onAddButtonClicked);
            removeButton.onClick.AddListener(onRemoveButtonClicked);
            itemSelectButton.onClick.AddListener(onItemSelectButtonClicked);
            deleteItemButton.onClick.AddListener(onDeleteItemButtonClicked);
        }

        private void Update() 
        {
        
        }
    }
}
