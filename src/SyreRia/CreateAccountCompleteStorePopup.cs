/*
 * Store variant of the account-created popup. Its Play and Close buttons report their Result
 * through the base resolve, and Initialize adds nothing to the base setup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class CreateAccountCompleteStorePopup : CreateAccountCompletePopup
    {
        public override void Initialize(AppStoreInfo appStoreInfo, Handler handler)
        {
            base.Initialize(appStoreInfo, handler);
        }

        public void OnPlayButtonClicked()
        {
            resolve(Result.Play);
        }

        public void OnCloseButtonClicked()
        {
            resolve(Result.Close);
        }
    }
}
