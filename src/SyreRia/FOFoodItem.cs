/*
 * Shows a menu food with its name, display price, shortened description and image, and reports Add
 * or ShowDetails with the food through the handler. The add and price buttons both report Add.
 * Details are reported only while the current screen's FoodOrderPanel reports no enlarged detail
 * page.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class FOFoodItem : ScrollViewItem
    {
        public delegate void Handler(Result result, FOFoodItem item, Food food);
        
        public enum Result
        {
            Add,
            ShowDetails
        }

        [SerializeField] private Text titleText;
        [SerializeField] private Text descriptionText;
        [SerializeField] private Text priceText;
        [SerializeField] private LoadableImage image;
        [SerializeField] private Button addButton;
        [SerializeField] private Button priceButton;
        [SerializeField] private Button detailsButton;

        private Handler handler;
        
        private Food food;

        public LoadableImage Image { get => image; } 

        public void Initialize(Food food, Handler handler = null)
        {
            this.food = food;
            this.handler = handler;

            titleText.text = food.Name;
            // The list shows DisplayPrice, not Price.
            priceText.text = TextUtils.FormatUSCurrency(food.DisplayPrice);
            setDescription(food.Description);
            loadImage(food.ImageUrl);
        }

        private void setDescription(string description)
        {
            // Example: a 75-character description becomes its first 57 characters plus "...", 60
            // in all; 60 characters or fewer are kept unchanged.
            if (description.Length > 60)
            {
                description = description.Substring(0, 57);
                description += "...";
            }
            
            this.descriptionText.text = description;
        }

        private void loadImage(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                // A null or empty URL leaves the image untouched.
                return;
            }

            GALROREL.I.Assets.LoadSprite(url, sprite =>
            {
                // Skips items destroyed before the load finishes; a null sprite falls back to the
                // default sprite.
                if (this != null && sprite != null)
                {
                    Image.Sprite = sprite;
                }
                else if (this != null)
                {
                    Image.SetDefaultSprite();
                }
            }, false, true);
        }

        private void onDetailButtonClicked()
        {
            // Ignored while the current screen's FoodOrderPanel reports an enlarged detail page.
            if (!GALROREL.I.Screens.CurrentScreen.FoodOrderPanel.IsEnlargedDetailPageExist)
            {
                setResult(FOFoodItem.Result.ShowDetails, this, this.food);
            }
        }

        private void onAddButtonClicked()
        {
            setResult(FOFoodItem.Result.Add, this, this.food);
        }

        private void setResult(Result result, FOFoodItem item, Food food)
        {
            if (this.handler != null)
            {
                this.handler(result, item, food);
            }
        }

        /// <summary>
        /// The button listeners are attached in Awake, after ScrollViewItem's own Awake has run.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            this.addButton.onClick.AddListener(onAddButtonClicked);
            this.priceButton.onClick.AddListener(onAddButtonClicked);
            this.detailsButton.onClick.AddListener(onDetailButtonClicked);
        }
    }
}
