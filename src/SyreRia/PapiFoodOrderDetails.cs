/*
 * Wraps an array of FoodOrderItem under the JSON key items; the array stays null until set.
 */
using Newtonsoft.Json;

namespace SyreRia
{
    public class PapiFoodOrderDetails
    {
        private FoodOrderItem[] items;

        public PapiFoodOrderDetails()
        {
        }

        [JsonProperty("items")]
        public FoodOrderItem[] Items
        {
            get { return items; }
            set { items = value; }
        }
    }
}
