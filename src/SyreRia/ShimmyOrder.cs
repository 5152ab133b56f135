/*
 * Order payload nested inside ShimmyOrderDetails: items plus payment and order types.
 * StringEnumConverter on both enums makes Newtonsoft write their member names as text instead of
 * numbers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace SyreRia
{
    public class ShimmyOrder
    {
        private PaymentType paymentType;
        private OrderType orderType;
        private FoodOrderItem[] items;

        public ShimmyOrder()
        {
        }

        [JsonProperty("items")]
        public FoodOrderItem[] Items
        {
            get { return items; }
            set { items = value; }
        }

        [JsonProperty("payment_type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public PaymentType PaymentType
        {
            get { return paymentType; }
            set { paymentType = value; }
        }

        [JsonProperty("order_type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public OrderType OrderType
        {
            get { return orderType; }
            set { orderType = value; }
        }
    }
}
