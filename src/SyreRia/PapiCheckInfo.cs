/*
 * Check details read from JSON. check_id is a string, while order_id and micros_bypass are ints.
 */
using Newtonsoft.Json;

namespace SyreRia
{
    public class PapiCheckInfo
    {
        /// <summary>
        /// checkNumber has no JsonProperty, so JSON reaches it only through the public CheckNumber
        /// property.
        /// </summary>
        private string checkNumber;

        [JsonProperty("check_id")]
        private string checkId;

        [JsonProperty("micros_bypass")]
        private int microsBypass;

        [JsonProperty("order_id")]
        private int orderId;

        public PapiCheckInfo()
        {
        }

        public string CheckId
        {
            get { return checkId; }
            set { checkId = value; }
        }

        public string CheckNumber
        {
            get { return checkNumber; }
            set { checkNumber = value; }
        }

        public int MicrosBypass
        {
            get { return microsBypass; }
            set { microsBypass = value; }
        }

        public int OrderId
        {
            get { return orderId; }
            set { orderId = value; }
        }
    }
}
