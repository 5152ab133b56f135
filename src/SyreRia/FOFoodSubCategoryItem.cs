/*
 * Shows one food subcategory as a ScrollViewItem with a title and an image, and passes the
 * subcategory to the handler when clicked. The image loads asynchronously from ImageUrl and falls
 * back to the default sprite if the load fails.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class FOFoodSubCategoryItem : ScrollViewItem
    {
        public delegate void Handler(FoodSubCategory category);

        [SerializeField] private Text titleText;
        [SerializeField] private LoadableImage image;
        [SerializeField] private Button clickButton;
        
        private Handler handler;
        private FoodSubCategory category;
        
        public void Initialize(FoodSubCategory category, Handler handler = null)
        {
            this.category = category;
            this.handler = handler;
            
            titleText.text = category.DisplayName;

            loadImage(category.ImageUrl);
        }

        private void loadImage(string url)
        {
            // A null or empty URL leaves the image untouched, without setting the default sprite.
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            
            GALROREL.I.Assets.LoadSprite(url, sprite =>
            {
                // Skips items destroyed before the load finishes.
                if (this != null && sprite != null)
                {
                    image.Sprite = sprite;
                }
                else if (this != null)
                {
                    image.SetDefaultSprite();
                }
            }, false, true);
        }
        
        private void onClickListener()
        {
            setResult(this.category);
        }

        private void setResult(FoodSubCategory category)
        {
            // A null handler makes the click do nothing.
            if (this.handler != null)
            {
                this.handler(category);
            }
        }
        
        private void Start()
        {
            clickButton.onClick.AddListener(onClickListener);
        }
    }
}
