using Newtonsoft.Json;

namespace SyreRia
{
    /// <summary>
    /// The server's calculation of a new order: totals and the card reader to pay it with.
    /// </summary>
    public class CheckInfo
    {
        [JsonProperty("subtotal")]
        private float subtotal;

        [JsonProperty("tax")]
        private float tax;

        [JsonProperty("total")]
        private float total;

        [JsonProperty("check_name")]
        private string checkName;

        [JsonProperty("swiper_url")]
        private string swiperUrl;

        [JsonProperty("swiper_serial_number")]
        private string swiperSerialNumber;

        [JsonProperty("device_id")]
        private string deviceId;

        [JsonProperty("open_tab")]
        private int openTab;

        public CheckInfo()
        {
        }

        public float Subtotal
        {
            get { return subtotal; }
            set { subtotal = value; }
        }

        public float Tax
        {
            get { return tax; }
            set { tax = value; }
        }

        public float Total
        {
            get { return total; }
            set { total = value; }
        }

        public string CheckName
        {
            get { return checkName; }
            set { checkName = value; }
        }

        public string SwiperUrl
        {
            get { return swiperUrl; }
            set { swiperUrl = value; }
        }

        public string SwiperSerialNumber
        {
            get { return swiperSerialNumber; }
            set { swiperSerialNumber = value; }
        }

        public string DeviceId
        {
            get { return deviceId; }
            set { deviceId = value; }
        }

        public int OpenTab
        {
            get { return openTab; }
            set { openTab = value; }
        }
    }
}
