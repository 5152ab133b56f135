/*
 * Holds plain data objects for the Flo side of the app. AppOpenInfo carries start-up values.
 * FlightInfo, FloInfo, FloPayInfo and FloRedeemInfo each extend AbstractFloData, which supplies a
 * shared error flag, numeric code and message, and add their own fields. Each type has a
 * parameterless constructor, and all but AppOpenInfo and FloPayInfo also have one that fills every
 * field. Newtonsoft attributes appear only on FlightInfo's two dates, and FloInfo alone adds
 * behaviour, a check for a not-loaded placeholder.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace SyreRia
{
    /// <summary>
    /// Start-up values held as settable properties; a fresh instance has null strings and
    /// FloEarnedGameTokens at 0.
    /// </summary>
    public class AppOpenInfo
    {
        private string accessToken;
        private string lang;
        private string flight;
        private string deviceSerial;
        private int floEarnedGameTokens;

        public AppOpenInfo()
        {
        }

        public string AccessToken
        {
            get { return accessToken; }
            set { accessToken = value; }
        }

        public string DeviceSerial
        {
            get { return deviceSerial; }
            set { deviceSerial = value; }
        }

        public string Flight
        {
            get { return flight; }
            set { flight = value; }
        }

        public string Lang
        {
            get { return lang; }
            set { lang = value; }
        }

        public int FloEarnedGameTokens
        {
            get
            {
                return floEarnedGameTokens;
            }
            set
            {
                floEarnedGameTokens = value;
            }
        }
    }

    /// <summary>
    /// Base for the Flo result types. Defaults are Error false, ErrorCode 0 and ErrorMessage null,
    /// so Error stays false until something sets it.
    /// </summary>
    public class AbstractFloData
    {
        private bool error;
        private int errorCode;
        private string errorMessage;

        public AbstractFloData()
        {
        }
        
        public bool Error
        {
            get { return error; }
            set { error = value; }
        }

        public int ErrorCode
        {
            get { return errorCode; }
            set { errorCode = value; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }
    }

    /// <summary>
    /// Flight details layered on the shared error fields.
    /// </summary>
    public class FlightInfo : AbstractFloData
    {
        private string message;
        private string flightID;
        private string flightNumber;
        private string carrier;
        private string fromAirportCode;
        private string toAirportCode;

        /// <summary>
        /// JsonProperty makes Newtonsoft read and write this private field under its own name.
        /// UnixDateTimeConverter turns the DateTime into a Unix epoch number and back.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        private DateTime boardingDate;
        
        /// <summary>
        /// Uses the same Unix-time handling as boardingDate; the constructor's scheduleDate
        /// argument lands here.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        private DateTime scheduledDate;

        /// <summary>
        /// Copies each argument into its field one to one; fromAirport and toAirport go into
        /// fromAirportCode and toAirportCode.
        /// </summary>
        public FlightInfo(string message, string flightID, string flightNumber, string carrier,
            string fromAirport, string toAirport, DateTime boardingDate, DateTime scheduleDate)
        {
            this.message = message;
            this.flightID = flightID;
            this.flightNumber = flightNumber;
            this.carrier = carrier;
            this.fromAirportCode = fromAirport;
            this.toAirportCode = toAirport;
            this.boardingDate = boardingDate;
            this.scheduledDate = scheduleDate;
        }

        public FlightInfo() : base()
        {
        }

        public string Carrier
        {
            get
            {
                return carrier;
            }
            set
            {
                carrier = value;
            }
        }

        public string FlightID
        {
            get
            {
                return flightID;
            }
            set
            {
                flightID = value;
            }
        }

        public string FlightNumber
        {
            get
            {
                return flightNumber;
            }
            set
            {
                flightNumber = value;
            }
        }

        public string FromAirportCode
        {
            get
            {
                return fromAirportCode;
            }
            set
            {
                fromAirportCode = value;
            }
        }

        public string ToAirportCode
        {
            get
            {
                return toAirportCode;
            }
            set
            {
                toAirportCode = value;
            }
        }

        public DateTime BoardingDate
        {
            get
            {
                return boardingDate;
            }
            set
            {
                boardingDate = value;
            }
        }

        public DateTime ScheduledDate
        {
            get
            {
                return scheduledDate;
            }
            set
            {
                scheduledDate = value;
            }
        }
    }

    /// <summary>
    /// Venue, terminal and table identifiers layered on the shared error fields.
    /// </summary>
    public class FloInfo : AbstractFloData
    {
        private string venueId;
        private string venueName;
        private string terminalName;
        private string tableNumber;

        public FloInfo() : base()
        {
        }

        public FloInfo(string venueId, string venueName,
                       string terminalName, string tableNumber)
        {
            this.venueId = venueId;
            this.venueName = venueName;
            this.terminalName = terminalName;
            this.tableNumber = tableNumber;
        }

        public string TableNumber
        {
            get { return tableNumber; }
            set { tableNumber = value; }
        }

        public string TerminalName
        {
            get { return terminalName; }
            set { terminalName = value; }
        }

        public string VenueId
        {
            get { return venueId; }
            set { venueId = value; }
        }

        public string VenueName
        {
            get { return venueName; }
            set { venueName = value; }
        }

        /// <summary>
        /// True only when all four properties equal the exact, case-sensitive text NOT_LOADED. If
        /// any one holds a real value or null, the result is false; for example, a real VenueId
        /// with the other three at NOT_LOADED returns false.
        /// </summary>
        public bool IsNotLoaded()
        {
            return VenueId == "NOT_LOADED" && VenueName == "NOT_LOADED" &&
                TerminalName == "NOT_LOADED" && TableNumber == "NOT_LOADED";
        }
    }

    /// <summary>
    /// Result carrying a single item id beside the shared error fields; only the parameterless
    /// constructor exists.
    /// </summary>
    public class FloPayInfo : AbstractFloData
    {
        private string itemId;

        public FloPayInfo() : base()
        {
        }

        public string ItemId
        {
            get
            {
                return itemId;
            }
            set
            {
                itemId = value;
            }
        }
    }

    /// <summary>
    /// Identifiers for a redeem result. claimId is a long, while the other three ids are strings.
    /// </summary>
    public class FloRedeemInfo : AbstractFloData
    {
        private string orderId;
        private string checkId;
        private string fpCheckNumber;
        private long claimId;

        public FloRedeemInfo(string orderId, string checkId, string fpCheckNumber, long claimId)
        {
            this.orderId = orderId;
            this.checkId = checkId;
            this.fpCheckNumber = fpCheckNumber;
            this.claimId = claimId;
        }

        public FloRedeemInfo()
        {
        }

        public long ClaimId
        {
            get { return claimId; }
            set { claimId = value; }
        }

        public string CheckId
        {
            get { return checkId; }
            set { checkId = value; }
        }

        public string FpCheckNumber
        {
            get { return fpCheckNumber; }
            set { fpCheckNumber = value; }
        }

        public string OrderId
        {
            get { return orderId; }
            set { orderId = value; }
        }
    }
}
