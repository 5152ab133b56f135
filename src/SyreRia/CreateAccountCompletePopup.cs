/*
 * Base for the popups shown after an account is created. It keeps the handler and app store data
 * from Initialize and offers resolve, which reports a Result and then hides the popup. It also has
 * a helper that loads a sprite by URL into an Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public abstract class CreateAccountCompletePopup : AbstractPopup
    {
        public delegate void Handler(Result result);

        public enum Result
        {
            Play,
            AppStoreInfo,
            Close
        }

        private Handler handler;

        protected AppStoreInfo appStoreInfo;

        public virtual void Initialize(AppStoreInfo appStoreInfo, Handler handler)
        {
            this.handler = handler;
            this.appStoreInfo = appStoreInfo;
        }

        protected void loadImage(Image image, string url)
        {
            if(string.IsNullOrEmpty(url)) return;

            GALROREL.I.Assets.LoadSprite(url, sprite =>
            {
                // The load may finish after the popup is destroyed; Unity's overloaded == then
                // makes this equal null, so the image is left alone.
                if (this != null && sprite != null)
                {
                    image.sprite = sprite;
                }
            }, false, false);
        }

        protected void resolve(Result result)
        {
            if (handler != null)
            {
                handler(result);
            }
            Hide();
        }
    }
}
