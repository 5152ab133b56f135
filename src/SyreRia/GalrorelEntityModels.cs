/*
 * Defines entity types built on BaseEntity for game listings, prize notices and a smaller game
 * record, plus two standalone types for purchasable items and a jackpot total. BaseGame holds a
 * game's codes, thresholds, type, soft currency, and store and rules links. It also derives
 * cleaned forms of its name and code on each read. PurchasableItem exposes virtual Id and Price so
 * derived types can override them, and BaseGameConfig adds nothing beyond BaseEntity.
 */
using System;
using System.Text.RegularExpressions;

namespace SyreRia
{
    /// <summary>
    /// Game description whose fields start at their defaults until set: null strings, zero numbers
    /// and a false StoreVersionExists.
    /// </summary>
    public class BaseGame : BaseEntity
    {
        private string name;
        private string code;
        private string galrorelCode;
        private string galrorelSubCode;
        private float jackpotThreshold;
        private string jackpotCode;
        private int interstitialsThreshold;
        private int version;
        private GameType type;
        /// <summary>
        /// Currency is not nullable here, unlike in PrizeWinnerNotification, so an unset value is
        /// the enum's zero value rather than a missing one.
        /// </summary>
        private Currency softCurrency;
        private string officialRulesUrl;
        private bool storeVersionExists;
        private string playStorePhoneUrl;
        private string playStoreTabletUrl;
        private string iosStorePhoneUrl;
        private string iosStoreTabletUrl;
        private string qrCode;

        public BaseGame()
            : base()
        {
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        public string GalrorelCode
        {
            get
            {
                return galrorelCode;
            }
            set
            {
                galrorelCode = value;
            }
        }

        public string GalrorelSubCode
        {
            get
            {
                return galrorelSubCode;
            }
            set
            {
                galrorelSubCode = value;
            }
        }

        public string JackpotCode
        {
            get { return jackpotCode; }
            set { jackpotCode = value; }
        }

        public float JackpotThreshold
        {
            get { return jackpotThreshold; }
            set { jackpotThreshold = value; }
        }

        public int InterstitialsThreshold
        {
            get { return interstitialsThreshold; }
            set { interstitialsThreshold = value; }
        }

        public int Version
        {
            get { return version; }
            set { version = value; }
        }

        public GameType Type
        {
            get { return type; }
            set { type = value; }
        }

        public Currency SoftCurrency
        {
            get { return softCurrency; }
            set { softCurrency = value; }
        }

        public string OfficialRulesUrl
        {
            get { return officialRulesUrl; }
            set { officialRulesUrl = value; }
        }

        /// <summary>
        /// Removes every run of whitespace using the regex \s+, so a Name of "Lucky Star  Slots"
        /// becomes "LuckyStarSlots". Name must not be null, since Regex.Replace throws
        /// ArgumentNullException on null input.
        /// </summary>
        public string NameTrim
        {
            get { return Regex.Replace(Name, @"\s+", String.Empty); }
        }
        
        /// <summary>
        /// Deletes every occurrence of -pp anywhere in Code, not only a suffix; "poker-pp" gives
        /// "poker". A null Code throws NullReferenceException.
        /// </summary>
        public string CodeClear
        {
            get { return Code.Replace("-pp", string.Empty); }
        }
        
        public string IosStorePhoneUrl
        {
            get { return iosStorePhoneUrl; }
            set { iosStorePhoneUrl = value; }
        }
        
        public string IosStoreTabletUrl
        {
            get { return iosStoreTabletUrl; }
            set { iosStoreTabletUrl = value; }
        }

        public string PlayStorePhoneUrl
        {
            get { return playStorePhoneUrl; }
            set { playStorePhoneUrl = value; }
        }

        public string PlayStoreTabletUrl
        {
            get { return playStoreTabletUrl; }
            set { playStoreTabletUrl = value; }
        }

        public string QrCode
        {
            get { return qrCode; }
            set { qrCode = value; }
        }

        public bool StoreVersionExists
        {
            get { return storeVersionExists; }
            set { storeVersionExists = value; }
        }
    }

    /// <summary>
    /// Carries only what BaseEntity provides; the constructor just calls the base one.
    /// </summary>
    public class BaseGameConfig : BaseEntity
    {
        public BaseGameConfig() : base()
        {
            
        }
    }

    /// <summary>
    /// Id and Price are virtual, so derived item types can override both getter and setter.
    /// </summary>
    public class PurchasableItem
    {
        private int id;
        private float price;

        public PurchasableItem()
        {
        }
        
        public virtual int Id
        {
            get { return id; }
            set { id = value; }
        }
        
        public virtual float Price
        {
            get
            {
                return price;
            }
            set
            {
                price = value;
            }
        }
    }

    /// <summary>
    /// Holds the jackpot amount as a double, separate from BaseGame's float jackpotThreshold.
    /// </summary>
    public class JackpotInfo
    {
        private double currentTotal;

        public JackpotInfo()
        {
        }
        
        public double CurrentTotal
        {
            get { return currentTotal; }
            set { currentTotal = value; }
        }
    }

    /// <summary>
    /// Prize notice with venue and terminal fields. Currency is nullable, so a notice can carry no
    /// currency at all, and HasValue tells the two cases apart.
    /// </summary>
    public class PrizeWinnerNotification : BaseEntity
    {
        private Currency? currency;
        private InGameNotificationType notificationType;
        private NotificationPrizeType notificationPrizeType;
        private string prizeName;
        private int prizeAmount;
        private string prizeImage;
        private string venueId;
        private string venueName;
        private string terminalName;
        private string tableNumber;

        public PrizeWinnerNotification()
        {
        }

        public Currency? Currency
        {
            get { return currency; }
            set { currency = value; }
        }

        public NotificationPrizeType NotificationPrizeType
        {
            get { return notificationPrizeType; }
            set { notificationPrizeType = value; }
        }

        public InGameNotificationType NotificationType
        {
            get { return notificationType; }
            set { notificationType = value; }
        }

        public string PrizeName
        {
            get { return prizeName; }
            set { prizeName = value; }
        }

        public int PrizeAmount
        {
            get { return prizeAmount; }
            set { prizeAmount = value; }
        }

        public string PrizeImage
        {
            get { return prizeImage; }
            set { prizeImage = value; }
        }

        private string TableNumber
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
        
    }

    /// <summary>
    /// Smaller game record holding a display name, the two codes and a thumb string.
    /// </summary>
    public class GalrorelGame : BaseEntity
    {
        private string name;
        private string galrorelCode;
        private string galrorelSubCode;
        private string thumb;

        public GalrorelGame() : base()
        {
            
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string GalrorelCode
        {
            get { return galrorelCode; }
            set { galrorelCode = value; }
        }

        public string GalrorelSubCode
        {
            get { return galrorelSubCode; }
            set { galrorelSubCode = value; }
        }

        public string Thumb
        {
            get { return thumb; }
            set { thumb = value; }
        }
    }

}
