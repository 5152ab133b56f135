/*
 * Holds a response message with a success flag, request id, error text, moniker, session and tip.
 * Two values are derived on each read: a typed error code parsed from the error text, and a
 * four-character PIN cut from the moniker. Only checkNumber carries an explicit JSON key,
 * checknumber.
 */
using Newtonsoft.Json;

namespace SyreRia
{
    public class ShimmyMessage
    {
        private bool success;
        private string requestId;
        private string error;
        private string message;
        private string moniker;
        private string session;
        private string tip;

        [JsonProperty("checknumber")]
        private string checkNumber;

        public ShimmyMessage()
        {
        }

        public string CheckNumber
        {
            get { return checkNumber; }
            set { checkNumber = value; }
        }

        public string Error
        {
            get { return error; }
            set { error = value; }
        }

        public ShimmyMessageError ErrorCode
        {
            get
            {
                // int.TryParse leaves code at 0 when error is null, empty or not a number, so
                // those cases map to the enum's zero value. A value of "12" becomes
                // (ShimmyMessageError)12 whether or not such a member is defined.
                int code = 0;
                int.TryParse(error, out code);
                return (ShimmyMessageError) code;
            }
        }

        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        public string Moniker
        {
            get { return moniker; }
            set { moniker = value; }
        }

        public string Pin
        {
            get
            {
                // A null or empty moniker yields an empty PIN instead of an exception.
                if (string.IsNullOrEmpty(Moniker))
                {
                    return string.Empty;
                }

                // Takes four characters starting eight from the end, so a moniker of ABCD12345678
                // gives 1234. A non-empty moniker shorter than eight characters makes Substring
                // throw ArgumentOutOfRangeException.
                return Moniker.Substring(Moniker.Length - 8, 4);
            }
        }

        public string RequestId
        {
            get { return requestId; }
            set { requestId = value; }
        }

        public string Session
        {
            get { return session; }
            set { session = value; }
        }

        public bool Success
        {
            get { return success; }
            set { success = value; }
        }

        public string Tip
        {
            get { return tip; }
            set { tip = value; }
        }
    }
}
