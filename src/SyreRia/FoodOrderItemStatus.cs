/*
 * Maps the JSON of one order item onto private fields, with JsonProperty attributes giving the
 * snake_case keys and public properties exposing the values. Modifiers nest as an array of
 * FoodOrderItemModifierStatus.
 */
using Newtonsoft.Json;

namespace SyreRia
{
    public class FoodOrderItemStatus
    {
        [JsonProperty("id")]
        private string id;

        [JsonProperty("menu_item_id")]
        private string menuItemId;

        [JsonProperty("order_id")]
        private string orderId;

        /// <summary>
        /// The JSON key menu_item_title fills the field exposed as Name, not a key called name.
        /// </summary>
        [JsonProperty("menu_item_title")]
        private string name;

        /// <summary>
        /// Price is kept as a string, and nothing here parses it into a number.
        /// </summary>
        [JsonProperty("menu_item_price")]
        private string price;

        [JsonProperty("quantity")]
        private int quantity;

        /// <summary>
        /// Stays null when the JSON has no modifiers key, so callers should not assume an empty
        /// array.
        /// </summary>
        [JsonProperty("modifiers")]
        private FoodOrderItemModifierStatus[] modifiers;

        public FoodOrderItemStatus()
        {
            
        }

        public string Id
        {
            get { return id; }
            set { id = value; }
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

        public string OrderId
        {
            get { return orderId; }
            set { orderId = value; }
        }

        public string Price
        {
            get { return price; }
            set { price = value; }
        }

        public int Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        public FoodOrderItemModifierStatus[] Modifiers
        {
            get { return modifiers; }
            set { modifiers = value; }
        }
    }
}
