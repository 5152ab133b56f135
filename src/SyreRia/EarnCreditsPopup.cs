using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    /// <summary>
    /// A popup that shows 'Earn Credits' for this store (or airport): buying credits, watching a video or ordering food
    /// </summary>
    public class EarnCreditsPopup : AbstractPopup
    {
        #region Constants and Nested Types

        /// <summary> Callback block to pass back what the user's result was when this guy pops off (or was popped off, but whatever) </summary>
        public delegate void Handler(Result result, IapProduct iapProduct);

        /// <summary> All possible method of dismissal -- what the user chose in some way or another. This indicates the parent to either just dismiss this or open up a video, food ordering or in-app purchase of credits </summary>
        public enum Result { Close, Buy, WatchVideo, OrderFood };

        /// <summary>
        /// The index is the item's position in the filtered list. Index 2 gives
        /// "Textures/Credits/2-credits".
        /// </summary>
        private const string CREDITS_SPRITE_PATH = "Textures/Credits/{0}-credits";

        #endregion


        #region Inspector Variables

        [UnityEngine.SerializeField]
        private UnityEngine.Transform itemsRoot;

        [UnityEngine.SerializeField]
        private CreditBuyItem creditBuyItemPrefab;

        [UnityEngine.SerializeField]
        private GameObject FoodOrderingContent;

        [UnityEngine.SerializeField]
        private Text CreditsText;
        
        [UnityEngine.SerializeField]
        private Text RewardsText;
        #endregion


        #region Private Variables

        private Handler handler;

        private List<IapProduct> products;

        #endregion


        #region Initialization and Setting

        /// <summary>
        /// Takes a list of products from IAP, and populates the data range of buttons according to the length of that field.
        /// The food ordering content is hidden when it's unavailable or earns neither credits nor reward points.
        /// </summary>
        public void Initialize(IapProduct[] products, bool orderFoodAvailable, int orderFoodRewardPoints, int orderFoodCredits, Handler handler = null)
        {
            this.handler = handler;

            // Only CREDIT products are kept, in their original order. A null array makes the List
            // constructor throw.
            this.products = new List<IapProduct>(products).FindAll((product) => { return product.Type == IapProductType.CREDIT; });

            // The prefab is loaded from Resources only when none is assigned in the inspector.
            if (this.creditBuyItemPrefab == null)
            {
                this.creditBuyItemPrefab = UnityEngine.Resources.Load<CreditBuyItem>("Prefabs/UI/CreditBuyItem");
            }

            // Items are added under itemsRoot on every call. Existing children are not removed.
            createItems();

            FoodOrderingContent.SetActive(orderFoodAvailable);
            CreditsText.text = orderFoodCredits.ToString();
            RewardsText.text = orderFoodRewardPoints.ToString();
            // When both credits and reward points are zero, the food option is hidden even if
            // available. The texts are still written.
            if(orderFoodCredits == 0 && orderFoodRewardPoints == 0)
            {
                FoodOrderingContent.SetActive(false);
            }
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// For all possible products in the Products list, creates an instantiated buy item with a handler for activation (most likely just calls resolve())
        /// </summary>
        private void createItems()
        {
            for (int i = 0; i < products.Count; i++)
            {
                createItem(i, products[i]);
            }
        }

        /// <summary>
        /// Creates an item that has a reference to the text values and Product, which should in practice be set per item, until the entire single-page Popup is populated
        /// </summary>
        private CreditBuyItem createItem(int index, IapProduct product)
        {
            // This overwrites ImageUri on the caller's product object, based on its position
            // rather than its own data.
            product.ImageUri = string.Format(CREDITS_SPRITE_PATH, index);

            CreditBuyItem instance = UnityEngine.Object.Instantiate(this.creditBuyItemPrefab);

            instance.transform.SetParent(this.itemsRoot, false);
            // Each item's buy callback passes its own product back, which resolve forwards with
            // Buy.
            instance.Initialize(product, onBuyButtonClicked);

            return instance;
        }

        #endregion


        #region Button Event Handlers

        /// <summary>
        /// When the user clicks buy, tells the parent a result and lets it know that they'll need to purchase something
        /// </summary>
        private void onBuyButtonClicked(IapProduct product)
        {
            resolve(Result.Buy, product);
        }

        /// <summary>
        /// When the user dismisses the window, sends the close result along to the parent
        /// </summary>
        public void onCloseButtonClicked()
        {
            resolve(Result.Close);
        }

        /// <summary>
        /// When the user indicates they'd like to earn credits by ordering food, tells the parent to take them there
        /// </summary>
        public void onOrderFoodButtonClicked()
        {
            resolve(Result.OrderFood);
        }

        /// <summary>
        /// When the user indicats they'd like to earn credits from Watching a Video Ad, tells the parent to follow the directions to listen to it
        /// </summary>
        public void onWatchVideoButtonClicked()
        {
            resolve(Result.WatchVideo);
        }

        #endregion


        #region Utility

        /// <summary>
        /// Executes the passed-in handler (which will be in charge of actually doing whatever we represent as a popup) and fades the popup out, for EXTREME CLUTCH SATISFACTION
        /// </summary>
        protected void resolve(Result result, IapProduct iapProduct = null)
        {
            // iapProduct is only set for Buy. Every other result passes null.
            if (this.handler != null)
            {
                this.handler.Invoke(result, iapProduct);
            }

            Hide();
        }

        #endregion
    }
}
