/*
 * Closing data for a check: check_id, a payment_type_close string, and tip_amount and total as
 * ints. These hold whole numbers only, unlike the float tips in PapiAddToCheck and PapiTipDetails.
 */
using Newtonsoft.Json;

namespace SyreRia
{
    public class PapiOrderCloseInfo
    {
        private string checkId;
        private string paymentTypeClose;
        private int tipAmount;
        private int total;

        public PapiOrderCloseInfo()
        {
        }

        [JsonProperty("check_id")]
        public string CheckId
        {
            get { return checkId; }
            set { checkId = value; }
        }

        [JsonProperty("payment_type_close")]
        public string PaymentTypeClose
        {
            get { return paymentTypeClose; }
            set { paymentTypeClose = value; }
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
