using Newtonsoft.Json;

namespace SyreRia
{
    public class FoodOrderItem
    {
        private int menuItemId;
        private float menuItemPrice;
        private int quantity;
        private FoodOrderItemModifier[] modifiers;

        public FoodOrderItem()
        {
        }

        [JsonProperty("menu_item_id")]
        public int MenuItemId
        {
            get { return menuItemId; }
            set { menuItemId = value; }
        }

        [JsonProperty("menu_item_price")]
        public float MenuItemPrice
        {
            get { return menuItemPrice; }
            set { menuItemPrice = value; }
        }

        [JsonProperty("quantity")]
        public int Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        [JsonProperty("modifiers")]
        public FoodOrderItemModifier[] Modifiers
        {
            get { return modifiers; }
            set { modifiers = value; }
        }
    }
}
