/*
 * Shows one line of an order with no controls: its title, chosen options, total price and image.
 * When the food has no image URL, it fetches the food item to get an image and, if needed, a name.
 * The check mark is turned on only once an image sprite has loaded.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class FOTabCheckFoodItem : MonoBehaviour
    {
        [SerializeField] private Text titleText;
        [SerializeField] private Text descriptionText;
        [SerializeField] private Text priceText;
        [SerializeField] private GameObject checkMarkImage;
        [SerializeField] private LoadableImage image;

        private FoodOrder order;
        private Food food;

        public void Initialize(FoodOrder order)
        {
            this.order = order;
            this.food = order.Food;
            
            titleText.text = string.IsNullOrEmpty(food.Name) ? food.Title : food.Name;
            updatePrice(food, order);
            
            if (string.IsNullOrEmpty(food.ImageUrl))
            {
                // A MenuId of 0 makes the request use the food's own Id.
                GALROREL.I.Foods.LoadFoodItem(food.MenuId == 0 ? food.Id.ToString() : food.MenuId.ToString(), response =>
                {
                    if (response.Success)
                    {
                        this.loadImage(response.ImageUrl);

                        // The fetched name is used only when both Name and Title are empty;
                        // otherwise the title set above stays.
                        if (string.IsNullOrEmpty(food.Name) && string.IsNullOrEmpty(food.Title))
                        {
                            titleText.text = response.Name;
                        }
                    }
                });
            }
            else
            {
                this.loadImage(food.ImageUrl);
            }

            updateOptions(order);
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
                // Drops the trailing ", ": options Rice and Beans give "Rice, Beans", and no
                // options give an empty description.
                builder.Remove(builder.Length - 2, 2);
            }

            setDescription(builder.ToString());
        }

        private void setDescription(string description)
        {
            // Example: more than 32 characters keeps the first 29 plus "...", 32 in all.
            if (description.Length > 32)
            {
                description = description.Substring(0, 29);
                description += "...";
            }

            this.descriptionText.text = description;
        }
        
        private void updatePrice(Food food, FoodOrder order)
        {
            float price = food.Price; 
            // A null order or a null Options list adds no option prices.
            if (order != null && order.Options != null)
            {
                foreach (FoodOrderOption option in order.Options)
                {
                    price += option.MenuItemPrice * option.Quantity;
                }
            }

            // The total is food.Price plus the options, times order.Count, or counted once when
            // there is no order. Example: 10.00 plus a 2.00 option with a count of 2 shows 24.00;
            // a count of 0 gives a zero total.
            this.priceText.text = TextUtils.FormatUSCurrency(price * (order != null ? order.Count : 1));        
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
                    // The check mark is switched on only here, after a sprite loads; a failed load
                    // sets the default sprite and leaves the mark as it was.
                    checkMarkImage.SetActive(true);
                    this.image.Sprite = sprite;
                }
                else if (this != null)
                {
                    this.image.SetDefaultSprite();
                }
            }, false, true);
        }
    
        private void Start()
        {           
        }

        private void Update()
        {
        }
    }
}
