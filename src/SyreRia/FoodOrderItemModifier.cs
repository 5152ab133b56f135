using Newtonsoft.Json;

namespace SyreRia
{
    public class FoodOrderItemModifier
    {
        private int menuItemId;
        private float menuItemPrice;
        private int quantity;

        public FoodOrderItemModifier()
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
    }
}
