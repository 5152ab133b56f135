/*
 * Pairs a check_id with a user, a pin_code and a reason as four JSON string keys. Every value is a
 * string, so a PIN keeps any leading zeros.
 */
using Newtonsoft.Json;

namespace SyreRia
{
    public class PapiPinDetails
    {
        private string checkId;
        private string user;
        private string pinCode;
        private string reason;

        public PapiPinDetails()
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

        [JsonProperty("pin_code")]
        public string PinCode
        {
            get { return pinCode; }
            set { pinCode = value; }
        }

        [JsonProperty("user")]
        public string User
        {
            get { return user; }
            set { user = value; }
        }
    }
}
