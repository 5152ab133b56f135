/*
 * Shows foods one at a time in a large view and lets the user swipe horizontally between them,
 * wrapping around the list and showing the position as index of total. Initialize stores the list
 * and finds the starting index; the texts and image fill in when the page is shown. A swipe slides
 * the current image out while a second image, loading the next food's picture, slides in. When the
 * slide ends, the texts switch to the new food. The buttons report Back, AddFood with the current
 * food, or OpenCategories to an optional handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace SyreRia {
    public class FOFoodEnlargedDetailPage : FOAbstractPage, IPointerDownHandler, IPointerUpHandler, IDragHandler {

        public delegate bool Handler(Result result, Food food);
        public enum Result {
            Back,
            AddFood,
            OpenCategories
        }

        [SerializeField] private LoadableImage image1;
        [SerializeField] private RectTransform imageTransform;

        [SerializeField] private LoadableImage image2;
        [SerializeField] private RectTransform nextImageTransform;

        [SerializeField] private GameObject itemData;

        [SerializeField] private Text titleText;
        [SerializeField] private Text descriptionText;
        [SerializeField] private Text priceText;

        [SerializeField] private Button categoriesButton;
        [SerializeField] private Button backButton;
        [SerializeField] private Button addButton;

        [SerializeField] private Text currentSelectedIndex;
        [SerializeField] private Text totalFoodsCount;

        private Handler handler;
        private Food food;
        private List<Food> foods;

        /// <summary>
        /// Holds the sprite most recently loaded for display; at the start of each swipe it is put
        /// back on image1 as the outgoing picture.
        /// </summary>
        private Sprite currentSprite;
        /// <summary>
        /// Holds the URL of the latest request; responses for any other URL are dropped.
        /// </summary>
        private string imageUrl;

        float deltaX;

        private int currentFoodIndex;

        private Vector3 lastMousePosition;

        private Vector2 to;
        /// <summary>
        /// The minimum horizontal pointer movement, in screen pixels, that counts as a swipe.
        /// </summary>
        private float threshold = 40f;

        public void Initialize(List<Food> foods, Food food, Handler handler = null) {
            this.handler = handler;
            this.food = food;
            this.foods = foods;

            totalFoodsCount.text = foods.Count.ToString();

            // FindIndex returns -1 when the food is not in the list, which displays as 0.
            currentFoodIndex = foods.FindIndex((obj) => { return obj.Id == food.Id; });
            currentSelectedIndex.text = (currentFoodIndex + 1).ToString();
        }

        private void setFood(Food food, bool shouldLoadImage) {
            this.food = food;

            titleText.text = food.Name;
            descriptionText.text = food.Description;
            priceText.text = TextUtils.FormatUSCurrency(food.DisplayPrice);

            if (shouldLoadImage) {
                loadImage(image1, food.DetailImage);
                currentSprite = image1.Sprite;
            }
        }

        /// <summary>
        /// The texts and image are set only when the page is shown, so Initialize must run first.
        /// </summary>
        public override void AfterShow() {
            setFood(food, true);
        }

        private void loadImage(LoadableImage image, string url) {
            imageUrl = url;
            // Cleared until the new sprite arrives, so a swipe made before then puts no sprite on
            // image1.
            currentSprite = null;

            if (string.IsNullOrEmpty(url)) {
                return;
            }

            GALROREL.I.Assets.LoadSprite(url, (Sprite sprite) => {
                if (this != null && sprite != null) {
                    // Ignores a response that arrives after a newer request has replaced imageUrl.
                    if (imageUrl == url) {
                        image.Sprite = sprite;
                        currentSprite = sprite;
                    }
                } else if (this != null) {
                    image.SetDefaultSprite();
                }
            }, false, true);
        }

        private void setResult(Result result, Food food) {
            bool shouldHide = true;
            if (handler != null) {
                shouldHide = handler(result, food);
            }

            if (shouldHide) {
                Hide();
            }
        }

        private void onCategoriesButtonClicked() {
            setResult(Result.OpenCategories, null);
        }

        private void onBackButtonClicked() {
            setResult(Result.Back, null);
        }

        private void onAddButtonClicked() {
            setResult(Result.AddFood, food);
        }

        private Vector2 Size {
            get {
                return (transform as RectTransform).rect.size;
            }
        }

        public void OnPointerDown(PointerEventData eventData) {
            deltaX = 0;
            lastMousePosition = Input.mousePosition;
        }

        public void OnDrag(PointerEventData eventData) {
        }

        public void OnPointerUp(PointerEventData eventData) {
            // Only the horizontal distance between press and release counts; OnDrag does nothing.
            deltaX = Input.mousePosition.x - lastMousePosition.x;

            if (Mathf.Abs(deltaX) < threshold) {
                return;
            }

            // A negative delta (moving left) advances and wraps from the last food to the first,
            // so with 5 foods, index 4 becomes 0; the current image leaves to the left.
            if (deltaX < -1 * threshold && currentFoodIndex < foods.Count) {
                if (currentFoodIndex == foods.Count - 1) {
                    currentFoodIndex = 0;
                } else {
                    currentFoodIndex++;
                }

                to = new Vector2(-Size.x, 0);
            } else if (deltaX > threshold &&  currentFoodIndex >= 0) {

                // Moving right goes back, wrapping from index 0 to the last index.
                if (currentFoodIndex == 0) {
                    currentFoodIndex = foods.Count - 1;
                } else {
                    currentFoodIndex--;
                }

                to = new Vector2(Size.x, 0);
            }

            // Resets both images before each slide: image1 is centered showing the current
            // picture, and image2 sits one width away, on the side opposite to where image1 is
            // going.
            imageTransform.anchoredPosition = new Vector2(0, 0);
            nextImageTransform.anchoredPosition = -1 * to;
            image1.Sprite = currentSprite;

            image2.Sprite = null;
            // image2 then receives the new food's picture and ends up centered, while image1
            // slides off.
            loadImage(image2, foods[currentFoodIndex].DetailImage);

            StartCoroutine(MoveTo(imageTransform, to, 0.25f));
            StartCoroutine(setCurrentFood(nextImageTransform, new Vector2(0, 0), 0.25f));

            currentSelectedIndex.text = (currentFoodIndex + 1).ToString();
        }

        IEnumerator setCurrentFood(RectTransform rectTransform, Vector2 to, float time) {
            yield return StartCoroutine(MoveTo(rectTransform, to, time));

            // The texts update only after the slide; the picture was already loaded into image2,
            // so no reload is needed.
            setFood(foods[currentFoodIndex], false);

            // Asks Unity to unload assets that are no longer referenced after each swipe.
            Resources.UnloadUnusedAssets();
        }

        IEnumerator MoveTo(RectTransform rectTransform, Vector2 to, float time) {
            // Starts one frame late, then interpolates from the current position to the target by
            // elapsed time over total time, then snaps exactly to the target; at 0.25 seconds and
            // 60 frames per second this is about 15 steps.
            yield return null;
            float t = 0;

            Vector2 start = rectTransform.anchoredPosition;

            while (t < time) {
                t += Time.deltaTime;

                rectTransform.anchoredPosition = Vector2.Lerp(start, to, t / (time));
                yield return null;
            }

            rectTransform.anchoredPosition = to;
        }

        #region Monobehaviour

        private void Start() {
            categoriesButton.onClick.AddListener(onCategoriesButtonClicked);
            backButton.onClick.AddListener(onBackButtonClicked);
            addButton.onClick.AddListener(onAddButtonClicked);
        }
        #endregion
    }
}
