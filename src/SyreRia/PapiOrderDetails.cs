/*
 * JSON body for an order: items, a moniker string, order and payment types, and int tip and total.
 * Both enum properties carry StringEnumConverter, so Newtonsoft writes each as its member name
 * rather than its number and reads names back the same way.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace SyreRia
{
    public class PapiOrderDetails
    {
        private FoodOrderItem[] items;
        private string moniker;
        private OrderType orderType;
        private PaymentType paymentType;
        /// <summary>
        /// tipAmount and total are ints, so they hold whole numbers only.
        /// </summary>
        private int tipAmount;
        private int total;

        public PapiOrderDetails()
        {
        }

        [JsonProperty("items")]
        public FoodOrderItem[] Items
        {
            get { return items; }
            set { items = value; }
        }

        [JsonProperty("moniker")] 
        public string Moniker
        {
            get { return moniker; }
            set { moniker = value; }
        }

        [JsonProperty("order_type")]
        [JsonConverter(typeof (StringEnumConverter))]
        public OrderType OrderType
        {
            get { return orderType; }
            set { orderType = value; }
        }

        [JsonProperty("payment_type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public PaymentType PaymentType
        {
            get { return paymentType; }
            set { paymentType = value; }
        }

        [JsonProperty("tip_amount")] 
        public int TipAmount
        {
            get { return tipAmount; }
            set { tipAmount = value; }
        }

        [JsonProperty("total")] 
        public int Total
        {
            get { return total; }
            set { total = value; }
        }
    }
}
