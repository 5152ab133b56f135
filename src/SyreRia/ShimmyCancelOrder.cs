/*
 * JSON body with an int cancel flag under cancel and the check name under checkname, a lowercase
 * key with no underscore.
 */
using Newtonsoft.Json;

namespace SyreRia
{
    public class ShimmyCancelOrder
    {
        private int cancel;
        private string checkName;

        public ShimmyCancelOrder()
        {
        }

        [JsonProperty("cancel")]
        public int Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }

        [JsonProperty("checkname")]
        public string CheckName
        {
            get { return checkName; }
            set { checkName = value; }
        }
    }
}
