/*
 * Airport variant of the account-created popup. It shows an info object when no app store data is
 * given. Otherwise it loads an app store panel prefab from Resources into a container and routes
 * that panel's button to the AppStoreInfo result. base.Initialize must run first because
 * createAppStorePanel reads the appStoreInfo field that it sets.
 */
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace SyreRia
{
    public class CreateAccountCompleteAirportPopup : CreateAccountCompletePopup
    {
        [SerializeField]
        private GameObject info;
        [SerializeField]
        private Transform appStorePanelContainer;
        public override void Initialize(AppStoreInfo appStoreInfo, Handler handler)
        {
            base.Initialize(appStoreInfo, handler);
            info.SetActive(appStoreInfo == null);

            if (appStoreInfo != null)
            {
                createAppStorePanel();
            }
        }

        private void createAppStorePanel()
        {
            // The container is switched on before the panel is added so the new panel is visible.
            if (!appStorePanelContainer.gameObject.activeSelf)
            {
                appStorePanelContainer.gameObject.SetActive(true);
            }

            var prefab = Resources.Load<AppStorePromoPanel>("Prefabs/UI/AppStorePanel");
            var panel = Instantiate(prefab);
            panel.transform.SetParent(appStorePanelContainer, false);
            panel.Initialize(appStoreInfo, onAppStoreInfoButtonClicked);
        }

        public void OnPlayButtonClicked()
        {
            resolve(Result.Play);
        }

        public void OnCloseButtonClicked()
        {
            resolve(Result.Close);
        }

        private void onAppStoreInfoButtonClicked()
        {
            resolve(Result.AppStoreInfo);
        }
    }
}
