namespace SyreRia
{
    /// <summary>
    /// Displays a simple popup confirming the user's receiving of their 'daily bonus' -- tokens on the house they haven't otherwise earned.
    /// </summary>
    public class DailyBonusClaimedStorePopup : DailyBonusClaimedPopup
    {
        #region Initialization

        /// <summary>
        /// This only stores the values. The store variant builds no app store panel and never
        /// resolves with AppStoreInfo.
        /// </summary>
        public override void Initialize(AppStoreInfo appStoreInfo, Handler handler)
        {
            base.Initialize(appStoreInfo, handler);
        }

        #endregion


        #region Button Handlers

        /// <summary>
        /// When the user indicates that they want to go play now, tells the parent that they'd like to go to the floor straight away
        /// </summary>
        public void OnPlayButtonClicked()
        {
            resolve(Result.Play);
        }

        /// <summary>
        /// When the user indicates they'd like to close this straight away
        /// </summary>
        public void OnCloseButtonClicked()
        {
            resolve(Result.Close);
        }

        #endregion
    }
}
