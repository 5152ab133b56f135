/*
 * Top-level order request. The ShimmyOrder sits nested under order, beside float amount, tax and
 * tip, a swiper serial, a device id, a check name and an open-tab flag. Keys mix run-together
 * lowercase names such as swiperserial and deviceid with snake_case tip_amount and use_open_tab,
 * so a rename must keep each attribute's text exactly.
 */
using Newtonsoft.Json;

namespace SyreRia
{
    public class ShimmyOrderDetails
    {
        private string swiperSerial;
        private string checkName;
        private float amount;
        private float tax;
        private float tipAmount;
        private string deviceId;
        private int useOpenTab;
        private ShimmyOrder order;
        
        public ShimmyOrderDetails()
        {
        }

        [JsonProperty("amount")]
        public float Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        [JsonProperty("checkname")]
        public string CheckName
        {
            get { return checkName; }
            set { checkName = value; }
        }

        [JsonProperty("deviceid")]
        public string DeviceId
        {
            get { return deviceId; }
            set { deviceId = value; }
        }

        [JsonProperty("order")]
        public ShimmyOrder Order
        {
            get { return order; }
            set { order = value; }
        }

        [JsonProperty("swiperserial")]
        public string SwiperSerial
        {
            get { return swiperSerial; }
            set { swiperSerial = value; }
        }
        
        [JsonProperty("tax")]
        public float Tax 
        {
            get { return tax; }
            set { tax = value; }
        }

        [JsonProperty("tip_amount")]
        public float TipAmount
        {
            get { return tipAmount; }
            set { tipAmount = value; }
        }

        /// <summary>
        /// use_open_tab is an int, so it is written as a JSON number, not as true or false.
        /// </summary>
        [JsonProperty("use_open_tab")]
        public int UseOpenTab
        {
            get { return useOpenTab; }
            set { useOpenTab = value; }
        }
    }
}
