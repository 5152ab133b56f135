using UnityEngine.UI;

namespace SyreRia
{
    /// <summary>
    /// Upsell popup that offers the bonus credit product against the regular one, and reports
    /// Close, Buy or Store.
    /// </summary>
    public class CreditsUpSellPopup : AbstractPopup
    {
        #region Constants and Nested Types

        /// <summary> Result handler for the Popup's results </summary>
        public delegate void Handler(Result result);

        /// <summary> Results that the popup could produce </summary>
        public enum Result { Close, Buy, Store };

        private const string TITLE_TEXT_FREE_GAMES = "WIN MORE WHEN YOU PLAY WITH CREDITS!";
        private const string TITLE_TEXT = "NO MORE FREE GAMES LEFT";
        /// <summary>
        /// F2 always shows two decimals. Cost is divided by 100 first, so a cost of 499 shows as
        /// "$4.99".
        /// </summary>
        private const string PRICE_TEXT_FORMAT = "${0:F2}";

        #endregion


        #region Inspector Variables

        /// <summary> Displays the title text -- in this case, for if the user hasn't won yet, or if they've got lots of free games left </summary>
        [UnityEngine.SerializeField]
        private Text titleText;

        /// <summary> Displays the amount of RP you'd win if you would win with credits on </summary>
        [UnityEngine.SerializeField]
        private Text winRpText;

        /// <summary> Displays how much RP you'd lose if you'd lose with credits on </summary>
        [UnityEngine.SerializeField]
        private Text loseRpText;

        /// <summary> Full amount of credits</summary>
        [UnityEngine.SerializeField]
        private Text creditsAmountText;

        /// <summary> The difference between the two credit qualities </summary>
        [UnityEngine.SerializeField]
        private Text freeCreditsAmountText;

        /// <summary> The displayed price on the offer </summary>
        [UnityEngine.SerializeField]
        private Text priceText;

        /// <summary> A button that will just buy the item in the App store </summary>
        [UnityEngine.SerializeField]
        private Button buyButton;

        /// <summary> A button that will call back to the parent, but also close the popup </summary>
        [UnityEngine.SerializeField]
        private Button closeButton;

        /// <summary> Navigates to the extended store screen </summary>
        [UnityEngine.SerializeField]
        private Button storeButton;

        #endregion


        #region Private Variables

        private Handler handler;

        #endregion


        #region Initialization

        /// <summary>
        /// Populates the text values and toggles out the title as needed
        /// </summary>
        public void Initialize(IapProduct bonusProduct, IapProduct regularProduct, int winRp, int lostRp, bool freeGamesAvailable, Handler handler = null)
        {
            this.handler = handler;

            // In an en-US culture, 1500 shows as "1,500".
            this.winRpText.text = string.Format("{0:n0}", winRp);
            this.loseRpText.text = string.Format("{0:n0}", lostRp);
            // This is the bonus product's value minus the regular one's, so 120 and 100 show "20".
            this.freeCreditsAmountText.text = (bonusProduct.Value - regularProduct.Value).ToString();
            // This shows the regular product's value, not the bonus product's.
            this.creditsAmountText.text = regularProduct.Value.ToString();
            this.titleText.text = freeGamesAvailable ? TITLE_TEXT_FREE_GAMES : TITLE_TEXT;
            // The price shown is the bonus product's, the one the Buy result refers to.
            this.priceText.text = string.Format(PRICE_TEXT_FORMAT, bonusProduct.Cost / 100F);
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// When the user pressed that close button, tells the parent that whatever did the presenting that it's just time to go
        /// </summary>
        private void onCloseButtonClicked()
        {
            resolve(Result.Close);
        }

        /// <summary>
        /// When the user wants to head on over to the full store, tell the parent that it's about time to go
        /// </summary>
        private void onStoreButtonClicked()
        {
            resolve(Result.Store);
        }

        /// <summary>
        /// When the user decides to just purchase the bonus item, tell the parent that we're buying right from the popup for EXTREME CONVENIENCE
        /// </summary>
        private void onBuyButtonClicked()
        {
            resolve(Result.Buy);
        }

        /// <summary>
        /// Executes the passed-in handler (which will be in charge of actually doing whatever we represent as a popup) and fades the popup out, for EXTREME CLUTCH SATISFACTION
        /// </summary>
        protected void resolve(Result result)
        {
            if (this.handler != null)
            {
                this.handler.Invoke(result);
            }

            Hide();
        }

        #endregion


        #region Overrides

        /// <summary>
        /// Listeners are added here, which lets the handler methods stay private.
        /// </summary>
        protected override void Start()
        {
            this.buyButton.onClick.AddListener(this.onBuyButtonClicked);
            this.closeButton.onClick.AddListener(this.onCloseButtonClicked);
            this.storeButton.onClick.AddListener(this.onStoreButtonClicked);
        }

        #endregion
    }
}
