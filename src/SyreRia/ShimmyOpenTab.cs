/*
 * JSON body with an email and an open_tab int; the int is written as a number, not as true or
 * false.
 */
using Newtonsoft.Json;

namespace SyreRia
{
    public class ShimmyOpenTab
    {
        private int openTab;
        private string email;

        public ShimmyOpenTab()
        {
        }

        [JsonProperty("email")]
        public string Email
        {
            get { return email; }
            set { email = value; }
        }

        [JsonProperty("open_tab")]
        public int OpenTab
        {
            get { return openTab; }
            set { openTab = value; }
        }
    }
}
