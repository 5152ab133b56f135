namespace SyreRia
{
    /// <summary>
    /// Base class for the claimed daily bonus pop-ups. This is either currently the store or airport pop-up, and this class just contains the common code between the two
    /// </summary>
    public abstract class DailyBonusClaimedPopup : AbstractPopup
    {
        #region Constants and Nested Types

        /// <summary> Delegate for the handler functions, so we can call back up to the parent that may be presenting and needs to update some stuff while we're gone </summary>
        public delegate void Handler(Result result);

        /// <summary> All of the possible results that the daily bonus popup could possibly go with, in some way shape or form. Not all implementations support all of them </summary>
        public enum Result { Play, AppStoreInfo, Close };

        #endregion


        #region Protected Variables

        /// <summary>
        /// Set by Initialize. Subclasses read appStoreInfo after calling the base Initialize.
        /// </summary>
        protected Handler handler;
        protected AppStoreInfo appStoreInfo;

        #endregion


        #region Public Methods

        /// <summary>
        /// Subclasses call this first. The airport popup's panel reads the stored appStoreInfo.
        /// </summary>
        public virtual void Initialize(AppStoreInfo appStoreInfo, Handler handler)
        {
            this.handler = handler;
            this.appStoreInfo = appStoreInfo;
        }

        #endregion


        #region Protected Methods

        /// <summary>
        /// A null or empty URL leaves the image unchanged.
        /// </summary>
        protected void loadImage(UnityEngine.UI.Image image, string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            GALROREL.I.Assets.LoadSprite(url, (sprite) =>
            {
                // This uses Unity's destroyed-object check, so a sprite that arrives after the
                // popup is gone is dropped. A null sprite keeps the current one.
                if (this != null && sprite != null)
                {
                    image.sprite = sprite;
                }
            });
        }

        /// <summary>
        /// Executes the passed-in handler (which will be in charge of actually doing whatever we represent as a popup) and fades the popup out, for EXTREME CLUTCH SATISFACTION
        /// </summary>
        protected void resolve(Result result)
        {
            // A null handler is allowed, and the popup still hides afterwards.
            if (this.handler != null)
            {
                this.handler.Invoke(result);
            }

            Hide();
        }

        #endregion
    }
}
