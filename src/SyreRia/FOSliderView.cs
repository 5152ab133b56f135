using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    /// <summary>The featured foods, one at a time, moving on to the next every few seconds; its add button hands the
    /// food shown to the handler.</summary>
    public class FOSliderView : MonoBehaviour
    {
        public delegate void Handler(Food food);

        private const float SLIDE_TIME = 5f;

        [SerializeField] private Text titleText;
        [SerializeField] private Text priceText;
        [SerializeField] private LoadableImage image;
        [SerializeField] private Button addButton;

        private List<FeaturedFood> foods;
        private Handler handler;
        private int index;

        public void Initialize(List<FeaturedFood> foods, Handler handler)
        {
            this.foods = foods;
            this.handler = handler;
            this.index = 0;

            CancelInvoke();
            gameObject.SetActive(foods.Count > 0);

            if (foods.Count > 0)
            {
                showFood();
            }

            if (foods.Count > 1)
            {
                InvokeRepeating("showNextFood", SLIDE_TIME, SLIDE_TIME);
            }
        }

        private void showNextFood()
        {
            index = (index + 1) % foods.Count;
            showFood();
        }

        private void showFood()
        {
            FeaturedFood food = foods[index];

            titleText.text = string.IsNullOrEmpty(food.Name) ? food.Title : food.Name;
            priceText.text = TextUtils.FormatUSCurrency(food.DisplayPrice);
            loadImage(food.ImageUrl);
        }

        private void loadImage(string url)
        {
            image.Sprite = null;

            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            GALROREL.I.Assets.LoadSprite(url, sprite =>
            {
                if (this != null && index < foods.Count && foods[index].ImageUrl == url)
                {
                    if (sprite != null)
                    {
                        image.Sprite = sprite;
                    }
                    else
                    {
                        image.SetDefaultSprite();
                    }
                }
            }, false, true);
        }

        private void onAddButtonClicked()
        {
            if (handler != null && foods != null && foods.Count > 0)
            {
                handler(foods[index]);
            }
        }

        private void Awake()
        {
            addButton.onClick.AddListener(onAddButtonClicked);
        }
    }
}
