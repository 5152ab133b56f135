using UnityEngine.UI;

namespace SyreRia
{
    public class DailyBonusClaimedAirportPopup : DailyBonusClaimedPopup
    {
        #region Inspector Variables

        [UnityEngine.SerializeField] private UnityEngine.Transform appStorePanelContainer;

        #endregion


        #region Public Override Methods

        public override void Initialize(AppStoreInfo appStoreInfo, Handler handler)
        {
            base.Initialize(appStoreInfo, handler);

            // The panel is built only when app store info exists. Otherwise the container is left
            // as it is.
            if (appStoreInfo != null)
            {
                createAppStorePanel();
            }
        }

        #endregion


        #region Private Methods
        
        private void createAppStorePanel()
        {
            // The container is activated so the new panel is visible even when the container
            // starts inactive.
            if (!this.appStorePanelContainer.gameObject.activeSelf)
            {
                this.appStorePanelContainer.gameObject.SetActive(true);
            }

            // The prefab is loaded from Resources by path. Every call makes a new panel, so
            // initializing twice adds two.
            AppStorePromoPanel prefab = UnityEngine.Resources.Load<AppStorePromoPanel>("Prefabs/UI/AppStorePanel");
            AppStorePromoPanel instance = UnityEngine.Object.Instantiate(prefab);

            // Passing false keeps the panel's local layout instead of its world position.
            instance.transform.SetParent(this.appStorePanelContainer, false);
            // The panel's button resolves with AppStoreInfo through the handler below.
            instance.Initialize(this.appStoreInfo, this.onAppStoreInfoButtonClicked);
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

        private void onAppStoreInfoButtonClicked()
        {
            resolve(Result.AppStoreInfo);
        }

        #endregion
    }
}
