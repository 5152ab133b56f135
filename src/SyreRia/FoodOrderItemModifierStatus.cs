using Newtonsoft.Json;

namespace SyreRia
{
    public class FoodOrderItemModifierStatus
    {
        [JsonProperty("menu_item_id")]
        private string menuItemId;

        [JsonProperty("menu_item_title")]
        private string name;

        [JsonProperty("menu_item_price")]
        private string menuItemPrice;

        [JsonProperty("quantity")]
        private string quantity;

        public FoodOrderItemModifierStatus()
        {
        }

        public string MenuItemId
        {
            get { return menuItemId; }
            set { menuItemId = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string MenuItemPrice
        {
            get { return menuItemPrice; }
            set { menuItemPrice = value; }
        }

        public string Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }
    }
}
