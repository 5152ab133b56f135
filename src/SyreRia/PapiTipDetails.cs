/*
 * Tip data for a check. check_id, user and reason are strings, while tip_amount is a float, unlike
 * the int tips in PapiOrderCloseInfo and PapiOrderDetails.
 */
using Newtonsoft.Json;

namespace SyreRia
{
    public class PapiTipDetails
    {
        private string checkId;
        private string user;
        private float tipAmount;
        private string reason;

        public PapiTipDetails()
        {
        }

        [JsonProperty("check_id")]
        public string CheckId
        {
            get { return checkId; }
            set { checkId = value; }
        }

        [JsonProperty("reason")]
        public string Reason
        {
            get { return reason; }
            set { reason = value; }
        }

        [JsonProperty("tip_amount")]
        public float TipAmount
        {
            get { return tipAmount; }
            set { tipAmount = value; }
        }

        [JsonProperty("user")]
        public string User
        {
            get { return user; }
            set { user = value; }
        }
    }
}
