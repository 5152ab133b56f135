/*
 * Base for food-order pages that adds a logo image and a link to the owning FoodOrderPanel on top
 * of FOAnimatedView's animation hooks. SetController must run before Hide, which passes this page
 * to that panel's HidePage.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class FOAbstractPage : FOAnimatedView
    {
        [SerializeField] private Image logoImage;
        
        protected FoodOrderPanel panel; 
        
        public virtual void Refresh()
        {
        }

        public void SetLogoUrl(string url)
        {
            loadImage(logoImage, url);
        }

        private void loadImage(Image image, string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            GALROREL.I.Assets.LoadSprite(url, sprite =>
            {
                // Unity's null check skips the assignment when the page was destroyed before the
                // sprite arrived.
                if (this != null && sprite != null)
                {
                    image.sprite = sprite;
                }
            }, false, false);
        }
        
        public void SetController(FoodOrderPanel panel)
        {
            this.panel = panel;
        }
        
        protected void Hide()
        {
            this.panel.HidePage(this);
        }
    }
}
