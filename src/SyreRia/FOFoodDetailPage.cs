/*
 * Shows one food with its name, description, image and price, plus an options view for modifiers,
 * and reports Back or AddToCheck to an optional handler. The price first shows the base price, is
 * recomputed once the modifiers load, and is recomputed again whenever an option changes. Adding
 * to the check sends a new quantity-one order built from the food and the chosen options.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia {
    public class FOFoodDetailPage : FOAbstractPage {

        /// <summary>
        /// Returning true lets the page hide itself.
        /// </summary>
        public delegate bool Handler(Result result, FoodOrder order);
        public enum Result {
            Back,
            AddToCheck
        }

        [SerializeField] private LoadableImage image;
        [SerializeField] private Text titleText;
        [SerializeField] private Text descriptionText;
        [SerializeField] private Text priceText;
        [SerializeField] private Button backButton;
        [SerializeField] private Button closeAreaButton;
        [SerializeField] private FOFoodOptionsView foodOptionsView;
        [SerializeField] private Image blurredArea;

        private Handler handler;
        private Food food;

        public void Initialize(Food food, Handler handler = null) {
            this.handler = handler;
            this.food = food;

            titleText.text = food.Name;
            descriptionText.text = food.Description;

            foodOptionsView.Initialize(food, null, null, FOFoodItemOptionToggle.Type.Regular, onOptionViewResult);

            // Shows the base price only, until the modifiers arrive.
            updatePrice(food, null);
            loadImage(food.DetailImageLandscape);
            loadFoodModifiers();
        }

        private void loadImage(string url) {
            if (string.IsNullOrEmpty(url)) {
                return;
            }

            GALROREL.I.Assets.LoadSprite(url, (Sprite sprite) => {
                // A missing sprite falls back to the default image, as long as the page still
                // exists.
                if (this != null && sprite != null) {
                    image.Sprite = sprite;
                } else if (this != null) {
                    image.SetDefaultSprite();
                }
            }, false, true);
        }

        private void loadFoodModifiers() {
            GALROREL.I.Foods.LoadFoodModifiers(food.Id.ToString(), (response) => {
                if (this != null && response.Success) {
                    foodOptionsView.SetOptions(response.Modifiers);
                    // Recomputes the price from the options view's order now that the modifiers
                    // are set.
                    updatePrice(food, foodOptionsView.Order);
                }
            });
        }

        private void updatePrice(Food food, FoodOrder order) {
            // The price is the base plus each option's price times its quantity; a base of 10 with
            // one option at 1.50 times 2 gives 13.00.
            float price = food.BasePrice;

            if (order != null) {
                foreach (var option in order.Options) {
                    price += option.MenuItemPrice * option.Quantity;
                }
            }

            priceText.text = TextUtils.FormatUSCurrency(price);
        }

        private void setResult(Result result, FoodOrder order) {
            bool shouldHide = true;
            if (handler != null) {
                shouldHide = handler(result, order);
            }

            if (shouldHide) {
                Hide();
            }
        }

        private void onBackButtonClicked() {
            setResult(Result.Back, null);
        }

        private void onOptionViewResult(FOFoodOptionsView.Result result, FoodOrder order, int count) {
            // The count argument is not used; the order always has quantity 1 and takes only the
            // options from the view's order.
            FoodOrder tempOrder = new FoodOrder(food, order.Options, 1);
            switch (result) {
                case FOFoodOptionsView.Result.AddToCheck:
                    setResult(Result.AddToCheck, tempOrder);
                    break;
                case FOFoodOptionsView.Result.OptionChanged:
                    updatePrice(food, tempOrder);
                    break;
            }
        }

        #region Monobehaviour

        public override void BeforeHide() {
            ValueChange(1f, 0f, 0.15f, (t) => {
                blurredArea.color = Color.Lerp(new Color(1f, 1f, 1f, 0f), Color.white, t);
            }, null);
        }

        public override void AfterShow() {
            ValueChange(0f, 1f, 0.15f, (t) => {
                blurredArea.color = Color.Lerp(new Color(1f, 1f, 1f, 0f), Color.white, t);
            }, null);
        }

        private void Start() {
            backButton.onClick.AddListener(onBackButtonClicked);
            closeAreaButton.onClick.AddListener(onBackButtonClicked);
        }
        #endregion
    }
}
