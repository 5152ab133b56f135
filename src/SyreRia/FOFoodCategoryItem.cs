/*
 * Shows one food category as a title and an image, and passes the category to the handler when its
 * button is clicked. The image loads asynchronously from ImageUrl, and a failed load falls back to
 * the default sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class FOFoodCategoryItem : MonoBehaviour
    {
        public delegate void Handler(FoodCategory category);

        [SerializeField] private Text titleText;
        [SerializeField] private LoadableImage image;
        [SerializeField] private Button clickButton;
        
        private Handler handler;
        private FoodCategory category;
        
        public void Initialize(FoodCategory category, Handler handler = null)
        {
            this.category = category;
            this.handler = handler;
            
            titleText.text = category.DisplayName;

            loadImage(category.ImageUrl);
        }

        public FoodCategory FoodCategory => this.category;
        
        private void loadImage(string url)
        {
            // A null or empty URL leaves the image untouched, without even setting the default
            // sprite.
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            
            GALROREL.I.Assets.LoadSprite(url, sprite =>
            {
                // Skips items destroyed before the load finishes; a null sprite shows the default
                // sprite instead.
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

        private void setResult(FoodCategory category)
        {
            // Without a handler, a click does nothing.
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
