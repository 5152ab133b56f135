/*
 * Describes an open tab's order for JSON: check id, amounts, tax, payment type, nested TabDetails
 * and the ordered items. Private fields marked JsonProperty map the snake_case keys. Money values
 * such as tax, tip and the totals are kept as strings.
 */
using Newtonsoft.Json;

namespace SyreRia
{
    public class OpenTabOrder
    {
        [JsonProperty("check_id")]
        private string checkId;

        [JsonProperty("total_tip_exception")]
        private string totalTipException;

        [JsonProperty("tax")]
        private string tax;

        [JsonProperty("tab_details")]
        private TabDetails tabDetails;

        /// <summary>
        /// total, id and items have no JsonProperty, so Newtonsoft's default handling reaches them
        /// only through the public Total, Id and Items properties, under those property names.
        /// </summary>
        private string total;

        [JsonProperty("total_exception")]
        private string totalException;

        [JsonProperty("tip_amount")]
        private string tipAmount;

        /// <summary>
        /// There is no StringEnumConverter here, so Newtonsoft writes payment_type as the enum's
        /// number by default.
        /// </summary>
        [JsonProperty("payment_type")]
        private PaymentType paymentType;

        private string id;

        /// <summary>
        /// Shares FoodOrderItemStatus with the item-status data, so each item brings its own id,
        /// price string and modifiers.
        /// </summary>
        private FoodOrderItemStatus[] items;

        public OpenTabOrder()
        {
        }

        public string CheckId
        {
            get { return checkId; }
            set { checkId = value; }
        }

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public FoodOrderItemStatus[] Items
        {
            get { return items; }
            set { items = value; }
        }

        public PaymentType PaymentType
        {
            get { return paymentType; }
            set { paymentType = value; }
        }

        public TabDetails TabDetails
        {
            get { return tabDetails; }
            set { tabDetails = value; }
        }

        public string TipAmount
        {
            get { return tipAmount; }
            set { tipAmount = value; }
        }

        public string Total
        {
            get { return total; }
            set { total = value; }
        }

        public string Tax
        {
            get { return tax; }
            set { tax = value; }
        }

        public string TotalException
        {
            get { return totalException; }
            set { totalException = value; }
        }

        public string TotalTipException
        {
            get { return totalTipException; }
            set { totalTipException = value; }
        }
    }
}
