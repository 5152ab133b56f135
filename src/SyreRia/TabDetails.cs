/*
 * Tab identifiers nested in OpenTabOrder under tab_details: session, check, order, PIN and device
 * ids plus the tip, all strings mapped through JsonProperty on private fields. Because tip_amount
 * is a string here, turning it into the float or int tips of the Papi request types needs explicit
 * parsing.
 */
using Newtonsoft.Json;

namespace SyreRia
{
    public class TabDetails
    {
        [JsonProperty("session_id")]
        private string sessionId;

        [JsonProperty("check_id")]
        private string checkId;

        [JsonProperty("order_id")]
        private string orderId;

        [JsonProperty("pin_code")]
        private string pinCode;

        [JsonProperty("device_id")]
        private string deviceId;

        [JsonProperty("tip_amount")]
        private string tipAmount;

        public TabDetails()
        {
        }

        public string CheckId
        {
            get { return checkId; }
            set { checkId = value; }
        }

        public string DeviceId
        {
            get { return deviceId; }
            set { deviceId = value; }
        }

        public string OrderId
        {
            get { return orderId; }
            set { orderId = value; }
        }

        public string PinCode
        {
            get { return pinCode; }
            set { pinCode = value; }
        }

        public string SessionId
        {
            get { return sessionId; }
            set { sessionId = value; }
        }

        public string TipAmount
        {
            get { return tipAmount; }
            set { tipAmount = value; }
        }
    }
}
