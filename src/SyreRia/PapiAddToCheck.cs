/*
 * JSON body for adding items to a check, keyed by check_id and session, with a float tip and a
 * payment type. The JsonProperty attributes sit on the public properties, so the keys come from
 * them rather than from the fields.
 */
using Newtonsoft.Json;

namespace SyreRia
{
    public class PapiAddToCheck
    {
        private string checkId;
        private string session;
        private float tipAmount;
        private PaymentType paymentType;
        private FoodOrderItem[] items;

        public PapiAddToCheck() 
        {
        }

        [JsonProperty("check_id")]
        public string CheckId
        {
            get { return checkId; }
            set { checkId = value; }
        }

        [JsonProperty("items")]
        public FoodOrderItem[] Items
        {
            get { return items; }
            set { items = value; }
        }

        /// <summary>
        /// Without StringEnumConverter, payment_type is written as the enum's integer value.
        /// PapiOrderDetails and ShimmyOrder write the name instead.
        /// </summary>
        [JsonProperty("payment_type")]
        public PaymentType PaymentType
        {
            get { return paymentType; }
            set { paymentType = value; }
        }

        [JsonProperty("session")]
        public string Session
        {
            get { return session; }
            set { session = value; }
        }

        [JsonProperty("tip_amount")]
        public float TipAmount
        {
            get { return tipAmount; }
            set { tipAmount = value; }
        }
    }
}
