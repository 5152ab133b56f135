/*
 * JSON body carrying only the check_id of the tab to look up.
 */
using Newtonsoft.Json;

namespace SyreRia
{
    public class PapiTabStatusCheck
    {
        private string checkId;

        public PapiTabStatusCheck()
        {
        }

        [JsonProperty("check_id")]
        public string CheckId
        {
            get { return checkId; }
            set { checkId = value; }
        }
    }
}
