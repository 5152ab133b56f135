/*
 * JSON body naming a check to close by its check_id, together with a session; both are strings and
 * start null.
 */
using Newtonsoft.Json;

namespace SyreRia
{
    public class PapiCloseCheck
    {
        private string checkId;
        private string session;

        public PapiCloseCheck()
        {
        }

        [JsonProperty("check_id")]
        public string CheckId
        {
            get { return checkId; }
            set { checkId = value; }
        }

        [JsonProperty("session")]
        public string Session
        {
            get { return session; }
            set { session = value; }
        }
    }
}
